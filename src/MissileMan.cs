using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fires every torpedo, shell, fireball and homing torpedo. A shot goes by RPC to all clients, so
/// every client flies its own copy under the same unique name. Torpedoes and shells come from this
/// manager's own pool of NetworkMissiles; fireballs come from the ObjectPoolManager.
/// </summary>
public class MissileMan : Photon.MonoBehaviour
{
	public GameObject torpedo;		// NetworkMissile prefab: player torpedoes, ship shells and homing torpedoes
	public GameObject fireball;		// PSobjectpool prefab: ship fireballs

	private List<NetworkMissile> missiles = new List<NetworkMissile>();
	private int missileCount = 0;

	private static MissileMan s_Instance = null;
	public static MissileMan instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(MissileMan)) as MissileMan;
			}

			if (s_Instance == null) {
				GameObject obj = new GameObject("MissileMan");
				s_Instance = obj.AddComponent(typeof(MissileMan)) as MissileMan;
				Debug.Log("Could not locate a MissileMan object.  MissileMan was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// torpedo1 runs straight with fireForce; torpedo2 homes on the object named targetName.
	/// </summary>
	public void playerFireTorpedo(string missileType, string missileModel, Vector3 pos, Quaternion rot, int ownerID, float fireForce, string targetName)
	{
		photonView.RPC("rpc_fireMissile", PhotonTargets.All, newMissileName(), missileModel, ownerID, "player", pos, rot, fireForce, Vector3.zero, sendTargetName(targetName));
	}

	/// <summary>
	/// A cannon shell leaves with the given velocity; a fireball is a pooled particle effect
	/// aimed by rot.
	/// </summary>
	public void shipFireMissile(string missileType, string missileModel, int ownerID, string ownerType, Vector3 pos, Quaternion rot, Vector3 velocity)
	{
		if (missileModel == "fireball") {
			photonView.RPC("rpc_fireBall", PhotonTargets.All, missileType, missileModel, ownerID, ownerType, pos, rot);
		} else {
			photonView.RPC("rpc_fireMissile", PhotonTargets.All, newMissileName(), missileModel, ownerID, ownerType, pos, rot, 0f, velocity, string.Empty);
		}
	}

	public void shipFireHoming(string missileType, string missileModel, Vector3 pos, Quaternion rot, int ownerID, string ownerType, float fireForce, string targetName)
	{
		photonView.RPC("rpc_fireMissile", PhotonTargets.All, newMissileName(), missileModel, ownerID, ownerType, pos, rot, fireForce, Vector3.zero, sendTargetName(targetName));
	}

	/// <summary>
	/// Sent by the master client, so every client's copy of that missile gets the same offset.
	/// </summary>
	public void syncHomingMissile(string thename, float randomOffset)
	{
		photonView.RPC("rpc_syncHomingMissile", PhotonTargets.All, thename, randomOffset);
	}

	[RPC]
	void rpc_fireMissile(string thename, string missileModel, int ownerID, string ownerType, Vector3 pos, Quaternion rot, float fireForce, Vector3 velocity, string targetName)
	{
		NetworkMissile missile = getMissile();
		missile.missileModel = missileModel;
		missile.target = null;
		if (targetName != string.Empty) {
			missile.target = GameObject.Find(localTargetName(targetName));
		}
		missile.activate(thename, ownerID, ownerType, pos, rot, fireForce, velocity);

		switch (missileModel) {
		case "torpedo1":
			SoundManager.instance.playSound("torpedo1Fire", pos, 1f, 1f, false, null);
			break;
		case "torpedo2":
			SoundManager.instance.playSound("torpedo2Fire", pos, 1f, 1f, false, null);
			break;
		case "cannon":
			SoundManager.instance.playSound("shipCruiserCannon", pos, 1f, 1f, false, null);
			break;
		}
	}

	[RPC]
	void rpc_fireBall(string missileType, string missileModel, int ownerID, string ownerType, Vector3 pos, Quaternion rot)
	{
		GameObject go = ObjectPoolManager.CreatePooled(fireball, pos, rot);
		if (go == null) return;
		PSobjectpool ps = go.GetComponent<PSobjectpool>();
		ps.setowner(ownerID, ownerType);
		ps.missileType = missileType;
		ps.missileModel = missileModel;
		ps.setFireBallRotation(rot);
		SoundManager.instance.playSound("shootFireBall", pos, 1f, 1f, false, null);
	}

	[RPC]
	void rpc_syncHomingMissile(string thename, float randomOffset)
	{
		foreach (NetworkMissile missile in missiles) {
			if (missile != null && missile.isActive && missile.gameObject.name == thename) {
				missile.addRandom(randomOffset);
			}
		}
	}

	/// <summary>
	/// A parked missile (isActive false) is reused; otherwise a new one joins the pool. Missiles
	/// destroyed with a scene are dropped.
	/// </summary>
	NetworkMissile getMissile()
	{
		missiles.RemoveAll(m => m == null);
		foreach (NetworkMissile missile in missiles) {
			if (!missile.isActive) return missile;
		}

		GameObject go = Instantiate(torpedo, new Vector3(0f, 1000f, 0f), Quaternion.identity) as GameObject;
		NetworkMissile newMissile = go.GetComponent<NetworkMissile>();
		missiles.Add(newMissile);
		return newMissile;
	}

	// the same name on every client: the firing player's ID and a running count
	string newMissileName()
	{
		missileCount++;
		return "missile" + PhotonNetwork.player.ID + "_" + missileCount;
	}

	// Each client calls its own sub "localPlayer" and the others "player<ID>", so a target name
	// travels as "player<ID>" and is turned back into "localPlayer" on that player's client.
	string sendTargetName(string targetName)
	{
		if (targetName == "localPlayer") return "player" + PhotonNetwork.player.ID;
		return targetName;
	}

	string localTargetName(string targetName)
	{
		if (targetName == "player" + PhotonNetwork.player.ID) return "localPlayer";
		return targetName;
	}
}
