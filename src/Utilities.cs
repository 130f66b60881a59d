using UnityEngine;
using System;

/// <summary>
/// Circle helpers, reached through a lazy instance. If none is in the scene, one is created on a
/// new object named "AManager".
/// </summary>
public class Utilities : MonoBehaviour {
	
	// script instance declarations
	
	public static Utilities instance
	{
		get
		{
			//If _instance has not been assigned yet, find an instance within the scene.s
			if(s_Instance == null)
				s_Instance = FindObjectOfType(typeof(Utilities)) as Utilities;
			//If an instance can not be found within the scene, generate one.
			if(s_Instance == null)
			{
				GameObject go = new GameObject("AManager");
				s_Instance = go.AddComponent(typeof(Utilities)) as Utilities;
				Debug.Log("Could not locate an AManager object.  AManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	private static Utilities s_Instance = null;
	
	public void Awake()
	{
	}
	
	public void Start()
	{}
	
	public void DoSomeThing() {
		Debug.Log("Doing something now", this);
		}
	
	// Function Returns A Vector2 Unit From The Angle (In Degrees) Passed To It.
    public Vector2 GetUnitOncircle(float angleDegrees, float radius)
    {
        // convert from degrees to radians via multiplication by PI/180        
		float x = 0f;
		float y = 0f;
		float angleRadians = 0f;
		
		// 0 degrees points along +x and 90 along +y. For example, radius 2 at 90 degrees gives (0,
		// 2).
		angleRadians = angleDegrees * Mathf.PI / 180f; // getting angle
 
        x = (radius * Mathf.Cos((angleRadians)));
        y = (radius * Mathf.Sin((angleRadians)));
		
        Vector2 position = new Vector2(x, y);
		
        return position;
    }
	
	// Function to Return a Randox Vector around a circle circumference
	public Vector3 RandomCircle ( Vector3 center, float radius  )
	{	Vector3 temppos;
		// The angle runs from +z toward +x, unlike GetUnitOncircle, and y is copied from the
		// center. For example, radius 10 at 90 degrees gives center + (10, 0, 0).
		float ang = UnityEngine.Random.value * 360;
		temppos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
		temppos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);
		temppos.y = center.y;
		return temppos;
	}

	/// <summary>
	/// This is static, unlike the other helpers, and its result lies in the x-y plane at the given
	/// radius from the origin.
	/// </summary>
	public static Vector2 RandomOnUnitCircle(float radius)
	{
	    Vector2 randomVector = UnityEngine.Random.insideUnitCircle; // randomVector only occupying a unit circle
	    randomVector.Normalize(); // now occupying the unit circle edge
	    randomVector *= radius; // scaled onto whatever radius was passed in
	    return randomVector; // returns the random vector in the form of a V2
	}

}
