/*
 * Synchronises a Rigidbody over Photon with the master client in control. On the master, state 1
 * orbits the body around center and state 2 sinks it by adding force. The master streams position,
 * rotation, velocity and state every sendingTime seconds. Other clients take the received state
 * and interpolate toward an extrapolated target. State 0 leaves Update idle. activate sets state 1
 * directly. setState also sets the color and, on the master, the physics mode.
 */
using UnityEngine;

public class NetworkRB : Photon.MonoBehaviour
{

    public float sendingTime = 3;
    float sendingTimeCount;

    bool haveUpdate = false;
    Vector3 pos;
	
	float timechangeCount;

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
    int state;
    int laststate;
    int syncState;
	
	public float timechange;


    bool firstTime = true;
	
	private PhotonView PV;
	private GameManager gameManager;

    Transform tr;


    void Start()
    {



	
        this.tr = transform;
        this.syncRotation = Quaternion.identity;
    }
	
	
	/// <summary>
	/// Sets the state to 1 without going through setState, so the color and the Rigidbody settings
	/// stay as they were.
	/// </summary>
	public void activate()
	{
		this.timechangeCount = Time.time + this.timechange;
		sendingTimeCount = Time.time + sendingTime;
		this.state = 1;
		this.gameObject.active = true;
	}
	
    void Update()
    {

        // State 0 is idle on every client: there is no local motion and no interpolation.
        if (state == 0) return;

        if (PhotonNetwork.isMasterClient)
        {


            switch (state)
            {

                case 1:
                    this.moveObjectNormal();

                    break;

                case 2:
                    this.moveObjectSinking();


                    break;



            }
			
        }
        else
        {





            // Clients do nothing until the first packet has placed the body.
            if (gotFirstUpdate)
            {

                this.SyncedMovement();


            }



        }


    }


    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // With sendingTime 3, this body is written at most once every 3 s; each packet that arrives
        // is read. Write and read must keep the order position, rotation, velocity, state.
        if (Time.time > this.sendingTimeCount || !stream.isWriting)
        {
            this.sendingTimeCount = Time.time + this.sendingTime;

            if (stream.isWriting && PhotonNetwork.isMasterClient)
            {
                MonoBehaviour.print("sending ship position from viewID=" + this.transform.GetComponent<PhotonView>().viewID);
                stream.SendNext(GetComponent<Rigidbody>().position);
                stream.SendNext(GetComponent<Rigidbody>().rotation);
                stream.SendNext(GetComponent<Rigidbody>().velocity);
                stream.SendNext(state);
            }
            else
            {
                MonoBehaviour.print("receiving ship position viewID=" + this.transform.GetComponent<PhotonView>().viewID);
                syncPosition = (Vector3)stream.ReceiveNext();
                syncRotation = (Quaternion)stream.ReceiveNext();
                syncVelocity = (Vector3)stream.ReceiveNext();
                syncState = (int)stream.ReceiveNext();

                syncTime = 0f;
                // syncDelay is the gap between the last two packets. With packets at 10.0 s and
                // 13.0 s it is 3. A velocity of (2,0,0) then puts syncEndPosition 6 units along x
                // past the received position.
                syncDelay = Time.time - lastSyncTime;
                lastSyncTime = Time.time;
                syncEndPosition = syncPosition + syncVelocity * syncDelay;
                // Interpolation starts from the body's current position, so a correction blends in
                // instead of jumping.
                syncStartPosition = GetComponent<Rigidbody>().position;

                // Clients adopt the master's state, so the state-0 check in Update follows the
                // master.
                this.state = syncState;

                // The first packet snaps the body to the received pose and makes start and end
                // equal, so SyncedMovement holds it there.
                if (!gotFirstUpdate)
                {
                    MonoBehaviour.print("gotfirstupdate...syncPosition=" + syncPosition);

                    gotFirstUpdate = true;
                    GetComponent<Rigidbody>().position = syncPosition;
                    GetComponent<Rigidbody>().rotation = syncRotation;
                    syncEndPosition = GetComponent<Rigidbody>().position;
                    syncStartPosition = GetComponent<Rigidbody>().position;
                    syncDelay = 0;












                }

            }
        }
    }

    /// <summary>
    /// The color is set on every client, but only the master changes physics. State 1 becomes
    /// kinematic with no gravity or drag and is snapped to y 0. Any other state becomes dynamic
    /// with gravity and a drag of 3.
    /// </summary>
    public void setState(int thestate)
    {
	
        this.state = thestate;
        this.setColor();
        if (PhotonNetwork.isMasterClient)
        {
            if (state == 1)
            {
                GetComponent<Rigidbody>().isKinematic = true;
                GetComponent<Rigidbody>().useGravity = false;
                GetComponent<Rigidbody>().drag = 0;
                GetComponent<Rigidbody>().angularDrag = 0;

                Vector3 newpos = tr.position;
                newpos.y = 0;
                tr.position = newpos;
            }
            else
            {

                GetComponent<Rigidbody>().isKinematic = false;
                GetComponent<Rigidbody>().useGravity = true;
                GetComponent<Rigidbody>().drag = 3;
                GetComponent<Rigidbody>().angularDrag = 3;
            }
        }


    }

    /// <summary>
    /// States outside 1 to 3 leave the material color unchanged.
    /// </summary>
    private void setColor()
    {
        switch (state)
        {

            case 1:
                GetComponent<Renderer>().material.color = Color.green;
                break;
            case 2:
                GetComponent<Renderer>().material.color = Color.yellow;
                break;
            case 3:
                GetComponent<Renderer>().material.color = Color.red;
                break;


        }
    }

    /// <summary>
    /// With predictMovement, t = syncTime / syncDelay reaches 1 after one packet interval. At 1.5 s
    /// into a 3 s gap the body is halfway from start to end. After that, Lerp holds it at the end
    /// until the next packet.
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
            // Without prediction, the position closes a fixed fraction of the gap each frame, 3 *
            // deltaTime with the defaults.
            GetComponent<Rigidbody>().rotation = Quaternion.Lerp(GetComponent<Rigidbody>().rotation, syncRotation, Time.deltaTime * rotlerptime);
            GetComponent<Rigidbody>().position = Vector3.Lerp(GetComponent<Rigidbody>().position, syncPosition, Time.deltaTime * poslerptime);

        }
    }

    void moveObjectNormal()
    {

        // Orbits center around the world up axis at speed degrees per second. At the default of
        // 0.1, a full circle takes 3600 s.
        GetComponent<Rigidbody>().transform.RotateAround(center.position, Vector3.up, Time.deltaTime * speed);


    }

    /// <summary>
    /// Adds a constant downward force of 5 and a forward force of 2 every frame on the master.
    /// These forces act only when setState has made the body non-kinematic.
    /// </summary>
    private void moveObjectSinking()
    {
        GetComponent<Rigidbody>().AddForce(-Vector3.up * 5);
        GetComponent<Rigidbody>().AddForce(Vector3.forward * 2);

    }


    /// <summary>
    /// Places the body directly at the last received pose, with no interpolation.
    /// </summary>
    void setLocation()
    {
        MonoBehaviour.print("firstTime syncPosition=" + syncPosition);
        GetComponent<Rigidbody>().position = this.syncPosition; ;
        GetComponent<Rigidbody>().rotation = this.syncRotation;

    }






}
