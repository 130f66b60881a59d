/*
 * Keeps a networked object's transform in step over Photon. The owning client streams its position
 * and rotation. Every other client stores each received pair and eases its own transform toward it
 * once per frame.
 */
using UnityEngine;

public class NetworkCharacter : Photon.MonoBehaviour { 

    public float poslerptime = 3;
    public float rotlerptime = 3;
    private Vector3 syncPosition = Vector3.zero;
    private Vector3 syncVelocity = Vector3.zero;
    private Vector3 syncStartPosition = Vector3.zero;
    private Vector3 syncEndPosition = Vector3.zero;
    private Vector3 realPosition = new Vector3();
    private Quaternion realRotation = new Quaternion();
    private bool gotFirstUpdate = false;
    private Quaternion syncRotation;
    private float syncDelay = 0f;
    private float syncTime;
    private float lastSyncTime;
    private GameManager gameManager;


    void Start() {

        // These override the inspector defaults of 3. Each Update then closes 15 * deltaTime of
        // the remaining gap, which is a fraction of 0.25 per frame at 60 fps.
        this.poslerptime = 15;
        this.rotlerptime = 15;

        transform.rotation = Quaternion.identity;


    }

    // Update is called once per frame
    void Update() {

        if (photonView.isMine) {

        } else if (gotFirstUpdate) {
            // A Lerp with t = deltaTime * poslerptime moves a fixed share of the remaining
            // distance each frame. The transform therefore approaches realPosition but never quite
            // lands on it.
            transform.position = Vector3.Lerp(transform.position, realPosition, Time.deltaTime * this.poslerptime);
            transform.rotation = Quaternion.Lerp(transform.rotation, realRotation, Time.deltaTime * this.rotlerptime);

        }

    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        if (stream.isWriting) {
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);

        } else {
            // Reads must follow the write order above: position first, then rotation.
            realPosition = (Vector3)stream.ReceiveNext();
            realRotation = (Quaternion)stream.ReceiveNext();



            // The first packet snaps the transform into place, so it does not glide in from its
            // starting pose.
            if (!gotFirstUpdate) {
                gotFirstUpdate = true;
                transform.position = realPosition;
                transform.rotation = realRotation;


            }

        }


    }



    private void SyncedMovement() {

        syncTime += Time.deltaTime;

        GetComponent<Rigidbody>().rotation = syncRotation;

        GetComponent<Rigidbody>().position = Vector3.Lerp(syncStartPosition, syncEndPosition, syncTime / syncDelay);



    }




}
