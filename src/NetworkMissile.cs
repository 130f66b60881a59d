/*
 * Drives one networked missile. Activate gives it an owner, a model, a lifetime and a launch pose
 * and velocity. While the missile is active, Update ends it when its lifetime runs out and keeps
 * it at or below y 0. On the master client in MultiPlayer mode, Update also sends a sync through
 * MissileMan every sendingTime seconds. FixedUpdate steers only the torpedo2 model toward its
 * target. Hits and water triggers call DamageMan and ExplosionMan. destroyMe calls reset, which
 * deactivates the missile and parks it so activate can start it again.
 */
using UnityEngine;

public class NetworkMissile : MonoBehaviour
{




    /// <summary>
    /// Set by activate so that the master sends a sync on the very next Update instead of waiting
    /// sendingTime seconds.
    /// </summary>
    bool forceFirstSync = false;
    public float selfDestructTime = 25; //lifetime on this missile until we destroy it, secs

	public string missileType="shipMissile";
	string ownerType=string.Empty;
	public string missileModel = "torpedo1"; //different effect for specific missile

	bool owner = false; //owner means the master client controls the start of a network missile
    int ownerID; //if owner = false this is the playerID of the controlling person
	public GameObject radarob;
	float selfDestructTimeCount; //count down to i start self destruct

	public int missilePower = 100;

	public bool predictMovement = true;
    public float poslerptime = 3;
    public float rotlerptime = 3;
    public float speed = 0.1f;
    Vector3 syncPosition = Vector3.zero;
    Vector3 syncVelocity = Vector3.zero;
    Vector3 syncStartPosition = Vector3.zero;
    Vector3 syncEndPosition = Vector3.zero;
    Vector3 realPosition = new Vector3();
    Quaternion realRotation = new Quaternion();
    bool gotFirstUpdate = false;
    public Transform center;
    Quaternion syncRotation;
    float syncDelay = 0;
    float syncTime;
    float lastSyncTime;

    public bool isActive = false;

    int state;
	int laststate;

    public float randomDeflection = 0;

	/// <summary>
	/// Built up by addRandom and added equally to the x, y and z of the aim point in FixedUpdate.
	/// Reset sets it back to 0.
	/// </summary>
	float homingRandomness=0;
    public GameObject target;

    //new system

    public GameObject shipModel;
    public GameObject playerModel;


    private PhotonView PV;
    private GameManager gameManager;

    Transform tr;
    public float sendingTime = 3;
    float sendingTimeCount;
    Vector3 pos;
    bool haveUpdate = false;
    bool firstTime = true;




    void Start()
    {




        this.tr = transform;

        this.syncRotation = Quaternion.identity;


    }

    

    /// <summary>
    /// An ownType of "player" selects the playerTorpedo type and the player model. Any other value
    /// selects shipMissile and the ship model.
    /// </summary>
    public void activate(string thename, int ownID,string ownType,Vector3 startPos, Quaternion startRot,float fireForce,Vector3 forceVector)
    {

		gameObject.name = thename;

        radarob.active = true;
	
		sendingTimeCount = Time.time + sendingTime;
        ownerID = ownID;
		ownerType = ownType;

		if (ownerType == "player") {
			missileType =  "playerTorpedo";


			playerModel.active = true;
			
			shipModel.active = false;
		} else {
			missileType = "shipMissile";

			playerModel.active = false;
			
			shipModel.active = true;
		}
		
		



        isActive = true;

        forceFirstSync = true;
		
		// With the default of 25, a missile activated at Time.time 100 is destroyed on the first
		// Update after time 125.
		selfDestructTimeCount = Time.time + this.selfDestructTime;

        transform.position = startPos;
        transform.rotation = startRot;



        
       
        
        // A zero forceVector launches the missile along its own forward axis with fireForce.
        // Otherwise the velocity is set directly and fireForce is ignored.
        if (forceVector == Vector3.zero)
            this.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * fireForce);
        else
        {

            GetComponent<Rigidbody>().velocity = forceVector;
        }

    }

    /// <summary>
    /// Clears isActive, stops and sleeps the Rigidbody, and moves the missile to x 0, z 0 at a
    /// random height between 1000 and 2000. Update, FixedUpdate and the collision handlers skip it
    /// while it is inactive.
    /// </summary>
    public void reset()
    {

        isActive = false;
        playerModel.active = true;
        
        shipModel.active = false;

        radarob.active = false;

        // Restores the 25 second lifetime for the next activate.
        this.selfDestructTime = 25;


        this.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.GetComponent<Rigidbody>().rotation = Quaternion.identity;
        this.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        this.GetComponent<Rigidbody>().Sleep();

        transform.rotation = Quaternion.identity;
        homingRandomness = 0;
        randomDeflection = 0;
		
		sendingTimeCount = Time.time + sendingTime;

        transform.position = new Vector3(0, Random.Range(1000f, 2000f), 0);




    }

    void Update()
    {

        if (isActive == false) return;

        if (Time.time > selfDestructTimeCount)
        {
            this.destroyMe();
            return;
        }

        // Any positive y is clamped to 0 every frame, so the missile never rises above the
        // surface.
        if (this.transform.position.y > 0)
            this.transform.position = new Vector3(this.transform.position.x, 0, this.transform.position.z);
	
		//if we are in multiplayer and we are the masr client and it have been long enough since sending a missile  height position signal
		if ( aa.instance.gameMode == "MultiPlayer" && PhotonNetwork.isMasterClient)
        {

            //so it was time to send a height check signal
            if (Time.time > sendingTimeCount || forceFirstSync)
            {
                // Only the send triggered by activation goes out at once. Later sends wait the
                // full sendingTime, which is 3 s by default.
                forceFirstSync = false;
                sendingTimeCount = Time.time + sendingTime;

                float thisRndom = 0;

                // An int Range(0, 100) returns 0 to 99. The values 51 to 99, 49 chances in 100,
                // keep randomDeflection positive, and the rest negate it.
                if (UnityEngine.Random.Range(0, 100) > 50)
                    thisRndom = randomDeflection;
                else
                    thisRndom = -randomDeflection;



                // The signed offset goes to MissileMan.instance.syncHomingMissile together with
                // this object's name, which activate set.
                syncState(gameObject.name,thisRndom);
            }





        }






    }


    /// <summary>
    /// Slerps a fraction of 0.1 * deltaTime toward the target and moves forward at 11 units per
    /// second.
    /// </summary>
    void moveMissile()
    {
        Vector3 directionToTarget = target.transform.position - transform.position;
        Quaternion rotation1 = Quaternion.LookRotation(directionToTarget);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation1, 0.1f * Time.deltaTime);

        transform.position += transform.forward * 11.0f * Time.deltaTime;
    }
    
    void FixedUpdate()
    {
        if (isActive == false) return;
        // Homing runs only for the torpedo2 model. Other models keep moving under the physics
        // started by activate.
        if (missileModel != "torpedo2") return;


        // If the target is gone, the missile ends through destroyMe, which resets it.
        if (target == null) { this.destroyMe(); return; }

        
        Vector3 v3Target = target.transform.position;
        //use randomness to vary pathuniqueness
        v3Target.x += homingRandomness;
        v3Target.y += homingRandomness;
        v3Target.z += homingRandomness;

        // Speed is fixed at 10 units per second along the current forward axis on every physics
        // step.
        this.GetComponent<Rigidbody>().velocity = transform.forward * 10;
        //reorient projectile right
        Quaternion rotation = Quaternion.LookRotation(v3Target - this.GetComponent<Rigidbody>().transform.position);
        // Turns at most 44 degrees per second toward the offset aim point, which is 0.88 degrees
        // per step at a 0.02 s fixed step.
        this.GetComponent<Rigidbody>().transform.rotation = Quaternion.RotateTowards(this.GetComponent<Rigidbody>().transform.rotation, rotation, 44 * Time.fixedDeltaTime);

        rotation = transform.rotation;
        // Zeroes the x Euler angle so the missile turns only in yaw and roll and stays level.
        rotation = Quaternion.Euler(0, rotation.eulerAngles.y, rotation.eulerAngles.z);

        transform.rotation = rotation;



        // Pushes the missile down with a constant force of 1000 while it is above y 0.
        if (this.GetComponent<Rigidbody>().transform.position.y > 0)
            this.GetComponent<Rigidbody>().AddForce(-Vector3.up * 1000);


    }

	void syncState(string thename,float randomOffset) {

        if (isActive == false) return;

        MissileMan.instance.syncHomingMissile(thename, randomOffset);

		
		
	}

    /// <summary>
    /// With predictMovement, the position moves from syncStartPosition to syncEndPosition by
    /// syncTime over syncDelay. Otherwise it eases toward syncPosition by poslerptime * deltaTime.
    /// Rotation eases toward syncRotation in both cases.
    /// </summary>
    void SyncedMovement()
    {

        syncTime += Time.deltaTime;


        if (predictMovement == true)
        {
            GetComponent<Rigidbody>().rotation = Quaternion.Lerp(GetComponent<Rigidbody>().rotation, syncRotation, Time.deltaTime * rotlerptime);
            GetComponent<Rigidbody>().position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);
        }
        else
        {
            GetComponent<Rigidbody>().rotation = Quaternion.Lerp(GetComponent<Rigidbody>().rotation, syncRotation, Time.deltaTime * rotlerptime);
            GetComponent<Rigidbody>().position = Vector3.Lerp(GetComponent<Rigidbody>().position, syncPosition, Time.deltaTime * poslerptime);

        }
    }

    void moveObjectNormal()
    {

        GetComponent<Rigidbody>().transform.RotateAround(center.position, Vector3.up, Time.deltaTime * speed);


    }

    /// <summary>
    /// Offsets add up: calls with 2 and then -0.5 leave a shift of 1.5 on each axis until reset.
    /// </summary>
    public void addRandom(float randomOffset) {
		this.homingRandomness += randomOffset;
	}

    private void moveObjectSinking()
    {
        GetComponent<Rigidbody>().AddForce(-Vector3.up * 5);
        GetComponent<Rigidbody>().AddForce(Vector3.forward * 2);

    }


    void setLocation()
    {

        GetComponent<Rigidbody>().position = this.syncPosition; ;
        GetComponent<Rigidbody>().rotation = this.syncRotation;



    }


    void OnCollisionEnter(Collision collider)
    {

        if (isActive == false) return;

        // Only the first contact point is passed on as the hit location.
        missileCollide(collider.gameObject, collider.contacts[0]);

    }


    void OnTriggerEnter(Collider collider)
    {

        if (isActive == false) return;


        // Entering a trigger tagged water explodes and resets the missile. Other triggers are
        // ignored.
        if(collider.gameObject.tag =="water")
        {
            isActive = false;
            ExplosionMan.instance.makeExplosion("torpedoXaboveWater", collider.gameObject, transform.position, Quaternion.identity);
            destroyMe();
        }


    }

    void destroyMe()
    {

        reset();

    }









    /// <summary>
    /// Clears isActive first, so any later collision or trigger callback stops at its own isActive
    /// check.
    /// </summary>
    void missileCollide(GameObject collider, ContactPoint contact)
    {

        if (isActive == false) return;

        isActive = false;

        
		// Layers 13 and 14 take damage through DamageMan with this missile's type, model, power
		// and owner. Layers 8 and 12 only get an explosion effect, and other layers get none. In
		// every case the missile is reset.
		if (collider.layer == 13 || collider.layer == 14) {

			DamageMan.instance.missileHit(missileType,missileModel,missilePower,transform.position,ownerID,ownerType, collider.gameObject,contact.point);
			ExplosionMan.instance.makeExplosion("torpedoXaboveWaterFire", collider, transform.position, Quaternion.identity);

		}



		if (collider.gameObject.layer == 8)
		{
			// Below y -5 the underwater effect is used. From -5 up to 0 the above-water effect is
			// used.
			if (transform.position.y  < -5)
				ExplosionMan.instance.makeExplosion("torpedoXbelowWaterTerrain", collider, transform.position, Quaternion.identity);
			else
				ExplosionMan.instance.makeExplosion("torpedoXaboveWaterTerrain", collider, transform.position, Quaternion.identity);


		}

		if (collider.gameObject.layer == 12)
		{
				if (transform.position.y  < -5)
					ExplosionMan.instance.makeExplosion("torpedoXbelowWaterIce", collider, transform.position, Quaternion.identity);
				else
					ExplosionMan.instance.makeExplosion("torpedoXaboveWaterIce", collider, transform.position, Quaternion.identity);


			 
			
				
		}

        destroyMe();

    }




}
