/*
 * Damps the sub on contact: each collision keeps a quarter of its linear and angular velocity and
 * sets drag to 1, and separating sets drag to 0.8.
 */
using UnityEngine;

public class subCollisions : MonoBehaviour {

	private GameManager gm;
	
	private Transform tr;
	private Rigidbody rb;
	// Use this for initialization
	void Start () {
		tr=transform;
		rb=GetComponent<Rigidbody>();
		gm = FindObjectOfType<GameManager>();
	
	}
	
	void OnCollisionEnter (Collision collision) {
		Vector3 newV = rb.velocity;
		newV.x=newV.x*0.25f;
		newV.z=newV.z*0.25f;
		newV.y=newV.y*0.25f;
		rb.velocity=newV;
		
		Vector3 newA = rb.angularVelocity;
		newA.x=newA.x*0.25f;
		newA.z=newA.z*0.25f;
		newA.y=newA.y*0.25f;		
		rb.angularVelocity=newA;
		rb.drag=1;
		
	}
	
	void OnCollisionExit(Collision collisionInfo)
	{
		rb.drag=0.8f;
	}
	void OnCollisionStay(Collision collision){
		if (tr.position.y > (-0.01)) {
		}
	}	

}
