/*
 * Spawns one prefab, picked at random from respawns, each time more than interval seconds of fixed
 * time have passed.
 */
using UnityEngine;

public class RespawnManager : MonoBehaviour {
	
	//リスポーンしたときのゲームオブジェクト
	public GameObject[] respawns;
	
	//インターバル秒
	public float interval;
	
	private float last;
	
	// Use this for initialization
	void Start () {
		last = Time.fixedTime;
	}
	
	void FixedUpdate () {
		if(Time.fixedTime - last > interval) {
			// The integer Random.Range excludes its upper bound, so the index stays inside
			// respawns.
			Instantiate(respawns[Random.Range(0, respawns.Length)]);
			last = Time.fixedTime;
		}
	}
}
