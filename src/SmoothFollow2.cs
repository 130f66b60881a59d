using UnityEngine;

public class SmoothFollow2 : MonoBehaviour {
	
	// The target we are following
	public Transform target;
	// The distance in the x-z plane to the target
	public float distance = 3.0f;
	// the height we want the camera to be above the target
	public float height = 3.0f;
	// How quickly the camera moves to its wanted position
	public float damping = 5.0f;
	public bool smoothRotation = true;
	public bool followBehind = true;
	public float rotationDamping = 10.0f;
	
	/// <summary>
	/// target must be assigned before the first physics step.
	/// </summary>
	void FixedUpdate () {
		Vector3 wantedPosition;
		// The offset is in the target's local space, so the camera swings round as the target
		// turns.
		if(followBehind)
			wantedPosition = target.TransformPoint(0, height, -distance);
		else
			wantedPosition = target.TransformPoint(0, height, distance); 
		
		// In FixedUpdate, deltaTime is the fixed step. With 0.02 and a damping of 5, the camera
		// closes 10% of the gap each step.
		transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.deltaTime * damping);
		
		
		if (smoothRotation) {
			Quaternion wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
			transform.rotation = Quaternion.Slerp (transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
		}
		else transform.LookAt (target, target.up);
	}
}
