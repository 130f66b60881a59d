/*
 * Drives an AI submarine that roams, chases and attacks the object named "localPlayer" and sinks
 * when its health runs out. Each FixedUpdate, checkPlayer picks the state from distance, the
 * switch sets speed, turn rate and targetPos, and the sub then slerps toward targetPos and moves
 * forward. Obstacle checks, throttled by timeCheckOb, can switch it into a timed avoiding mode
 * with a sideways waypoint. reduceHealth starts the death, after which FixedUpdate only pushes the
 * hull down until destroyMe runs.
 */
using UnityEngine;

public class patrolSub : MonoBehaviour {

	private MissileMan missilemanager;
	public GameObject subFirePointLeft;
	
	public GameObject patrolSubDestroyed;

	public int health = 100;
	public float timeDead = 3f;
	private float timeDeadCount;

	public float torpedoForce;
	public float roamSpeed = 2f;
	public float roamRotateSpeed = 2f;
	public float chaseSpeed = 2f;
	public float chaseRotateSpeed = 2f;
	
	public float timeCoolDown;
	private float timeCoolDownCount;

	public float obstacleDistance = 20f;
	public float maintainHeadingTime = 5f;
	public float timeOnHeading;
	private bool diedHitTerrain;

	public float avoidanceDamp = 0.9f;
	public float timeAvoid;
	private float timeAvoidCount;

	private Vector3 currentPos;
	private Vector3 targetPos;

	private Vector3 playerTarget = Vector3.zero;
	private bool havePlayerTarget;

	public float chaseDistance = 40f;
	public float attackDistance = 5f;
	
	private string state = "roam";
	
	/// <summary>
	/// Units moved per physics step, not per second, because Translate uses it unscaled.
	/// </summary>
	private float speed = 2f;
	private float rotateSpeed = 2f;
	
	private Transform tr;

	private ExplosionManager explosionManager;

	RaycastHit hit;
	Ray touchRay;
	
	public float timeCheckOb;
	private float timeCheckObCount;
	private bool avoiding;
	
	private GameObject localPlayer;
	
	// Use this for initialization
	void Start () {
		explosionManager = FindObjectOfType<ExplosionManager>();
		missilemanager = FindObjectOfType<MissileMan>();

		tr = transform;	
		
		timeCheckObCount = Time.time + timeCheckOb;
		timeOnHeading = Time.time;
		
		speed = roamSpeed;
		
		getNewRandomPos("forward");
		
		localPlayer = GameObject.Find("localPlayer");
	}
	

	void FixedUpdate () {
	    
	    // A dead sub is pushed down and slightly forward, and is destroyed after timeDead seconds
	    // or on touching terrain, whichever comes first.
	    if(state == "dead") {
	    	GetComponent<Rigidbody>().AddForce(-Vector3.up * Time.fixedDeltaTime * 20f);
			GetComponent<Rigidbody>().AddForce(transform.forward * Time.fixedDeltaTime * 1f);
			
			if(Time.time > timeDeadCount || diedHitTerrain) {
				destroyMe();
			}
			
			return;
	    }
	  

		checkPlayer();

		switch(state) {
			case "roam":
				if(avoiding==false) {
					rotateSpeed = roamRotateSpeed;
					speed = roamSpeed;
					checkObs();
				}
				else {
					// Speed shrinks each step while avoiding: at 0.9, ten steps leave about 35
					// percent.
					speed = speed * avoidanceDamp;
					if(Time.time > timeAvoidCount) {
						avoiding = false;
					}
				}
				
				if(Vector3.Distance(tr.position, targetPos) < 10f) {
					getNewRandomPos("forward");
				}
				if(Time.time - timeOnHeading > maintainHeadingTime) {
					// Random.Range(1, 1000) returns 1–999, so once the heading is older than
					// maintainHeadingTime each step has 49 in 999, about a 5 percent chance, of a
					// new waypoint.
					if(Random.Range(1, 1000) > 950) getNewRandomPos("forward");
				}
				
				break;
				
			case "chase":
				if(avoiding==false) {
					speed = chaseSpeed;
					rotateSpeed = chaseRotateSpeed;
					targetPos = localPlayer.transform.position;
					checkObs();
					fireGun();
				}
				else {
					speed = speed * avoidanceDamp;
					if(Time.time > timeAvoidCount) {
						avoiding = false;
					}
				}
				break;
				
			case "attack":
				// Attack stops the sub, but it still turns toward the last targetPos.
				speed = 0f;
				fireGun();
				break;
		}
		
		
		// Below roamSpeed, speed creeps back by 0.001 per step, so attack still leaves a drift of
		// 0.001 units per step.
		if(speed < roamSpeed) {
			speed = speed + 0.001f;
		}
		
        tr.rotation = Quaternion.Slerp(tr.rotation, Quaternion.LookRotation(targetPos - tr.position), Time.fixedDeltaTime * rotateSpeed);
		
        transform.Translate(Vector3.forward * speed);
	}

	/// <summary>
	/// Returns "clear" when nothing is within obstacleDistance ahead or the hit is localPlayer;
	/// otherwise it returns "left" or "right". A side ray that hits nothing leaves its distance at
	/// 0, and ties go right. The random choice needs both side hits beyond 50 units, which requires
	/// obstacleDistance above 50.
	/// </summary>
	string checkObstacles() {
		var forwardPivot = tr.TransformDirection(Vector3.forward) * 300f;
		var leftPivot = tr.TransformDirection(-Vector3.right) * 300f;
		var rightPivot = tr.TransformDirection(Vector3.right) * 300f;

		var leftDistance = 0f;
		var rightDistance = 0f;

		RaycastHit hit;
		
		if(Physics.Raycast(tr.position, forwardPivot, out hit, obstacleDistance)) {
			if(hit.collider.gameObject.name == "localPlayer") {
				return "clear";
			}
			
			Debug.DrawRay(tr.position, forwardPivot, Color.green);
			
			if(Physics.Raycast(tr.position, leftPivot, out hit, obstacleDistance))
			{
				leftDistance = hit.distance;
				Debug.DrawRay(tr.position, leftPivot, Color.yellow);
			}
			
			if(Physics.Raycast(tr.position, rightPivot, out hit, obstacleDistance))
			{
				rightDistance = hit.distance;
				Debug.DrawRay(tr.position, rightPivot, Color.red);
			}
			
			// if both left and right are clear go random
			if(leftDistance > 50f && rightDistance > 50f) {
				if(Random.Range(0, 1000) > 500) {
					return "left";
				} else {
					return "right";
				}				
			}
			// otherwise go the one that is clearer
			else {
				if(leftDistance > rightDistance) {
					return "left";
				} else {
					return "right";
				}				
			}
		}
		else {
		
			return "clear";
		}

	}
	
	/// <summary>
	/// Destinations lie 300 units ahead of the sub, or to its left or right, at height 0.
	/// </summary>
	void getNewRandomPos(string dir) {
		Vector3 dest = Vector3.zero;
		
		if(dir == "forward") {
			dest = tr.forward * 300f;
		}
		
		if(dir == "left") {
			dest = -tr.right * 300f;		
		}
		
		if(dir == "right") {
			dest = tr.right * 300f;		
		}
		
		// Waypoints are jittered by up to 120 units in x and z; any other dir only jitters around
		// the sub's own position.
		dest = dest + tr.position;
		dest.x = dest.x + Random.Range(-120f, 120f);
		dest.z = dest.z + Random.Range(-120f, 120f);
		dest.y = 0f;
		
		targetPos = dest;
		
		timeOnHeading = Time.time;
	}
	
	void getAvoidancePos(string dir) {
		Vector3 dest = Vector3.zero;

		if(dir == "left") {
			dest = -tr.right * 300f;		
		}
		
		if(dir == "right") {
			dest = tr.right * 300f;		
		}
		
		dest = dest + tr.position;
		// Avoidance waypoints use just 10 units of jitter, so the turn stays to the chosen side.
		dest.x = dest.x + Random.Range(-10f, 10f);
		dest.z = dest.z + Random.Range(-10f, 10f);
		dest.y = 0f;
		
		targetPos = dest;
		
		timeOnHeading = Time.time;
	}
	
	void checkObs() {
		
		
		// A non-clear result starts avoidance for timeAvoid seconds and damps speed at once.
		if(Time.time > timeCheckObCount) {
			timeCheckObCount = Time.time + timeCheckOb;
			string result = checkObstacles();
	
			if (result != "clear") {
				avoiding = true;
				timeAvoidCount = Time.time + timeAvoid;
				getAvoidancePos(result);
				speed = speed*avoidanceDamp;
			}
			else {
				avoiding = false;
			}
			
		}

	
	
	}

	// roam, chase, attack
	void checkPlayer() {
		
		
		// The player is looked up by name again while missing; without one, the state stays as it
		// was. With the default distances, 3 units away means attack, 20 means chase and 50 means
		// roam.
		if(!localPlayer) {
			localPlayer = GameObject.Find("localPlayer");
		}
		
		if(localPlayer) {
			float dist = Vector3.Distance(tr.position, localPlayer.transform.position);

			if(dist < attackDistance) {
				state = "attack";
			}
			else if(dist < chaseDistance) {
				state = "chase";
			}
			else {
				state = "roam";
			}		
		}
		
	}
	
	void fireGun() {
		// Launches homing torpedoes toward "localPlayer" at most once per timeCoolDown seconds.
		if(Time.time > timeCoolDownCount) {
			timeCoolDownCount = Time.time + timeCoolDown;
			missilemanager.shipFireHoming("shipMissile", "torpedo2", subFirePointLeft.transform.position, subFirePointLeft.transform.rotation, 0, "Patrol Sub", torpedoForce, "localPlayer");
		}
	}
	
	/// <summary>
	/// Damage after death is ignored; reaching 0 or below hands the hull to physics and starts the
	/// timeDead countdown.
	/// </summary>
	public void reduceHealth(int amount) {

		if(state == "dead") return;
			
		health = health - amount;
		if(health <= 0) {
			GetComponent<Rigidbody>().isKinematic = false;
			state = "dead";
			timeDeadCount = Time.time + timeDead;	
		}
	}
	
	void OnCollisionEnter(Collision c) {
		print("collsion with "+c.gameObject.name);
	
		// Terrain contact only counts once the sub is dead, ending the sinking early.
		if(c.gameObject.name == "terrain" && state == "dead") {
			diedHitTerrain = true;
		}
	}
	
	/// <summary>
	/// Leaves an explosion and the wrecked prefab at the current pose before removing the sub.
	/// </summary>
	void destroyMe() {
		explosionManager.makeExplosion("torpedoXbelowWaterTerrain", gameObject, transform.position, Quaternion.identity);
		
        Instantiate(patrolSubDestroyed, transform.position, transform.rotation);
		Destroy(gameObject);
	}
	
}
