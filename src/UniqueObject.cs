/*
 * Keeps its object across scene loads. After each load the object destroys itself unless it is the
 * first UniqueObject with its tag that the search returns.
 */
using UnityEngine;

public class UniqueObject : MonoBehaviour {
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	void OnLevelWasLoaded() {
		
		Object[] objs = FindObjectsOfType(typeof(UniqueObject));
		foreach(UniqueObject t in objs) {
			if(t.tag == tag) {
				if(t != this) {
					Destroy(gameObject);
				}
				break;
			}
		}
	}
}
