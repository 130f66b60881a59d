/*
 * Handles particle hits: for each collision event against a Player-tagged object it adds an
 * explosion force at the contact point, then reports the object and the last contact point to the
 * PSobjectpool on the parent.
 */
using UnityEngine;

public class particleCollider : MonoBehaviour {

	private ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[16];
	private Vector3 contact;
	private bool hitplayer;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnParticleCollision (GameObject collideGO) {
	
		print(gameObject.name+" particle collide with "+collideGO.name);
		
		hitplayer = false;
	
		// The buffer grows to the reported size and never shrinks; with no events, collpt stays
		// zero.
		int numCollisionEvents = GetComponent<ParticleSystem>().GetSafeCollisionEventSize();
		if (collisionEvents.Length < numCollisionEvents)
		{
			collisionEvents = new ParticleCollisionEvent[numCollisionEvents];
		}
		
		int numCollisionEventsA = GetComponent<ParticleSystem>().GetCollisionEvents(collideGO, collisionEvents);
		Vector3 collpt = Vector3.zero;
		
		for (int i = 0; i < numCollisionEventsA; i++)
		{
			collpt = collisionEvents[i].intersection;
			Vector3 velocity = collisionEvents[i].velocity;
			
			if(collideGO.tag == "Player") {
				collideGO.GetComponent<Rigidbody>().AddExplosionForce(60000f, collpt, 20f, 1.0F, ForceMode.Force);
				hitplayer = true;
			}
		}
		
		// send the position to the pool for reuse
		gameObject.transform.parent.GetComponent<PSobjectpool>().particleCollide(collideGO, collpt);
	}
	
	
}
