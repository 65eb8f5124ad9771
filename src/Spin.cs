/*
 * Rotates the object around axis by the named input axis times sensiblity, a static value shared
 * with TitleManager's slider.
 */
using UnityEngine;

public class Spin : MonoBehaviour {
	
	public string input = string.Empty;
	
	public Vector3 axis;

	public bool limit;
	public Vector3 forward;
	public float maxAngle;
	public float minAngle;
	
	void Update () {
		if(limit) {
			// The current angle is taken as the sine of the turn times 90. It is exact at 0 and at
			// ±90, so the clamp only approximates degrees in between, and only the clamped
			// difference is applied.
			float current = Vector3.Dot(Vector3.Cross(axis.normalized, forward.normalized), transform.localRotation * forward.normalized) * 90;
			float next = Mathf.Clamp(current + Input.GetAxis(input) * sensiblity, minAngle, maxAngle);
			transform.Rotate(axis.normalized, next-current);
		}
		else {
        		transform.Rotate(axis.normalized, Input.GetAxis(input) * sensiblity);
		}
	}
	
	public static float sensiblity = 1f;
}
