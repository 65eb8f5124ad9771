/*
 * Turns the object toward target only within the plane perpendicular to axis, by removing the
 * offset's part along axis.
 */
using UnityEngine;

public class LinearRotation : MonoBehaviour {

	public Transform target;
	public Vector3 axis;
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 diff = target.position - transform.position;
		diff -= axis.normalized * Vector3.Dot(axis.normalized, diff);
		
		transform.LookAt(transform.position + diff);
	}
}
