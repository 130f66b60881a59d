/*
 * Spawns pooled particle effects for explosions and ship fires, chosen by a string key, and for
 * blasts near the player pushes and spins the player's Rigidbody. The static instance property
 * gives callers one shared component. applyXforceToPlayer stores the player's distance in the dist
 * field and schedules shakeCamera with Invoke. shakeCamera reads dist only when it runs, so an
 * explosion in between changes the push.
 */
using UnityEngine;

public class ExplosionMan : MonoBehaviour {
	
	private static ExplosionMan s_Instance = null;
	/// <summary>
	/// Uses the cached reference, then any ExplosionMan already in the scene, and only if neither
	/// exists creates a GameObject named ExplosionMan with this component.
	/// </summary>
	public static ExplosionMan instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(ExplosionMan)) as ExplosionMan;
            }
				
			if (s_Instance == null) {
				GameObject go = new GameObject("ExplosionMan");
				s_Instance = go.AddComponent(typeof(ExplosionMan)) as ExplosionMan;
				Debug.Log("Could not locate an ExplosionMan object.  AManager was Generated Automaticly.");
			}
				
            return s_Instance;
        }
    }
	
	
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
	public GameObject boobyTrapX;
	

	float dist;
	Vector3 forceVec;
	
	public float impactForce = 150f;
	
	void Awake () {
		
	}
	
	void Start () {
		
	}

	/// <summary>
	/// A key not listed here spawns nothing. Only the terrain, ice and fire torpedo keys push the
	/// player.
	/// </summary>
	public void makeExplosion(string explosionType, GameObject hitObject, Vector3 pos, Quaternion rot) 		
    {	
		print("explosionManager: makeExplosion:" +  explosionType);
		switch (explosionType) {			
		case "torpedoXaboveWater":						
			// Above-water torpedo blasts ignore the incoming height and are placed at y = -0.5.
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
		case "boobyTrap":
			PSgo = ObjectPoolManager.CreatePooled(boobyTrapX, pos, rot);
			break;
		}
    }
	
	/// <summary>
	/// Only shipFireMedium is handled. The fire's height is clamped into 2..100, so a pos at y 0
	/// ends at y 2. It is then parented so it moves with parentObject.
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
	
	public void makeBoobyExplosion(Vector3 pos) 
    {
		print("MMMMMMM booby explosion");
		PSgo = ObjectPoolManager.CreatePooled(boobyTrapX, pos, Quaternion.identity);
	}
	
	public void makeBoobyExplosionLocal(Vector3 pos) 
    {
		print("MMMMMMM booby explosion local");
		PSgo = ObjectPoolManager.CreatePooled(boobyTrapX, pos, Quaternion.identity);
		// Passes the player itself as hitObject, so the shake takes the 0.1 second path.
		applyXforceToPlayer(PlayerManager.instance.player, pos);
	}
	
	void applyXforceToPlayer(GameObject hitObject , Vector3 pos) {
		
		// The player is cached after the first successful lookup. If PlayerManager has no player
		// yet, nothing happens and the lookup is tried again on the next call.
		if (!localPlayer) {
			localPlayer = PlayerManager.instance.player;
		}
		
			
		if (localPlayer) {					
			dist = Vector3.Distance(localPlayer.transform.position, pos);
			
			if (hitObject == PlayerManager.instance.player ) {
				print("explosion apply force localplayer...");
				// Invoke finds the method by its name string, so renaming shakeCamera leaves these
				// calls with no target.
				Invoke("shakeCamera", 0.1f);
			}
			else if (dist < 50) {
				// Closer blasts shake sooner: at dist 20 the delay is 0.4 seconds. At 50 or more,
				// nothing is scheduled.
				Invoke("shakeCamera", dist/50f);
			}
			
		}
	}
	
	void shakeCamera(){
		float force = 50.0f;
		float forceFactor = 1000; 
		// Strength scales with 50 - dist. At dist 20 the backward force is 30 * 1000 = 30000, and
		// the impulse torque is random within ±3000 around x and ±1500 around y.
		localPlayer.GetComponent<Rigidbody>().AddForce(-localPlayer.transform.forward * ((50-dist)*forceFactor));			
		localPlayer.GetComponent<Rigidbody>().AddRelativeTorque(new Vector3( 
			Random.Range(-(50-dist)*force*2, (50-dist)*force*2), 
			Random.Range(-(50-dist)*force, (50-dist)*force), 
			0f ),ForceMode.Impulse);
	}
}
