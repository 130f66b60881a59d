using UnityEngine;

/// <summary>
/// Knows this client's player ID and, when the master client pauses, hands the master role to
/// another player in the room so the ships keep running.
/// </summary>
public class MasterManager : Singleton<MasterManager> {

	public int myID;

	public void setID(int id) {
		myID = id;
		print("MasterManager.setID id=" + myID + " isMasterClient=" + PhotonNetwork.isMasterClient);
	}

	/// <summary>
	/// The player with the lowest ID after this one takes over; alone in the room nothing changes.
	/// </summary>
	public void masterPaused() {
		if (!PhotonNetwork.isMasterClient || !PhotonNetwork.inRoom) return;

		PhotonPlayer next = null;
		foreach (PhotonPlayer p in PhotonNetwork.playerList) {
			if (p.ID != myID && (next == null || p.ID < next.ID)) {
				next = p;
			}
		}

		if (next != null) {
			print("MasterManager.masterPaused: master client goes to player " + next.ID);
			PhotonNetwork.SetMasterClient(next);
		}
	}
}
