/*
 * Each physics step applies torque about forward crossed with the target direction, scaled by the
 * angle between them and force.
 */
using UnityEngine;

public class torpedoHoming : MonoBehaviour {

	public Transform target;
	public float force=0.1f;

	void FixedUpdate () {

		Vector3 targetDir = target.position - transform.position;
		
		float step = Vector3.Angle(transform.forward, targetDir);
		
		Vector3 newDir = Vector3.Cross(transform.forward, targetDir);
		
		GetComponent<Rigidbody>().AddTorque(newDir * step * force);
	}

}
