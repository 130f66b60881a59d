// Stand-in for PUN's PhotonView: a networked object's view ID, owner and RPC entry.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	[SerializeField] int viewIdField;
	public int ownerId;                   // 0: a scene view, which belongs to the master client

	internal object[] lastSerialized;     // what OnPhotonSerializeView wrote last
	internal static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

	public int viewID
	{
		get { return viewIdField; }
		set
		{
			PhotonView known;
			if (viewIdField != 0 && views.TryGetValue(viewIdField, out known) && (object)known == this) views.Remove(viewIdField);
			viewIdField = value;
			if (value != 0) views[value] = this;
		}
	}

	internal void SetBlueprint(int id, int owner) { viewIdField = id; ownerId = owner; }

	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

	public bool isMine
	{
		get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; }
	}

	public static PhotonView Find(int viewID)
	{
		PhotonView v;
		if (!views.TryGetValue(viewID, out v)) return null;
		if (v != null) return v;
		views.Remove(viewID);   // destroyed
		return null;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}
}
