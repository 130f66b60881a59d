// Stand-in for PUN's small types: Photon.MonoBehaviour, PhotonTargets, PhotonStream, PhotonMessageInfo, RoomInfo, Room, RoomOptions, TypedLobby, DisconnectCause.
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Photon
{
	// A MonoBehaviour with its GameObject's PhotonView at hand.
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others }

public enum DisconnectCause { ExceptionOnConnect, DisconnectByServer }

// What OnPhotonSerializeView writes (isWriting) or reads, in order.
public class PhotonStream
{
	readonly bool writing;
	readonly List<object> data;
	int next;

	public PhotonStream(bool write, object[] incomingData)
	{
		writing = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get { return writing; } }

	public void SendNext(object obj) { data.Add(obj); }

	public object ReceiveNext() { return data[next++]; }

	internal object[] ToArray() { return data.ToArray(); }
}

public class PhotonMessageInfo
{
	internal PhotonMessageInfo() { }
}

// A room as the lobby lists it.
public class RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int maxPlayers;   // 0: no limit
	internal bool open = true, visible = true;

	internal RoomInfo(string name) { this.name = name; }

	public string name { get; private set; }
	public int playerCount { get { return players.Count; } }
	internal bool full { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }
}

// The room this client is in (online it is the server's own record).
public class Room : RoomInfo
{
	internal int masterClientId;
	internal int nextPlayerId = 1;

	internal Room(string name, RoomOptions options) : base(name)
	{
		if (options != null) maxPlayers = options.maxPlayers;
	}

	internal PhotonPlayer Add(PhotonPlayer p)
	{
		p.ID = nextPlayerId++;
		players.Add(p);
		if (players.Count == 1) masterClientId = p.ID;
		return p;
	}

	// Takes a player out; a leaving master hands over to the lowest ID. True when the master changed.
	internal bool Remove(PhotonPlayer p)
	{
		players.Remove(p);
		if (p.ID != masterClientId || players.Count == 0) return false;
		int lowest = int.MaxValue;
		foreach (PhotonPlayer o in players) if (o.ID < lowest) lowest = o.ID;
		masterClientId = lowest;
		return true;
	}
}

public class RoomOptions
{
	public int maxPlayers;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
