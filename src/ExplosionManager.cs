/*
 * Spawns pooled explosion and fire effects by string key, and pushes and spins the Rigidbody of
 * the GameObject named localPlayer when torpedoes land near it. applyXforceToPlayer stores the
 * distance in dist and schedules shakeCamera by name with Invoke, which reads dist when it fires.
 */
using UnityEngine;

public class ExplosionManager : MonoBehaviour {
		
	shakeCamera shakeCam;
	GameObject PSgo;
	GameObject localPlayer;
	
	public GameObject waterSplashExplosion;
	public GameObject torpedoXaboveWater;
	public GameObject torpedoXaboveWaterTerrain;
	public GameObject torpedoXbelowWaterTerrain;
	public GameObject torpedoXaboveWaterIce;
	public GameObject torpedoXbelowWaterIce;
	public GameObject torpedoXaboveWaterFire;
	public GameObject shipFireMedium;
	public GameObject shipCruiserCannon;
	

	float dist;
	Vector3 forceVec;
	
	public float impactForce = 150f;
	
	void Start () {
		
		shakeCam = Camera.main.GetComponent<shakeCamera>();
		print("shake=" + shakeCam);
		PSgo = null;
		localPlayer = null;
		
	}

	/// <summary>
	/// Unlisted keys spawn nothing. Above-water blasts are fixed at y = -0.5, and only terrain, ice
	/// and fire torpedo keys push the player.
	/// </summary>
	public void makeExplosion(string explosionType, GameObject hitObject, Vector3 pos, Quaternion rot) 		
    {										
		switch (explosionType) {			
		case "torpedoXaboveWater":						
			pos.y = -0.5f;
			PSgo = ObjectPoolManager.CreatePooled(torpedoXaboveWater, pos, rot);
			break;	
		case "torpedoXaboveWaterTerrain":
			PSgo = ObjectPoolManager.CreatePooled(torpedoXaboveWaterTerrain, pos, rot);
			applyXforceToPlayer(hitObject, pos);
			break;
		case "torpedoXbelowWaterTerrain":		
			PSgo = ObjectPoolManager.CreatePooled(torpedoXbelowWaterTerrain, pos, rot);
			applyXforceToPlayer(hitObject, pos);
			break;
		case "torpedoXaboveWaterIce":
			PSgo = ObjectPoolManager.CreatePooled(torpedoXaboveWaterIce, pos, rot);
			applyXforceToPlayer(hitObject, pos);
			break;
		case "torpedoXbelowWaterIce":			
			PSgo = ObjectPoolManager.CreatePooled(torpedoXbelowWaterIce, pos, rot);
			applyXforceToPlayer(hitObject, pos);
			break;
		case "torpedoXaboveWaterFire":
			PSgo = ObjectPoolManager.CreatePooled(torpedoXaboveWaterFire, pos, rot);
			applyXforceToPlayer(hitObject, pos);
			break;
		case "shipCruiserCannon":
			PSgo = ObjectPoolManager.CreatePooled(shipCruiserCannon, pos, rot);
			break;
		}
    }
	
	/// <summary>
	/// Only shipFireMedium is handled. The fire's height is clamped into 2..100, and it is parented
	/// so it follows parentObject.
	/// </summary>
	public void makeFire(string fireType, float duration, GameObject parentObject, Vector3 pos) 
    {
		switch (fireType) {						
		case "shipFireMedium":						
			PSgo = ObjectPoolManager.CreatePooled(shipFireMedium, pos, Quaternion.identity);
			PSgo.GetComponent<PSobjectpool>().activateDelay = 2.0f;
	        PSgo.GetComponent<PSobjectpool>().selfDestructTime = duration;
			PSgo.GetComponent<PSobjectpool>().theParent = parentObject.transform;			 
			Vector3 p = PSgo.transform.position;
			p.y = Mathf.Clamp(p.y, 2, 100);
			PSgo.transform.position = p;			
			PSgo.transform.parent = parentObject.transform;
			break;
		}
	}
	
	void applyXforceToPlayer(GameObject hitObject , Vector3 pos) {
		
		if (!localPlayer) {
			// The player is found by name and cached. If no object has that name, nothing is
			// pushed and the search repeats on the next call.
			localPlayer = GameObject.Find("localPlayer");
		}
		
			
		if (localPlayer) {					
			dist = Vector3.Distance(localPlayer.transform.position, pos);
			
			// A direct hit shakes after 0.1 seconds. Otherwise the delay is dist / 50, for example
			// 0.5 seconds at dist 25, and blasts at 50 or more are ignored.
			if (hitObject.name == "localPlayer" ) {
				Invoke("shakeCamera", 0.1f);
			}
			else if (dist < 50) {
				Invoke("shakeCamera", dist/50f);
			}
			
		}
	}
	
	void shakeCamera(){
		float force = 150.0f;
		float forceFactor = 3000; 
		// At dist 20 the backward force is 30 * 3000 = 90000, and the impulse torque is random
		// within ±9000 around x and ±4500 around y.
		localPlayer.GetComponent<Rigidbody>().AddForce(-localPlayer.transform.forward * ((50-dist)*forceFactor));			
		localPlayer.GetComponent<Rigidbody>().AddRelativeTorque(new Vector3( 
			Random.Range(-(50-dist)*force*2, (50-dist)*force*2), 
			Random.Range(-(50-dist)*force, (50-dist)*force), 
			0f ),ForceMode.Impulse);
	}
}
