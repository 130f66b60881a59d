/*
 * Central ship handling for the scene: it applies missile damage to ships through their
 * networkShip component and respawns ships at a random point on a circle around their assigned
 * centre. It also spawns pooled wreck objects, turns the main camera to the local player's wreck,
 * and scales the fire range of four destroyers and four cruisers to the current visibility. Other
 * scripts reach it through the static instance property. Its methods work on GameObjects passed in
 * or set in the inspector, not on state of their own.
 */
using UnityEngine;

public class ShipMan : MonoBehaviour
{
	public GameObject[] shipCargo;
	public GameObject[] shipCruiser;
	public GameObject subDestroyed;
	public GameObject cameraMain;
	public GameObject subShangDestroyed;
	public GameObject subAstuteDestroyed;
	public GameObject subU212Destroyed;
	public GameObject subTyphoonDestroyed;
	public GameObject subSeawolfDestroyed;
	public GameObject subBoreiDestroyed;
	public GameObject subAkulaDestroyed;
	/// <summary>
	/// These are the four destroyers and four cruisers whose fire range setVis changes; each one
	/// needs a networkShip component for setVis to reach it.
	/// </summary>
	public GameObject shipDestroyer1;
	public GameObject shipDestroyer2;
	public GameObject shipDestroyer3;
	public GameObject shipDestroyer4;
	public GameObject shipCruiser1;
	public GameObject shipCruiser2;
	public GameObject shipCruiser3;
	public GameObject shipCruiser4;
	
	public float time_shipCruisers = 20f;
	
	// this is a single instance of this class that is available everywhere
	public static ShipMan instance
	{
		// The lookup checks the cached field first, then searches the scene, and only then creates
		// a new GameObject named ShipMan, so a call returns a component even when none was placed
		// in the scene.
		get
		{
			//If _instance has not been assigned yet, find an instance within the scene.s
			if(s_Instance == null)
				s_Instance = FindObjectOfType(typeof(ShipMan)) as ShipMan;
			//If an instance can not be found within the scene, generate one.
			if(s_Instance == null)
			{
				GameObject go = new GameObject("ShipMan");
				s_Instance = go.AddComponent(typeof(ShipMan)) as ShipMan;
				Debug.Log("Could not locate a ShipMan object.  ShipMan was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	private static ShipMan s_Instance = null;
	
	// registerhit registers a hit on a ship
	public void registerHit(string missileType, string missileModel, int missilePower, int ownerID, string ownerType, GameObject victimGO, Vector3 contactPoint)
	{
		print("ShipMan.registerhit from " + ownerType + " ID " + ownerID + " hit ship " + victimGO.name);
				
		// check if hit ship is already dead 
		
		int victimHealth = victimGO.GetComponent<networkShip>().health;
		
		// A hit on a ship already at or below zero health changes no health and sets no fire; it
		// only makes sure the state reads dead, so repeated hits on a wreck do not keep lowering
		// health or add fires.
		if(victimHealth <= 0)
			{ 
				print("ship " + victimGO.name + " took hit but already dead");
				if(victimGO.GetComponent<networkShip>().state != "dead")
				{
				victimGO.GetComponent<networkShip>().setState("dead");
				}
			return;
			}
		
		
		// Damage is a plain subtraction with no floor, so health can go negative: 30 health hit
		// with power 50 leaves -20, which the check below treats as dead.
		victimHealth -= missilePower;  // subtract damage (pwer) from health
		
		victimGO.GetComponent<networkShip>().health = victimHealth;
		
		// set fire effect
		victimGO.GetComponent<networkShip>().setFire(contactPoint, false);  // false = contactPoint is a world position
		print("ShipMan.registerhit setFire at pos " + contactPoint);
		// if dead
		if (victimHealth <=0)
			{
			victimGO.GetComponent<networkShip>().setState("dead");
			}
		
		return;
	}
	
	/// <summary>
	/// Velocity, spin and rotation are cleared before the ship is moved, so it restarts at rest and
	/// level. After setRandomPos places it, networkShip.reactivate runs, and then its salvage is
	/// reset and refilled with a new random set, in that order.
	/// </summary>
	public void reactivateShip(GameObject theship)
	{ print("ShipMan.reactivateShip " + theship.name);
		theship.GetComponent<Rigidbody>().velocity = Vector3.zero;
		theship.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		theship.GetComponent<Rigidbody>().transform.rotation = Quaternion.identity;
		theship.transform.rotation = Quaternion.identity;
		theship.transform.localRotation = Quaternion.identity;
		
		Transform center = theship.GetComponent<networkShip>().center;
		setRandomPos(theship, center);
		
		// call reactivate in networkShip.cs
		theship.GetComponent<networkShip>().reactivate();
		
		// activate salvage
		theship.GetComponent<salvage>().resetSalvage();
		theship.GetComponent<salvage>().setRandomSalvage();
		
	}
	
	/// <summary>
	/// The radius is half the centre's x scale, so a centre scaled 200 on x puts ships 100 units
	/// from it, and y is forced to 0 whatever the centre's height.
	/// </summary>
	private void setRandomPos(GameObject ship, Transform center)
	{
		// set a postion on the circle around the center
		// random circle is a method in utilities script
		Vector3 targetPos = Utilities.instance.RandomCircle(center.position, center.localScale.x/2);
		targetPos.y = 0;
		ship.transform.position = targetPos;
			
		// now make sside facing center
		Vector3 targetFwd = Vector3.Cross(ship.transform.position - center.position, Vector3.up);
       	// Crossing the outward offset with up gives the circle's tangent. A ship at (100,0,0) from
       	// the centre gets (0,0,100) and looks along +z. The 180-degree turn then sends it along
       	// -z, which leaves its right side (-x) toward the centre.
       	ship.transform.rotation = Quaternion.LookRotation(targetFwd, Vector3.up);
		ship.transform.Rotate(0, 180, 0);
		
		// keep the ship level
		Quaternion levelRot = ship.transform.rotation;
		// Zeroing the x and z parts keeps only the yaw part of the rotation, so the ship is placed
		// untilted.
		levelRot.x = 0;
		levelRot.z = 0;
		ship.transform.rotation = levelRot;
			
	}
	
	// makeDestroyed - spawns the DestroyedGo (shell & wreck) 
	public void makeDestroyed(string modelType, int modelNum, int playerID, Vector3 pos, Quaternion rot, 
		int sTorpedo1, int sTorpedo2, int sExtra1, int sExtra2)
	{
		GameObject destroyed = null;
		
		// The wreck always comes from the pool using the subDestroyed prefab. modelNum is handed
		// to networkDestroyed.activate, and the four salvage counts are copied onto the wreck.
		destroyed = ObjectPoolManager.CreatePooled(subDestroyed, pos, rot);
		destroyed.GetComponent<networkDestroyed>().activate(modelNum);
		// set up salvage
		destroyed.GetComponent<salvage>().setSalvage(sTorpedo1, sTorpedo2, sExtra1, sExtra2);
		
		// Only the client whose Photon player ID matches playerID moves its follow camera to the
		// wreck; other clients keep their view.
		if(PhotonNetwork.player.ID == playerID) 
		{			
			cameraMain.GetComponent<SmoothFollowCS>().target = destroyed.transform;
			
		}
	}
	
	public void setVis(string vis)
	{
		// Each mode gives destroyers a shorter range than cruisers, for example 50 and 80 in fog.
		// Any other string leaves the current distances unchanged.
		switch(vis)
		{
			case "normal":
				shipDestroyer1.GetComponent<networkShip>().maxFireDistance = 150;
				shipDestroyer2.GetComponent<networkShip>().maxFireDistance = 150;
				shipDestroyer3.GetComponent<networkShip>().maxFireDistance = 150;
				shipDestroyer4.GetComponent<networkShip>().maxFireDistance = 150;
				shipCruiser1.GetComponent<networkShip>().maxFireDistance = 200;
				shipCruiser2.GetComponent<networkShip>().maxFireDistance = 200;
				shipCruiser3.GetComponent<networkShip>().maxFireDistance = 200;
				shipCruiser4.GetComponent<networkShip>().maxFireDistance = 200;
				break;
			case "fog": //50 ,80 
				shipDestroyer1.GetComponent<networkShip>().maxFireDistance = 50;
				shipDestroyer2.GetComponent<networkShip>().maxFireDistance = 50;
				shipDestroyer3.GetComponent<networkShip>().maxFireDistance = 50;
				shipDestroyer4.GetComponent<networkShip>().maxFireDistance = 50;
				shipCruiser1.GetComponent<networkShip>().maxFireDistance = 80;
				shipCruiser2.GetComponent<networkShip>().maxFireDistance = 80;
				shipCruiser3.GetComponent<networkShip>().maxFireDistance = 80;
				shipCruiser4.GetComponent<networkShip>().maxFireDistance = 80;
				break;
			case "night":  // 80 ,120
				shipDestroyer1.GetComponent<networkShip>().maxFireDistance = 80;
				shipDestroyer2.GetComponent<networkShip>().maxFireDistance = 80;
				shipDestroyer3.GetComponent<networkShip>().maxFireDistance = 80;
				shipDestroyer4.GetComponent<networkShip>().maxFireDistance = 80;
				shipCruiser1.GetComponent<networkShip>().maxFireDistance = 120;
				shipCruiser2.GetComponent<networkShip>().maxFireDistance = 120;
				shipCruiser3.GetComponent<networkShip>().maxFireDistance = 120;
				shipCruiser4.GetComponent<networkShip>().maxFireDistance = 120;
				break;
		}
	}
}
