using UnityEngine;

/// <summary>
/// Pooled particle effect that goes back through ObjectPoolManager instead of being destroyed, so
/// it must be stopped and cleared before reuse.
/// </summary>
public class PSobjectpool : MonoBehaviour 
{
	public bool isActive = false;
	ParticleSystem[] particleSystems;
	public string ptype = "";
	public string missileType = "";
	public string missileModel = "";
	public int missilePower = 0;
	public float selfDestructTime = 25f; 			// particle effects self destruct after a certain amount of time, won't effect this is set to -1 (for things like torpedoes with it's life determined by collision)
	public float activateDelay = -1;				// by default things start as soon as you fire them
	public bool playTopEmitterOnly = false;			// when set to true only the top Emitter will be fired (top emitter will conatin any child emitters)
	public ParticleSystem topEmitter = null;		// place the particle system root object here
	
	private int ownerID = 0;
	public string soundName = "";
	public bool randomizePitch = false;
	public float volume = 1.0f;
	public bool loopSound = false;
	public Transform theParent = null;
	private float selfDestructTimeRemain=25;
	private string ownerType = string.Empty;
	
	void  Awake()
	{
		ptype = gameObject.name;
		// The list is captured once. Inactive children are skipped by this call, and systems added
		// later are never stopped or played.
		particleSystems = GetComponentsInChildren<ParticleSystem>();
	}
	
	void  Start()
	{
		activate();
	}
	
	public void  reset() 
	{
		isActive = false;
		for (int k = 0; k < particleSystems.Length; k++) 
		{
			if (particleSystems[k].isPlaying)
			{
				particleSystems[k].Stop();
			}
			particleSystems[k].Clear();
		}
	}
	
	public void setFireBallRotation(Quaternion rot)
	{
	}
	
	public void setowner(int oID, string oType) 
	{
		ownerID=oID;
		ownerType=oType;
	}
	
	public void activate() 
	{
		// for all particle emmittors in this particle system play them
		if (activateDelay == -1)
		{
			startParticles();
			
		} else {
			
			Invoke("startParticles", activateDelay);
		}

	}
	
	void  startParticles() 
	{
		// play sound is needed
		if (soundName != string.Empty)
		{
			float p=1;
			if (randomizePitch) p=Random.Range(0.5f, 1.2f);
			SoundManager.instance.playSound(soundName, transform.position, p, volume, loopSound,theParent);
		}
		
		// selfDestructTimeRemain holds an absolute deadline, not a remaining time. Started at
		// Time.time 10 with selfDestructTime 25, Update returns it to the pool once Time.time
		// passes 35.
		selfDestructTimeRemain=Time.time + selfDestructTime;
		isActive = true;
		
		// either only play the top emitter
		if (playTopEmitterOnly)
		{
			// topEmitter must be assigned when playTopEmitterOnly is set. Play on the root also
			// plays its child systems, but nothing is cleared first on this path.
			topEmitter.Play();
			
		} else {
			
			// or play all of them, note that the user must add the emitters as a child to the object container (can be nested)
			for (int k = 0; k < particleSystems.Length; k++) 
			{
				// Stop and Clear before Play so a reused pooled object does not keep particles
				// from its previous use.
				if (particleSystems[k].isPlaying)
				{
					particleSystems[k].Stop();
				}
				particleSystems[k].Clear();
				particleSystems[k].Play();
			}
		}
	}
	
	void  Update() 
	{
		// do a self destruct after a given time
		if (isActive == true && selfDestructTime != -1 && Time.time > selfDestructTimeRemain) 
		{
			destroyMe();
		}
	}
		
	void  destroyMe() 
	{
		isActive = false;
		ObjectPoolManager.DestroyPooled(gameObject);		
	}
	
	public void  particleCollide(GameObject collider, Vector3 contact)
	{
		isActive = false;
		
		// missile that hit
		if (collider.layer==13 || collider.layer==14)  // missile or player hit
		{
			DamageMan.instance.missileHit(missileType, missileModel, missilePower, collider.transform.position, ownerID, ownerType, collider, contact);
			
			if (missileType == "shipMissile")
			{
				// place boom
				ExplosionMan.instance.makeExplosion ("torpedoXaboveWaterFire", collider, contact, Quaternion.identity);
			}
		}
		
		if  (collider.gameObject.layer==8) // terrain
		{
			// The depth test uses the collider's pivot height, not the contact point. Below -5
			// counts as underwater here and for ice.
			if (collider.transform.position.y < -5.0f)
			{
				// place boom
				ExplosionMan.instance.makeExplosion("torpedoXbelowWaterTerrain", collider, contact, Quaternion.identity);
				
			} else {
				ExplosionMan.instance.makeExplosion("torpedoXaboveWaterTerrain",collider,contact, Quaternion.identity);
			}
		}
		if  (collider.gameObject.layer==12) // iceCap
		{
			if (collider.transform.position.y < -5.0f)
			{
				// place boom
				ExplosionMan.instance.makeExplosion("torpedoXbelowWaterIce", collider, contact, Quaternion.identity);
				
			} else {
				ExplosionMan.instance.makeExplosion("torpedoXaboveWaterIce", collider, contact, Quaternion.identity);
			}
		}
		
		destroyMe();
	}
}
