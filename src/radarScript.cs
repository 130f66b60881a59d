/*
 * Each frame zeroes the x and z parts of the object's world rotation quaternion, so only its y and
 * w parts remain.
 */
using UnityEngine;

public class radarScript : MonoBehaviour {
	
	private Transform tr;
	private Transform trParent;
	private Vector3 trY;
	public float radarObY;
	private Quaternion orot;

	// Use this for initialization
	void Start () {
		tr = transform;
		orot = tr.rotation;
	}
	
	void Update () {
		orot = tr.rotation;
		orot.x = 0;
		orot.z = 0;
		tr.rotation = orot;
	}
	


}
