using UnityEngine;

public class HoverStabilizer : MonoBehaviour 
{
	public float stability = 0.3f;
	public float speed = 2.0f;
	private float nspeed;
	
	private Transform tr;
	private Rigidbody rb;
	
	// This script keeps a ship level in the water while ignoring the 
	// rotation on the Y-axis. This is done by calculating the angular
	// velocity of the object and applying a torque that is not only
	// equal to, but also faster than that angular velocity. In effect,
	// you can adjust the stability of the ship by adjusting the speed
	// of the "correction", which should be done simulataneously with
	// adjusting hte stability setting in the rigidbody.
	// This should be attached to the ship.
	
	void Start()
	{
		tr = transform;
		rb = GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () 
	{
		// Speed is read again each step, so changes made in the inspector apply at once. It must
		// not be zero, because it is a divisor below.
		nspeed = speed;
		// The predicted tilt is the angular speed in degrees times stability divided by speed. For
		// example, 1 rad/s with 0.3 and 2 gives about 8.6 degrees, and the torque scales with
		// speed squared.
		Vector3 angularVector = Quaternion.AngleAxis(GetComponent<Rigidbody>().angularVelocity.magnitude * Mathf.Rad2Deg * stability / nspeed, GetComponent<Rigidbody>().angularVelocity) * transform.up;
		Vector3 torqueVector = Vector3.Cross(angularVector, Vector3.up);
		GetComponent<Rigidbody>().AddTorque(torqueVector * nspeed * nspeed);
	}
}
