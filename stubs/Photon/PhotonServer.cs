// Stand-in for the Photon cloud server, in-process (not PUN API): its rooms, and the remote players' side for the host and tests.
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
	public static bool refuseConnections;
	internal static readonly List<Room> rooms = new List<Room>();

	// No rooms, no connection (nor its objects), offline off, settings back to default, view id counters reset.
	public static void Reset()
	{
		refuseConnections = false;
		rooms.Clear();
		PhotonNetwork.ResetClient();
	}

	// The server setting: environment PHOTON_SERVER, default localhost.
	internal static string Setting()
	{
		string s = Environment.GetEnvironmentVariable("PHOTON_SERVER");
		return string.IsNullOrEmpty(s) ? "localhost" : s.Trim();
	}

	// Only a server on this machine can be reached: localhost, a loopback address or this machine's name.
	internal static bool IsThisMachine(string server)
	{
		IPAddress ip;
		if (IPAddress.TryParse(server, out ip)) return IPAddress.IsLoopback(ip);
		return string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase) || string.Equals(server, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
	}

	internal static Room FindRoom(string name)
	{
		foreach (Room r in rooms) if (r.name == name) return r;
		return null;
	}

	// The local client leaves its online room on the server; the room goes when it empties.
	internal static void ClientLeaves()
	{
		Room r = PhotonNetwork.currentRoom;
		if (r == null || PhotonNetwork.offlineMode) return;
		r.Remove(PhotonNetwork.localPlayer);
		if (r.players.Count == 0) rooms.Remove(r);
	}

	// A remote player as the game's own client makes itself known (PlayerManager.initLocalPlayerProperies).
	static PhotonPlayer NewRemote(string nickname, int model)
	{
		PhotonPlayer p = new PhotonPlayer(false, nickname);
		Hashtable h = p.customProperties;
		h["model"] = model;
		h["health"] = 1000;
		h["kills"] = 0;
		h["deaths"] = 0;
		h["didhit"] = 0;
		h["gothit"] = 0;
		h["killedby"] = string.Empty;
		h["nickname"] = nickname;
		h["active"] = 1;
		return p;
	}

	static Room OurRoom(string what)
	{
		Room r = PhotonNetwork.currentRoom;
		if (r == null || PhotonNetwork.offlineMode) { PhotonNetwork.Log("server: " + what + " needs this client in an online room"); return null; }
		return r;
	}

	static PhotonPlayer RemoteIn(Room r, int playerId, string what)
	{
		foreach (PhotonPlayer p in r.players) if (p.ID == playerId && !p.isLocal) return p;
		PhotonNetwork.Log("server: " + what + ": no remote player " + playerId + " in room '" + r.name + "'");
		return null;
	}

	// A room on the server made by a remote player (player 1, its master).
	public static void AddRemoteRoom(string roomName, string playerName, int model)
	{
		if (string.IsNullOrEmpty(roomName) || FindRoom(roomName) != null) { PhotonNetwork.Log("server: room '" + roomName + "' not added (no name, or it exists)"); return; }
		Room r = new Room(roomName, new RoomOptions { maxPlayers = 10 });
		r.Add(NewRemote(playerName, model));
		rooms.Add(r);
		PhotonNetwork.Log("server: room '" + roomName + "' made by remote player '" + playerName + "'");
		if (PhotonNetwork.inLobby) PhotonNetwork.SendAll("OnReceivedRoomListUpdate");
	}

	// A remote player joins our room: OnPhotonPlayerConnected here. Null when we are in no online room.
	public static PhotonPlayer RemoteJoin(string nickname, int model)
	{
		Room r = OurRoom("RemoteJoin");
		if (r == null) return null;
		if (r.full || !r.open) { PhotonNetwork.Log("server: room '" + r.name + "' is closed or full"); return null; }
		PhotonPlayer p = r.Add(NewRemote(nickname, model));
		PhotonNetwork.Log("server: remote player " + p.ID + " '" + nickname + "' joined room '" + r.name + "'");
		PhotonNetwork.SendAll("OnPhotonPlayerConnected", p);
		return p;
	}

	// A remote player leaves our room: its objects go, OnPhotonPlayerDisconnected, and OnMasterClientSwitched if it was the master.
	public static void RemoteLeave(int playerId)
	{
		Room r = OurRoom("RemoteLeave");
		if (r == null) return;
		PhotonPlayer p = RemoteIn(r, playerId, "RemoteLeave");
		if (p == null) return;
		bool switched = r.Remove(p);
		PhotonNetwork.Log("server: remote player " + playerId + " left room '" + r.name + "'");
		PhotonNetwork.DestroyMade(playerId);
		PhotonNetwork.SendAll("OnPhotonPlayerDisconnected", p);
		if (switched) PhotonNetwork.SendAll("OnMasterClientSwitched", PhotonPlayer.Find(r.masterClientId));
	}

	// A remote player's RPC arrives: the method runs here.
	public static void RemoteRpc(int playerId, int viewId, string method, params object[] args)
	{
		Room r = OurRoom("RemoteRpc");
		if (r == null) return;
		PhotonPlayer p = RemoteIn(r, playerId, "RemoteRpc");
		if (p == null) return;
		PhotonView v = PhotonView.Find(viewId);
		if (v == null) { PhotonNetwork.Log("server: RPC " + method + " from player " + playerId + ": no view " + viewId); return; }
		PhotonNetwork.Log("RPC " + method + " (view " + viewId + ") from player " + playerId);
		try { PhotonNetwork.ExecuteRpc(v, method, args ?? new object[0]); }
		catch (Exception e) { PhotonNetwork.LogException(e, "RPC " + method); }
	}

	// A remote player instantiates a prefab: its views are owned by that player (isMine false here).
	public static GameObject RemoteInstantiate(int playerId, string prefabName, Vector3 pos, Quaternion rot)
	{
		Room r = OurRoom("RemoteInstantiate");
		if (r == null) return null;
		PhotonPlayer p = RemoteIn(r, playerId, "RemoteInstantiate");
		if (p == null) return null;
		PhotonNetwork.Log("Instantiate " + prefabName + " from player " + playerId);
		GameObject go = PhotonNetwork.Spawn(p, prefabName, pos, rot);
		// the remote client's first update: the pose it spawned at
		if (go != null)
			foreach (PhotonView v in go.GetComponents<PhotonView>()) RemotePose(playerId, v.viewID, pos, rot);
		return go;
	}

	// A remote player's client sends the next pose of one of its views: position, then rotation, read here by the view's scripts.
	public static void RemotePose(int playerId, int viewId, Vector3 pos, Quaternion rot)
	{
		Room r = OurRoom("RemotePose");
		if (r == null) return;
		if (RemoteIn(r, playerId, "RemotePose") == null) return;
		PhotonView v = PhotonView.Find(viewId);
		if (v == null) { PhotonNetwork.Log("server: pose from player " + playerId + ": no view " + viewId); return; }
		PhotonNetwork.Serialize(v, new PhotonStream(false, new object[] { pos, rot }));
	}

	// The server makes that player (this client's too) the master client: OnMasterClientSwitched here.
	public static void SwitchMaster(int playerId)
	{
		Room r = OurRoom("SwitchMaster");
		if (r == null) return;
		PhotonPlayer p = null;
		foreach (PhotonPlayer x in r.players) if (x.ID == playerId) p = x;
		if (p == null) { PhotonNetwork.Log("server: SwitchMaster: no player " + playerId + " in room '" + r.name + "'"); return; }
		if (r.masterClientId == playerId) return;
		r.masterClientId = playerId;
		PhotonNetwork.Log("server: master client is now player " + playerId);
		PhotonNetwork.SendAll("OnMasterClientSwitched", p);
	}

	// The server drops this client: OnConnectionFail, then OnDisconnectedFromPhoton.
	public static void DropClient()
	{
		if (PhotonNetwork.offlineMode || PhotonNetwork.state == ConnectionState.Disconnected) { PhotonNetwork.Log("server: DropClient: this client is not connected"); return; }
		PhotonNetwork.Log("server: this client was dropped");
		PhotonNetwork.LoseConnection();
		PhotonNetwork.SendAll("OnConnectionFail", DisconnectCause.DisconnectByServer);
		PhotonNetwork.SendAll("OnDisconnectedFromPhoton");
	}

	// What a view's OnPhotonSerializeView wrote last (null if nothing yet), for tests.
	public static object[] LastSerialized(int viewId)
	{
		PhotonView v = PhotonView.Find(viewId);
		return v == null ? null : v.lastSerialized;
	}
}
