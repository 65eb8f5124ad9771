using UnityEngine;

public class LinearMovment : MonoBehaviour {
	public Transform target;
	public Vector3 axis;
	
	private Vector3 before;
	// Use this for initialization
	void Start () {
		before = target.position;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Only the part of the target's movement along the axis is copied.
		Vector3 diff = axis.normalized * Vector3.Dot(axis.normalized, target.position - before);
		// A NaN fails both comparisons, so a bad difference is skipped.
		if(float.MinValue < diff.magnitude && diff.magnitude < float.MaxValue) //NaNの判定
	        	transform.position += diff;
		
		// Storing the target's position means only its next movement is copied.
		before = target.position;
	}
}
