/*
 * The object destroys itself on the first collision it receives.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Panel : MonoBehaviour {
	void OnCollisionEnter(Collision collision) {
		Destroy(gameObject);
	}
}
