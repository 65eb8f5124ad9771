/*
 * Lets the player throw shurikens at whatever sits under the screen centre. The GameManager found
 * in Start is shared state: Update reads it to block shooting during the ready period, and Shoot
 * adds points to its total. The cursor is locked in Start and released in OnDestroy.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
public class Controller : MonoBehaviour {
	
	//animation
	public AnimationClip shoot;
	
	//切る人情
	public GameObject shuriken;
	
	//得点ポップ
	public GameObject popup;
	
	//ゲーム管理
	private GameManager gameManager;
	
	//アニメスピード
	public float speed = 3.0f;
	
	// Use this for initialization
	void Start () {
		Screen.lockCursor = true;
		Screen.showCursor = false;
		// A GameManager must exist in the scene, because Update uses this reference without a null
		// check.
		gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
	}
	
	// Update is called once per frame
	void Update () {
		// Holding the button keeps asking for the shoot clip at the set speed, but only once
		// GameManager.Ready() has turned false.
		if(Input.GetMouseButton(0) && !gameManager.Ready()) {
			animation[shoot.name].speed = speed;
			animation.Play(shoot.name);
		}
		
		// The cursor lock can be toggled only in development builds.
		if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Escape)) {
			Screen.lockCursor = !Screen.lockCursor;
			Screen.showCursor = !Screen.showCursor;
		}
	}
	
	IEnumerator Shoot() {
		RaycastHit hit;
		// The ray passes through the screen centre, where the crosshair is.
		if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2)), out hit)) {
			GameObject target = hit.collider.gameObject;
			
			GameObject pop = Instantiate(popup, Camera.main.WorldToViewportPoint(hit.point), Quaternion.identity) as GameObject;
			// A target with no children is worth 1 point and one with 3 children is worth 8. The
			// shuriken parented below becomes another child, so each further hit on the same
			// object doubles its worth.
			int score = (int)Mathf.Pow(2, target.transform.GetChildCount());
			gameManager.totalScore += score;
			pop.guiText.text = string.Format("{0:0}", score);
			
			// The rotation turns the shuriken's up vector onto the surface normal, combined with
			// the target's own rotation.
			GameObject obj = Instantiate(shuriken, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal) * target.transform.rotation) as GameObject;
			obj.transform.parent = target.transform;
			
			if(target.rigidbody != null) {
				target.rigidbody.useGravity = true;
				target.rigidbody.isKinematic = false;
			}
			// Stopping the root animation and disabling TimeLimiter keeps a hit object from being
			// destroyed when its lifetime runs out.
			if(target.transform.root.animation != null)
				target.transform.root.animation.Stop(); //アニメも止める
			if(target.transform.root.GetComponent<TimeLimiter>() != null)
				target.transform.root.GetComponent<TimeLimiter>().enabled = false;
		}
		yield break;
	}
	
	void OnDestroy() {
		Screen.lockCursor = false;
		Screen.showCursor = true;
	}
}
