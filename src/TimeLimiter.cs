using UnityEngine;

public class TimeLimiter : MonoBehaviour {
	public float living;
	
	private float last;
	// Use this for initialization
	void Start () {
		last = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time - last > living) {
			Destroy(gameObject);
		}
	}
	
	public float GetPercent() {
		// Above 1 once the lifetime is past; living must not be zero.
		return (Time.time - last) / living;
	}
}
