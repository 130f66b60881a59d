/*
 * Routes missile and booby-trap hits to explosions, damage and hit registration, and decides which
 * Photon client acts on each one. missileHit branches first on the missile type and then on the
 * victim's layer: 13 is handled as a player and 14 as a ship. Explosions are made on every client
 * that runs it, but each hit is registered by one client only: the shooter, the victim or the
 * master client, depending on the case. The static instance property finds or creates the single
 * DamageMan. boobyTrapHit pairs a local explosion with an RPC so the other clients show it too.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageMan : Photon.MonoBehaviour
{


    // Instance stuff
    static DamageMan s_Instance = null;

    private ExplosionManager explosionManager;

    private static Dictionary<string, int> df;

    public void Awake()
    {
        explosionManager = FindObjectOfType<ExplosionManager>();
    }

    public void Start()
    {
    }



    /// <summary>
    /// Searches the scene only while the cache is empty. If no DamageMan exists, it builds a new
    /// GameObject carrying one, so callers still get an instance in a scene that lacks it.
    /// </summary>
    public static DamageMan instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(DamageMan)) as DamageMan;
            }

            // if you can't find one
            if (s_Instance == null)
            {
                // make one
                GameObject obj = new GameObject("DamageMan");
                s_Instance = obj.AddComponent(typeof(DamageMan)) as DamageMan;

                Debug.Log("Could not locate an DamageMan object.  AManager was Generated Automaticly.");
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// victimGO must not be null, because the log line reads its name before any other step. A
    /// missile type other than the two cases, or a victim on a layer other than 13 or 14, gets only
    /// that log line.
    /// </summary>
    public void missileHit(string missileType, string missileModel, int missilePower, Vector3 pos, int ownerID, string ownerType, GameObject victimGO, Vector3 contactPoint)
    {
        print("DamageMan.missilehit from " + ownerType + " ID " + ownerID + " hit target " + victimGO.name + " with missiletype=" + missileType + " with power=" + missilePower);

        var victimID = 0;
        var layer = victimGO.layer;

        switch (missileType)
        {
            case "playerTorpedo":
                switch (layer)
                {
                    // The explosion is made on every client that runs this. The hit is registered
                    // only on the client whose ID equals ownerID, so a player's damage is counted
                    // once rather than once per client.
                    case 13:
                        //makes explosion...since the network player is set inactive..well make an explosion
                        ExplosionMan.instance.makeExplosion("torpedoXaboveWaterFire", victimGO, pos, Quaternion.identity);

                        //get player who was hit
                        victimID = victimGO.GetComponent<PhotonView>().ownerId;
                        print("DamageMan.missilehit from " + ownerType + " ID " + ownerID + " hit player " + victimID + " with missiletype=" + missileType + " with power=" + missilePower);

                        //register a hit if this client did the hit.
                        if (ownerID == PhotonNetwork.player.ID)
                        {
                            print("DamageMan.missileHit - My missile (playerID" + ownerID + " just hit playerID " + victimID);
                            PlayerManager.instance.registerHit(missileType, missileModel, missilePower, ownerID, ownerType, victimID, "player");
                        }

                        //if I just got hit....then set me on fire
                        if (PhotonNetwork.player.ID == victimID)
                        {
                            print("FRIENDLY FIRE damageman.register hit ....I just got hit...?");
                            victimGO.GetComponent<NetworkRBplayer>().setFire(contactPoint, false);
                        }

                        break;

                    // On a ship hit, each client makes the explosion and applies its own local
                    // damage to a ship_Cargo or patrolSub component. A ship with neither component
                    // takes no local damage.
                    case 14: //hit ship

                        print("hit ship..");

                        ExplosionMan.instance.makeExplosion("torpedoXaboveWaterFire", victimGO, pos, Quaternion.identity);

                        // The cargo ship and the patrol sub are not networked: each client damages its own.
                        if (victimGO.GetComponent<ship_Cargo>() != null) victimGO.GetComponent<ship_Cargo>().takeHit(missilePower);
                        if (victimGO.GetComponent<patrolSub>() != null) victimGO.GetComponent<patrolSub>().reduceHealth(missilePower);

                        if (PhotonNetwork.isMasterClient) //only the master client does the damage management..
                        {
                            print("master hit ship..");

                            // Only ships tagged "shipNetwork" go to ShipMan. Other ships' tags are
                            // logged, while every client still shows the explosion.
                            if (victimGO.tag == "shipNetwork")
                            {
                                print("tag=shipnetwork..");
                                // ShipMan receives the victim GameObject itself and the contact
                                // point, not a PhotonView owner ID as in the player case.
                                ShipMan.instance.registerHit(missileType, missileModel, missilePower, ownerID, ownerType, victimGO, contactPoint);
                            }
                            else
                            {
                                print("tag=" + victimGO.tag);
                            }
                        }

                        break;
                }

                break;

            case "shipMissile":

                print("DamageMan.missilehit shipmissile victimID=" + victimID);

                switch (layer)
                {
                    // Unlike the torpedo case, ownerID is never compared here. The victim's own
                    // client both registers the hit and sets the fire, and no explosion is made
                    // for a player hit.
                    case 13: //Player layer

                        victimID = victimGO.GetComponent<PhotonView>().ownerId;

                        if (victimID == PhotonNetwork.player.ID) //if local victim hit then damage the player...
                        {
                            PlayerManager.instance.registerHit(missileType, missileModel, missilePower, ownerID, ownerType, victimID, "player");
                            victimGO.GetComponent<NetworkRBplayer>().setFire(contactPoint, false);
                        }
                        break;

                    case 14: //Ship layer

                        // Both conditions must hold for ShipMan to be told. The explosion on the
                        // next line still runs on every client whatever the tag.
                        if (PhotonNetwork.isMasterClient && victimGO.tag == "shipNetwork")
                        {
                            ShipMan.instance.registerHit(missileType, missileModel, missilePower, ownerID, ownerType, victimGO, contactPoint);//damage the ship
                        }
                        ExplosionMan.instance.makeExplosion("torpedoXaboveWaterFire", victimGO, pos, Quaternion.identity);//make an explosion
                        break;
                }

                break;

        }
    }

    /// <summary>
    /// Registers a fixed power of 800 with owner ID 0 and owner type "Booby Trap" against the local
    /// player object taken from PlayerManager. The registration only happens if that object's
    /// PhotonView is owned by this client.
    /// </summary>
    public void boobyTrapHit(Vector3 pos)
    {
        print("DamageMan.boobytraphit ");

        GameObject player = PlayerManager.instance.player;
        var playerID = player.GetComponent<PhotonView>().ownerId;
        if (playerID == PhotonNetwork.player.ID)
        {
            PlayerManager.instance.registerHit("boobyTrap", "crate", 800, 0, "Booby Trap", playerID, "player");
        }

        ExplosionMan.instance.makeBoobyExplosionLocal(pos);
        // PhotonTargets.Others leaves out the sender, which has already made its local explosion
        // on the line before. Each client therefore shows the explosion once.
        photonView.RPC("rpc_makeExplosion", PhotonTargets.Others, pos);
    }

    /// <summary>
    /// Runs on the receiving clients and calls makeBoobyExplosion, not the Local variant used by
    /// the sender.
    /// </summary>
    [RPC]
    void rpc_makeExplosion(Vector3 pos)
    {
        ExplosionMan.instance.makeBoobyExplosion(pos);
    }
}
