/*
 * Runs a ship through string states: moving orbits center, dying tilts and falls under gravity,
 * and dead stops updates. takeHit lowers health and speed, and at zero health it switches on
 * physics, swaps the texture and starts a timeout. Reaching terrain or the timeout sets dead and
 * runs die, which spawns an explosion and disables child objects whose names contain Light or
 * Audio.
 */
using UnityEngine;

public class ship_Cargo : MonoBehaviour {
	
	public Transform center; 
	public float speed;
	public ParticleSystem chimneySmoke;

	private Vector3 v;
	
	public bool isMoving;
	public bool salvageable=false;
	
	public string state="start";
	
	private float salvageTimer;
	private float salvageTimerCount;
	private int salvageTimes=0;
	
	public int health=1000;
	private string salvageItems="0123456789";
	
	public float timeDead=3;
	private float timeDeadCount;
	private bool diedHitTerrain=false;
	
	private Transform tr;
	
	private float deathAngle;
	private float deathTwist;
	public Texture destroyedTexture;
	public GameObject model;
	ExplosionManager explosionManager;
	// Use this for initialization
	void Start () {
		explosionManager = FindObjectOfType<ExplosionManager>();
		deathAngle = UnityEngine.Random.Range(20f, 80f);
		deathTwist = UnityEngine.Random.Range(-12f, 12f);
		if (isMoving) {
			// The orbit starts only when isMoving is set, and center must then be assigned.
			v = transform.position - center.position;
			state="moving";
		}
		tr=transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (state=="dead") {
			return;
		} else if (state=="dying") {
			if (Time.time>timeDeadCount) {
				print ("dead timeout");
				state="dead";
				die ();
			}
		}
		else if (state=="moving") {
			transform.RotateAround(center.position, Vector3.up, Time.deltaTime * speed);
		}
	}
	public void FixedUpdate(){
		if (state == "dying")
		{
			if (tr.eulerAngles.x < deathAngle)
			{
				// Tilts by 0.75 to 2 degrees per second about x, plus deathTwist about z, until
				// the x angle reaches deathAngle, which is 20 to 80.
				tr.Rotate( UnityEngine.Random.Range(.75f, 2f)* Time.fixedDeltaTime, 0, deathTwist*Time.fixedDeltaTime);
				
			}
			print ("tilting ="+tr.eulerAngles.x);
			
		}
		
	}
	public void takeHit(int hitAmount) {
		if (state=="dying"||state=="dead") {
			print ("shipcargo taqkehit but already dead");
		} else {
			print ("shipcargo taqkehit");
			health=health-hitAmount;
			// Each hit cuts speed by 40 percent, so two hits leave 36 percent of it.
			speed=speed*0.6f;
			if (health<=0) {
				GetComponent<Rigidbody>().isKinematic=false;
				GetComponent<Rigidbody>().useGravity=true;	
				
				timeDeadCount=Time.time+timeDead;
				model.GetComponent<Renderer>().material.mainTexture = destroyedTexture;
				state="dying";
			}
		}
	}
	
	void OnCollisionEnter(Collision c) {
		print ("ship cargo in state "+state+" collision with "+c.gameObject.name);
		if (state=="dead") {
			return;
		}
		// Both this and the timeout set dead before calling die, so whichever comes later returns
		// early and die runs once.
		if (c.gameObject.name=="terrain"&&state=="dying") {
			state="dead";
			die();
		}
	}
	
	public string getSalvageItemAt(int salvageSlot) {
		// Reads from the fixed string 0123456789, so slot n returns digit n; the slot must be 0 to
		// 9.
		return salvageItems.Substring(salvageSlot,1);
	}
	
	private void die() {
		print("shipcargo die()");
		destroyMe();
	}
	
	void destroyMe() {
		
		explosionManager.makeExplosion("torpedoXbelowWaterTerrain", this.gameObject, this.transform.position, Quaternion.identity);
		
		Transform[] childObjects = GetComponentsInChildren<Transform>();
		foreach (Transform child in childObjects)
		{
			print ("child="+child.name);
			if (child.name.Contains ("Light"))
			{
				child.gameObject.SetActive(false);
			}
			if (child.name.Contains ("Audio"))
			{
				child.gameObject.SetActive(false);
			}		
		}
		
	}	
	
	
}
