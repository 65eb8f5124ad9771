/*
 * The object is rotated once, at start, by a random angle between minAngle and maxAngle around
 * axis.
 */
using UnityEngine;

public class RandomRotaion : MonoBehaviour {
	public float maxAngle;
	public float minAngle;
	public Vector3 axis;
	
	// Use this for initialization
	void Start () {
		transform.Rotate(axis, Random.Range(minAngle, maxAngle));
	}
}
