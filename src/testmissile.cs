/*
 * Moves the object in local space: x swings between -10 and 10, and y bounces between 0 and 5 ten
 * times per x cycle.
 */
using UnityEngine;

public class testmissile : MonoBehaviour {
	private float index;
	
	private float amplitudeX = 10.0f;
	private float amplitudeY =  5.0f;
	private float omegaX     =  1.0f;
	private float omegaY     =  5.0f;
	
	public void Update ()
	{
		index += Time.deltaTime;
	
		float x = amplitudeX * Mathf.Cos( omegaX * index )  ;
		float y = Mathf.Abs(amplitudeY * Mathf.Sin( omegaY * index ));
		transform.localPosition=new Vector3 (x,y,0);
		
	
	}
}
