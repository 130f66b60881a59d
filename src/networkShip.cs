/*
 * Runs a networked AI ship that orbits a center point, aims its bow or stern gun at nearby
 * Player-tagged objects, carries up to three fire effects, and sinks when dead. Update dispatches
 * on the state string. "init" does nothing until activate or reactivate is called. "normal" moves
 * and aims, and on the master in multiplayer it periodically pushes pose and fire positions to
 * other clients through rpc_syncState. "dead" sinks until the master hands the ship to ShipMan.
 * setState's RPC swaps models, lights and Rigidbody physics on every client. A fire slot at local
 * position zero counts as free.
 */
using UnityEngine;

public class networkShip : Photon.MonoBehaviour {

	public string shipType = "shipCruiser";
	public string missileType = string.Empty;
	public string missileModelBow = string.Empty;
	public string missileModelStern = string.Empty;
	public bool shootEnabled = true;
	
	/// <summary>
	/// Restored to 1000 by reactivate.
	/// </summary>
	public int health = 1000;
	public float deadTime = 5f;
	/// <summary>
	/// Time.time at which a dead ship's sinking ends on the master; set from deadTime whenever the
	/// state becomes "dead".
	/// </summary>
	private float deadTimeCount;
	
	private Vector3 firepos1 = Vector3.zero;
	private Vector3 firepos2 = Vector3.zero;
	private Vector3 firepos3 = Vector3.zero;
	
	public GameObject damagedModel;
	public GameObject healthyModel;
	public GameObject lights;
	
	public GameObject fire1;
	public GameObject fire2;
	public GameObject fire3;
	/// <summary>
	/// Gun picked by aimGunAtTarget: "bow", "stern", or empty when neither can fire.
	/// </summary>
	private string usegun = string.Empty;
	/// <summary>
	/// Full look rotation toward the target, reused as the launch rotation of fireball shots.
	/// </summary>
	private Quaternion lookRot;

	public bool predictMovement = true;
	
	private Vector3 realPosition;
	private Quaternion realRotation;
	public float poslerptime = 3f;
	public float rotlerptime = 3f;
	
	public Transform center;
	
	/// <summary>
	/// Orbit rate in degrees per second around center; at 0.1 a full circle takes 3600 seconds.
	/// </summary>
	public float speed = 0.1f;
	
	
	
	private Vector3 syncPosition = Vector3.zero;
	private Vector3 syncVelocity = Vector3.zero;
	private Quaternion syncRotation;
	private Vector3 syncStartPosition = Vector3.zero;
	private Vector3 syncEndPosition = Vector3.zero;
	
	/// <summary>
	/// Drives Update; values set in this class are "init", "normal", "dead" and "reactivating", and
	/// any value without a switch case makes Update do nothing.
	/// </summary>
	public string state = "init";
	
	private string laststate = "init";
	
	private float syncDelay;
	private float syncTime;
	private float lastSyncTime;
	private bool gotFirstUpdate;
	private PhotonView PV;
	
	/// <summary>
	/// Seconds between pose broadcasts; activate and reactivate replace it with a random value from
	/// 5.5 to 10.5.
	/// </summary>
	public float sendingTime = 3f;
	private bool firstTime = true;
	
	public float timechange;
	private float timechangeCount;
	
	private Transform tr;
	
	public float checkEnemiesTime = 5f;
	public float coolDownTime = 1f;
	public float reAimTime = 0.1f;
	
	public float maxFireDistance = 30f;
	
	public float maxAngleBow = 140f;
	public float maxAngleStern = 140f;
	
	public float RotationSpeed = 2f;
	public float aimError;
	
	private float checkEnemiesTimeCount;
	private float coolDownTimeCount;
	private float reAimTimeCount;
	
	public ParticleSystem barrelSmokeBow;
	
	public Transform gunBow;
	public Transform gunStern;
	
	public Transform firePointBow;
	public Transform firePointStern;
	public Transform firePointUnderwater;
	
	private GameObject[] enemies;
	GameObject tMin;
	GameObject target;
	int currentTargetID;
	bool fired;
	
	private float sendingTimeCount;
	
	private Vector3 pos;
	private bool haveUpdate;
	/// <summary>
	/// Makes the next "normal" Update broadcast at once instead of waiting for sendingTimeCount.
	/// </summary>
	private bool forceFirstSync;
	
	
	/// <summary>
	/// Fires start hidden at local zero, the free-slot marker. The object needs at least two
	/// AudioSource components: the first plays the fire sound, the second the engine.
	/// </summary>
	void Awake() {
		fire1.active = false;
		fire2.active = false;
		fire3.active = false;
		fire1.transform.localPosition = Vector3.zero;
		fire2.transform.localPosition = Vector3.zero;
		fire3.transform.localPosition = Vector3.zero;
		
		sounds = GetComponents<AudioSource>();
		soundFire = sounds[0];
		soundEngine = sounds[1];
	}
	
	// Use this for initialization
	void Start () {
		tr = transform;
		syncRotation = Quaternion.identity;
	}
	
	
	/// <summary>
	/// Brings a ship out of "init": clears fires, fades the engine in, lets the owner pick salvage
	/// and schedules syncing. It sets state directly, so no RPC is sent and other clients change
	/// state only through their own call or a later rpc_setState.
	/// </summary>
	public void activate() {	
		
		fire1.active = false;
		fire2.active = false;
		fire3.active = false;
		fire1.transform.localPosition = Vector3.zero;
		fire2.transform.localPosition = Vector3.zero;
		fire3.transform.localPosition = Vector3.zero;
				
		
		soundEngine.volume = 0f;
		soundEngine.Play();
		// LeanTween drives fadeInEngine by name from 0 to 1 over 5 seconds.
		LeanTween.value(gameObject, "fadeInEngine", 0f, 1f, 5f);
		
		if(photonView.isMine) {
			gameObject.GetComponent<salvage>().setRandomSalvage();
		}

		timechangeCount = Time.time + timechange;
		// A random interval staggers the broadcasts of different ships, while forceFirstSync still
		// sends one snapshot right away.
		sendingTime = Random.Range(5.5f, 10.5f);
		sendingTimeCount = Time.time + sendingTime;
		forceFirstSync = true;
		
		state="normal";
		
		gameObject.active = true;
		
		// Only the master levels the hull by zeroing the quaternion's x and z components; clients
		// receive its pose through rpc_syncState.
		if(PhotonNetwork.isMasterClient) {
			Quaternion fixedRot=transform.rotation;
			fixedRot.x = 0f;
			fixedRot.z = 0f;
			transform.rotation = fixedRot;
			GetComponent<Rigidbody>().transform.rotation = fixedRot;
		}
		
	}
	
	/// <summary>
	/// Revives a sunk ship at full health with the healthy model and lights on; unlike activate it
	/// goes through setState, so every client runs rpc_setState("normal").
	/// </summary>
	public void reactivate() {
		
		sendingTime = Random.Range(5.5f, 10.5f);
		sendingTimeCount = Time.time + sendingTime;
		forceFirstSync = true;
		
		fire1.active = false;
		fire2.active = false;
		fire3.active = false;
		fire1.transform.localPosition = Vector3.zero;
		fire2.transform.localPosition = Vector3.zero;
		fire3.transform.localPosition = Vector3.zero;
		
		damagedModel.active = false;
		healthyModel.active = true;
		lightsOn();
		
		health = 1000;

		gameObject.active = true;
		setState("normal");
	}
	
	// Update is called once per frame
	void Update () {
		
		if(state == "init") {
			return;
		}

		switch(state) {
			case "init":
				return;
				
			case "normal":
				moveObjectNormal();
				if(shootEnabled) {
					checkAimFire();
				}
				// Fire local positions travel with the pose so clients can rebuild which slots
				// burn, a zero vector meaning that slot is out.
				if(aa.instance.gameMode == "MultiPlayer" && PhotonNetwork.isMasterClient) {
					if(Time.time > sendingTimeCount || forceFirstSync) {
						forceFirstSync = false;
						sendingTimeCount = Time.time + sendingTime;
						photonView.RPC("rpc_syncState", PhotonTargets.Others, transform.position, transform.rotation, fire1.transform.localPosition, fire2.transform.localPosition, fire3.transform.localPosition);
					}
				}
				break;
				
			// Only the master ends the sinking: after deadTimeCount it sets "reactivating"
			// locally, which no case handles, so Update idles from then on unless the state
			// changes again.
			case "dead":
				if(PhotonNetwork.isMasterClient) {
					if(Time.time > deadTimeCount) {
						state = "reactivating";
						ShipMan.instance.reactivateShip(gameObject);
					}
					else {
						moveObjectSinking();
					}
				}
				else {
					moveObjectSinking();
				}
				// Fires are put out once the hull drops more than 10 units below zero height.
				if(transform.position.y < -10f) {
					turnOffFire();
				}
				break;
		} //--switch

	} //--Update
	
	
	/// <summary>
	/// Sent by the master to the other clients: snaps to the master's pose with no interpolation. A
	/// non-zero fire position lights a fire only while that slot is still at local zero, so a
	/// burning slot is not moved; a zero position puts that slot out. setFire fills the first free
	/// slot and ignores calls outside "normal".
	/// </summary>
	[RPC]
	void rpc_syncState(Vector3 pos, Quaternion rot, Vector3 firepos1, Vector3 firepos2, Vector3 firepos3) {
		transform.position = pos;
		transform.rotation = rot;
		
		if(firepos1 != Vector3.zero) {
			if(fire1.transform.localPosition == Vector3.zero) {
				setFire(firepos1, true);
			}
		}
		else {
			if(fire1.active) turnOffFireNumber(1);
		}
		if(firepos2 != Vector3.zero) {
			if(fire2.transform.localPosition == Vector3.zero) {
				setFire(firepos2, true);
			}
		}
		else {
			if(fire2.active) turnOffFireNumber(2);
		}
		if(firepos3 != Vector3.zero) {
			if(fire3.transform.localPosition == Vector3.zero) {
				setFire(firepos3, true);
			}
		}
		else {
			if(fire3.active) turnOffFireNumber(3);
		}
	}
	
	void moveObjectNormal() {
		// RotateAround takes degrees, so the ship turns speed degrees per second about the world
		// up axis through center, keeping its distance from it.
		transform.RotateAround(center.position, Vector3.up, Time.deltaTime * speed);
	}
	
	void moveObjectSinking() {
	}
	
	/// <summary>
	/// PhotonTargets.All includes this client, so rpc_setState also runs here and applies the
	/// visuals and physics for the new state.
	/// </summary>
	public void setState(string thestate) {
		state = thestate;
		photonView.RPC("rpc_setState", PhotonTargets.All,  state);
		
		if(state == "dead") {
			deadTimeCount = Time.time + deadTime;		
		}
	}
	
	/// <summary>
	/// For "normal", the Rigidbody is made kinematic and drag-free and the hull is put back at
	/// height 0. For "dead", the damaged model shows, salvage becomes available, and gravity with
	/// drag 12 lets the hull sink slowly. Other states only set the string.
	/// </summary>
	[RPC]
	void rpc_setState(string thestate) {
		state = thestate;
		setColor();
		if(state == "normal") {
			gameObject.GetComponent<salvage>().resetSalvage();
			damagedModel.active = false;
			healthyModel.active = true;
			lightsOn();
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
			Quaternion fixedRot=transform.rotation;
			fixedRot.x = 0f;
			transform.rotation = fixedRot;
			GetComponent<Rigidbody>().drag = 0f;
			GetComponent<Rigidbody>().angularDrag = 0f;
			
			Vector3 fixedPos = tr.position;
			fixedPos.y = 0;
			tr.position = fixedPos;
		}
		if(state == "dead") {
			gameObject.GetComponent<salvage>().setRandomSalvage();
			gameObject.GetComponent<salvage>().salvagable = true;
			damagedModel.active = true;
			healthyModel.active = false;
			lightsOff();
			GetComponent<Rigidbody>().isKinematic = false;
			GetComponent<Rigidbody>().useGravity = true;
			GetComponent<Rigidbody>().drag = 12f;
			GetComponent<Rigidbody>().angularDrag = 12f;
			deadTimeCount = Time.time + deadTime;   
		}	
	}
	
	/// <summary>
	/// While dead, the hull tilts 2 degrees per second about x and 1 about z until its x Euler
	/// angle reaches 30. Starting from 0, it passes 10 after about 5 seconds, where physics is
	/// switched on again, and stops tilting near 15 seconds. eulerAngles.x lies in 0–360, so a hull
	/// pitched the other way reads near 360 and is not tilted.
	/// </summary>
	public void FixedUpdate() {
		if(state == "dead") {
			if(tr.eulerAngles.x < 30f)  {
				if(tr.eulerAngles.x > 10f) {
					GetComponent<Rigidbody>().isKinematic = false;
					GetComponent<Rigidbody>().useGravity = true;
				}
				tr.Rotate(2f * Time.fixedDeltaTime, 0f, 1f * Time.fixedDeltaTime);
			}
		}
	}
	
	void setColor() {
	
	}
	
	
	/// <summary>
	/// Rescans Player-tagged objects every checkEnemiesTime seconds and retargets the closest valid
	/// one every reAimTime seconds; enemies stays null until the first scan.
	/// </summary>
	void checkAimFire() {
		
		if(Time.time > checkEnemiesTimeCount) {
			checkEnemiesTimeCount = Time.time + checkEnemiesTime;
			getCurrentEnemies();
		}

		if(enemies == null) return;

		// we have enemies to aim at
		if(enemies.Length > 0 && Time.time > reAimTimeCount) {
			reAimTimeCount = Time.time + reAimTime;
			// get the closest one	
			GameObject tClosest = GetClosestEnemy(enemies);			
			
			if(tClosest && tClosest != null) {
				// one in range			
				target = tClosest;
				int targetID = tClosest.GetComponent<PhotonView>().ownerId;
				aimGunAtTarget();
			}
		}
	}
	
	/// <summary>
	/// Master only. The bow is used unless the target's angle from the ship's forward axis exceeds
	/// maxAngleBow, or the target is below -3 with a homing stern. The stern is then used when the
	/// angle reaches maxAngleStern or the stern is homing. With both limits at 140, a target at 150
	/// degrees rejects the bow and takes the stern; at 100 degrees the bow fires.
	/// </summary>
	void aimGunAtTarget() {
		if(!PhotonNetwork.isMasterClient) return;

		usegun = "bow";
		Vector3 targetDir = (target.transform.position - gunBow.transform.position).normalized;
		float angle = Vector3.Angle(transform.forward, targetDir);
		if(Mathf.Abs(angle) > maxAngleBow) usegun = string.Empty;
		
		if(target.transform.position.y < -3f && missileModelStern == "homing") {
			usegun = string.Empty;
		}
		
		if(usegun == string.Empty) {
			targetDir = (target.transform.position - gunStern.transform.position).normalized;
			angle = Vector3.Angle(transform.forward, targetDir);
			if (Mathf.Abs(angle) < maxAngleStern && missileModelStern != "homing") {
				usegun = string.Empty;
			}
			else {
				usegun = "stern";
			}
		}
		
		// no guns in range
		if(usegun == string.Empty) return;
	
		Quaternion look = Quaternion.LookRotation(targetDir);		
		lookRot = look;
		Vector3 lookAngle = look.eulerAngles;
		lookAngle.x = 0f;
		lookAngle.z = 0f;
		
		Vector3 gunAngle = Vector3.zero;
		float distanceToTarget = 0f;
	
		if(usegun == "bow") {
			gunAngle = gunBow.transform.eulerAngles;
			// Mathf.LerpAngle clamps its factor to 1, so at 60 frames per second (80/60 ≈ 1.33)
			// the gun snaps straight to the target's yaw; only above 80 frames per second does it
			// ease in.
			gunAngle.y = Mathf.LerpAngle(gunAngle.y, lookAngle.y, Time.deltaTime * 80f);
			gunBow.transform.eulerAngles = gunAngle;	
			distanceToTarget = Vector3.Distance(gunBow.transform.position, target.transform.position);
			if(distanceToTarget >= 4f) fireGunBow();
		}
		else {
			gunAngle = gunStern.transform.eulerAngles;
			gunAngle.y = Mathf.LerpAngle(gunAngle.y, lookAngle.y, Time.deltaTime * 80f);
			gunStern.transform.eulerAngles = gunAngle;	
			distanceToTarget = Vector3.Distance(gunStern.transform.position, target.transform.position);
			if(distanceToTarget >= 4f) fireGunStern();
		}
	}
	
	void getCurrentEnemies() {
		enemies = GameObject.FindGameObjectsWithTag("Player");
	}

	/// <summary>
	/// Returns the nearest Player-tagged object, measured from the bow gun for both guns, that
	/// still exists, has NetworkRBplayer state "active", is not below -3 unless the stern is
	/// homing, is closer than maxFireDistance and passes canSeeSub. Returns null when none
	/// qualifies. Every enemy needs a NetworkRBplayer component.
	/// </summary>
	GameObject GetClosestEnemy(GameObject[] enemies)
	{
		tMin = null;
		float minDist = Mathf.Infinity;
		Vector3 currentPos = gunBow.transform.position;
		foreach (GameObject t in enemies)
		{
			if(!t) {
				continue;
			}
		
			if(t.GetComponent<NetworkRBplayer>().state != "active") {
				continue;				
			}
			
			if(t.transform.position.y <= -3f && missileModelStern != "homing") {
				continue;
			}
			
			
			float dist = Vector3.Distance(t.transform.position, currentPos);
			if (dist >= maxFireDistance) {
				continue;
			}
			
			if(!canSeeSub(t)) {
				continue;
			}
			
			if (dist < minDist) {
				tMin = t;
				minDist = dist;
			}
		}
		return tMin;
	}
	
	
	/// <summary>
	/// True when the first collider on the line from the bow gun to the enemy is tagged Player,
	/// which may be a different Player than the one tested.
	/// </summary>
	private bool canSeeSub(GameObject enemy) {
		RaycastHit hit;
		if (Physics.Linecast(gunBow.position, enemy.transform.position, out hit)) {
			if(hit.collider.gameObject.tag == "Player") {
				return true;
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Launch velocity that reaches target after timeToTarget seconds under Physics.gravity.
	/// Example: 10 units away on level ground with t = 0.5 and gravity 9.81 gives 20 horizontally
	/// and 0.5 × 9.81 × 0.5 ≈ 2.45 upward. t must not be zero; callers clamp it to 0.3–1.2.
	/// </summary>
	Vector3 calculateBestThrowSpeed(Vector3 origin, Vector3 target, float timeToTarget) {
		// calculate vectors
		Vector3 toTarget = target - origin;
		Vector3 toTargetXZ = toTarget;
		toTargetXZ.y = 0;
		
		// calculate xz and y
		float y = toTarget.y;
		float xz = toTargetXZ.magnitude;
		
		// calculate starting speeds for xz and y. Physics forumulase deltaX = v0 * t + 1/2 * a * t * t
		// where a is "-gravity" but only on the y plane, and a is 0 in xz plane.
		// so xz = v0xz * t => v0xz = xz / t
		// and y = v0y * t - 1/2 * gravity * t * t => v0y * t = y + 1/2 * gravity * t * t
		float t = timeToTarget;
		float v0y = y / t + 0.5f * Physics.gravity.magnitude * t;
		float v0xz = xz / t;
		
		// create result vector for calculated starting speeds
		Vector3 result = toTargetXZ.normalized;
		result *= v0xz;
		result.y = v0y;
		
		return result;
	}
	
	/// <summary>
	/// One cooldown is shared with fireGunStern, so the two guns never fire within the same
	/// cooldown window; each shot also postpones the next enemy rescan.
	/// </summary>
	void fireGunBow() {
		if(Time.time > coolDownTimeCount) {
			coolDownTimeCount = Time.time + coolDownTime;
			checkEnemiesTimeCount = Time.time + checkEnemiesTime;
			shootMissileBow();
		}
	}
	
	void fireGunStern() {
		if(Time.time > coolDownTimeCount) {
			coolDownTimeCount = Time.time + coolDownTime;
			checkEnemiesTimeCount = Time.time + checkEnemiesTime;
			shootMissileStern();
		}
	}
	
	/// <summary>
	/// Flight time is distance/20 clamped to 0.3–1.2 seconds: 10 units gives 0.5 s, and 30 units
	/// would give 1.5 but is capped at 1.2. aimError scales the whole velocity by one random
	/// factor, changing the range but not the launch direction. Only the "cannon" and "fireball"
	/// models launch anything; fireballs use lookRot with a small random z jitter.
	/// </summary>
	void shootMissileBow() {
		Debug.DrawLine(gunBow.transform.position, target.transform.position, Color.yellow);

		float dist = Vector3.Distance(gunBow.transform.position, target.transform.position);

		Vector3 v0 = calculateBestThrowSpeed(gunBow.transform.position, target.transform.position, Mathf.Clamp(dist/20f, 0.3f, 1.2f));
		float dev = Random.Range(1f-aimError, 1f+aimError);
		v0 = v0 * dev;

		
		if(shootEnabled) {
			if(missileModelBow == "cannon") {
				MissileMan.instance.shipFireMissile(missileType, missileModelBow, 0, shipType, firePointBow.transform.position, firePointBow.transform.rotation , v0);	
			}
			if(missileModelBow == "fireball") {
				Quaternion firePointRot = lookRot;
				firePointRot.z = firePointRot.z + Random.Range(-0.01f, 0.01f);
				MissileMan.instance.shipFireMissile(missileType, missileModelBow, 0, shipType, firePointBow.transform.position, firePointRot , v0);	
			}
		}
	}
	
	/// <summary>
	/// Uses the same velocity scheme as the bow. A stern cannon always fires "shipMissile" rather
	/// than missileType. A homing stern launches "torpedo2" from the underwater point toward the
	/// object with the target's name, without using v0.
	/// </summary>
	void shootMissileStern() {
		Debug.DrawLine(gunStern.transform.position, target.transform.position, Color.cyan);

		float dist = Vector3.Distance(gunStern.transform.position, target.transform.position);

		Vector3 v0 = calculateBestThrowSpeed(gunStern.transform.position, target.transform.position, Mathf.Clamp(dist/20f, 0.3f, 1.2f));
		float dev = Random.Range(1f-aimError, 1f+aimError);
		v0 = v0 * dev;
		
		if(shootEnabled) {
			
			if(missileModelStern == "cannon") {
				MissileMan.instance.shipFireMissile("shipMissile", missileModelStern, 0, shipType, firePointStern.transform.position, firePointStern.transform.rotation , v0);	
			}
			if(missileModelStern == "homing") {
				MissileMan.instance.shipFireHoming("shipMissile", "torpedo2", firePointUnderwater.transform.position, firePointUnderwater.transform.rotation, 0, shipType, 5000f, target.name);			
			}
			if(missileModelStern == "fireball") {
				Quaternion firePointRot = lookRot;
				firePointRot.z = firePointRot.z + Random.Range(-0.01f, 0.01f);
				MissileMan.instance.shipFireMissile(missileType, missileModelStern, 0, shipType, firePointStern.transform.position, firePointRot , v0);	
			}
		}
	}
	
	void lightsOff() {
		lights.active = false;
	}
	
	void lightsOn() {
		lights.active = true;
	}
	
	/// <summary>
	/// Lights the first free slot in order 1 to 3 and does nothing when all three burn. It returns
	/// outside "normal" or for a zero position, which is the free marker. A world position is
	/// raised by 2 units, then the fire is unparented, placed and parented again, so it stays at
	/// that world point and then moves with the ship.
	/// </summary>
	public void setFire(Vector3 pos, bool isLocalPosition) {
		
		if(state != "normal") return;
		
		if(pos == Vector3.zero) return;
		if(isLocalPosition == false) pos.y += 2f;

		if(!fire1.active) {
			if(isLocalPosition) {
				fire1.transform.localPosition = pos;
			}
			else {
				fire1.transform.parent = null;
				fire1.transform.position = pos;
				fire1.transform.parent = transform;
			}
			
			fire1.active = true;
			if(!soundFire.isPlaying) {
				soundFire.volume = 1f;
				soundFire.Play();
			}
			
		}
		else if(!fire2.active) {
			if(isLocalPosition) {
				fire2.transform.localPosition = pos;
			}
			else {
				fire2.transform.parent = null;
				fire2.transform.position = pos;
				fire2.transform.parent = transform;
			}
			fire2.active = true;
			if(!soundFire.isPlaying) {
				soundFire.Play();
			}
			
		}
		else if(!fire3.active) {
			if(isLocalPosition) {
				fire3.transform.localPosition = pos;
			}
			else {
				fire3.transform.parent = null;
				fire3.transform.position = pos;
				fire3.transform.parent = transform;
			}
			fire3.active = true;
			if(!soundFire.isPlaying) {
				soundFire.Play();
			}
		}
	}

	/// <summary>
	/// Clearing a slot resets its local position to zero so setFire and rpc_syncState see it as
	/// free; the fire sound stops once all three are out.
	/// </summary>
	public void turnOffFireNumber(int num) {
		if(num == 1 && fire1.active) {
			fire1.active = false;
			fire1.transform.localPosition = Vector3.zero;
		}
		if(num == 2 && fire2.active) {
			fire2.active = false;
			fire2.transform.localPosition = Vector3.zero;
		}
		if(num == 3 && fire3.active) {
			fire3.active = false;
			fire3.transform.localPosition = Vector3.zero;
		}
		
		if(!fire1.active && !fire2.active && !fire3.active) {
			if(soundFire.isPlaying) {
				soundFire.Stop();
			}
		}
	}
	
	/// <summary>
	/// Does nothing when no fire burns; otherwise clears all three slots at once.
	/// </summary>
	public void turnOffFire() {
		if(fire1.active || fire2.active || fire3.active) {
			fire1.active = fire2.active = fire3.active = false;
			fire1.transform.localPosition = Vector3.zero;
			fire2.transform.localPosition = Vector3.zero;
			fire3.transform.localPosition = Vector3.zero;
			
			if(soundFire.isPlaying) {
				soundFire.Stop();
			}
		}
	}
	
	AudioSource[] sounds;
	AudioSource soundFire;
	AudioSource soundEngine;
	
	/// <summary>
	/// Called by name from the LeanTween value tween in activate.
	/// </summary>
	void fadeInEngine(float vol) {
		soundEngine.volume = vol;
	}
	
	
}
