// Stand-in for PUN's PhotonNetwork: the client side (connection, offline mode, rooms, RPC, Instantiate, callbacks), talking to the in-process server of PhotonServer.cs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();

	// client state
	static bool offline;
	internal static ConnectionState state = ConnectionState.Disconnected;   // the online connection
	internal static bool inLobby;          // online, in the default lobby
	internal static bool busy;             // an operation waits for the server's answer
	internal static Room currentRoom;      // online: the server's record of the room
	internal static PhotonPlayer localPlayer = new PhotonPlayer(true, "");

	// server answers, delivered by the handler's Update in a later frame; a new epoch drops the old ones
	struct Pending { public int epoch, frame; public Action action; }
	static readonly List<Pending> queue = new List<Pending>();
	internal static int epoch;
	static PhotonHandler handler;
	static float nextSerialize;

	// objects made by Instantiate / RemoteInstantiate, destroyed when the room is left (or their owner leaves)
	struct Made { public GameObject go; public int owner; }
	static readonly List<Made> made = new List<Made>();
	static readonly Dictionary<int, int> lastViewNumber = new Dictionary<int, int>();

	// ---------------------------------------------------------------- state
	public static PhotonPlayer player { get { return localPlayer; } }
	public static Room room { get { return currentRoom; } }
	public static bool inRoom { get { return currentRoom != null; } }
	public static bool connected { get { return offline || state == ConnectionState.Connected; } }
	public static bool connectedAndReady { get { return offline || (state == ConnectionState.Connected && !busy); } }
	public static bool isMasterClient { get { return offline || (currentRoom != null && currentRoom.masterClientId == localPlayer.ID); } }
	/// <summary>
	/// Always true in this stub, with no setter; in PUN this property can be set false to hold back
	/// incoming messages.
	/// </summary>
	public static bool isMessageQueueRunning { get { return true; } }
	internal static bool online { get { return !offline && state == ConnectionState.Connected; } }
	internal static bool othersInRoom { get { return !offline && currentRoom != null && currentRoom.players.Count > 1; } }

	public static PhotonPlayer[] playerList
	{
		get { return currentRoom != null ? currentRoom.players.ToArray() : new PhotonPlayer[] { localPlayer }; }
	}

	public static int countOfRooms { get { return online ? PhotonServer.rooms.Count : 0; } }

	public static int countOfPlayersInRooms
	{
		get
		{
			if (!online) return 0;
			int n = 0;
			foreach (Room r in PhotonServer.rooms) n += r.players.Count;
			return n;
		}
	}

	public static int countOfPlayers { get { return online ? countOfPlayersInRooms + (currentRoom == null ? 1 : 0) : 0; } }

	public static bool offlineMode
	{
		get { return offline; }
		set
		{
			if (value == offline) return;
			if (value && state == ConnectionState.Connected) { Log("can't switch to offline mode while connected to the server"); return; }
			if (value && state == ConnectionState.Connecting) { epoch++; state = ConnectionState.Disconnected; }
			offline = value;
			if (value)
			{
				localPlayer.ID = 1;
				Log("offline mode");
				SendAll("OnConnectedToPhoton");
			}
			else
			{
				LeaveRoomHere();
				localPlayer.ID = -1;
			}
		}
	}

	// ---------------------------------------------------------------- connection
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (offline) { Log("ConnectUsingSettings: offline mode turned off"); offlineMode = false; }
		if (state != ConnectionState.Disconnected) { Log("ConnectUsingSettings: can only connect while disconnected (" + state + ")"); return false; }
		state = ConnectionState.Connecting;
		// The address comes from PhotonServer.Setting, and only a server on this machine is
		// reached; PUN takes its server from its settings asset.
		string server = PhotonServer.Setting();
		Log("connecting to " + server + " (game version " + gameVersion + ")");
		Enqueue(delegate
		{
			if (PhotonServer.refuseConnections || !PhotonServer.IsThisMachine(server))
			{
				state = ConnectionState.Disconnected;
				Log("could not connect to " + server + (PhotonServer.refuseConnections ? " (connection refused)" : " (not this machine)"));
				SendAll("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				SendAll("OnDisconnectedFromPhoton");
				return;
			}
			state = ConnectionState.Connected;
			busy = true;
			Log("connected to " + server);
			SendAll("OnConnectedToPhoton");
			Enqueue(JoinedLobby);
		});
		return true;
	}

	static void JoinedLobby()
	{
		busy = false;
		inLobby = true;
		SendAll("OnJoinedLobby");
		SendAll("OnReceivedRoomListUpdate");
	}

	// The disconnect is this client's own act: it takes effect, and OnDisconnectedFromPhoton is sent, at once.
	public static void Disconnect()
	{
		if (offline)
		{
			offline = false;
			LeaveRoomHere();
			localPlayer.ID = -1;
			Log("offline mode ended");
			SendAll("OnDisconnectedFromPhoton");
			return;
		}
		if (state == ConnectionState.Disconnected) return;
		LoseConnection();
		Log("disconnected");
		SendAll("OnDisconnectedFromPhoton");
	}

	internal static void LoseConnection()
	{
		epoch++;
		PhotonServer.ClientLeaves();
		LeaveRoomHere();
		localPlayer.ID = -1;
		state = ConnectionState.Disconnected;
		inLobby = false;
		busy = false;
	}

	// ---------------------------------------------------------------- rooms
	public static RoomInfo[] GetRoomList()
	{
		List<RoomInfo> list = new List<RoomInfo>();
		if (online) foreach (Room r in PhotonServer.rooms) if (r.visible) list.Add(r);
		return list.ToArray();
	}

	public static bool CreateRoom(string roomName) { return EnterRoom(JoinType.CreateGame, roomName, null); }

	public static bool JoinRandomRoom() { return EnterRoom(JoinType.JoinRandomGame, null, null); }

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (string.IsNullOrEmpty(roomName)) { Log("JoinOrCreateRoom failed: a room name is required"); return false; }
		return EnterRoom(JoinType.JoinOrCreateOnDemand, roomName, roomOptions);
	}

	static bool EnterRoom(JoinType how, string roomName, RoomOptions options)
	{
		if (offline)
		{
			if (currentRoom != null) { Log(how + " failed: in offline mode, leave the room first"); return false; }
			currentRoom = new Room(roomName ?? "offline room", options);
			currentRoom.Add(localPlayer);
			EnsureHandler();
			Log("offline room '" + currentRoom.name + "'");
			SendAll("OnCreatedRoom");
			SendAll("OnJoinedRoom");
			return true;
		}
		if (!connectedAndReady || !inLobby || currentRoom != null)
		{
			Log(how + " failed: the client is not in the lobby or not ready (wait for OnJoinedLobby)");
			return false;
		}
		busy = true;
		Enqueue(delegate { AnswerJoin(how, roomName, options); });
		return true;
	}

	static void AnswerJoin(JoinType how, string roomName, RoomOptions options)
	{
		busy = false;
		Room r = null;
		bool create = false;
		switch (how)
		{
			case JoinType.CreateGame:
				if (roomName != null && PhotonServer.FindRoom(roomName) != null)
				{
					Log("CreateRoom failed: room '" + roomName + "' exists");
					SendAll("OnPhotonCreateRoomFailed");
					return;
				}
				create = true;
				break;
			case JoinType.JoinOrCreateOnDemand:
				r = PhotonServer.FindRoom(roomName);
				if (r == null) create = true;
				else if (!r.open || r.full)
				{
					Log("JoinOrCreateRoom failed: room '" + roomName + "' is closed or full");
					SendAll("OnPhotonJoinRoomFailed");
					return;
				}
				break;
			case JoinType.JoinRandomGame:
				foreach (Room x in PhotonServer.rooms) if (x.open && x.visible && !x.full) { r = x; break; }
				if (r == null)
				{
					Log("JoinRandomRoom: no open room");
					SendAll("OnPhotonRandomJoinFailed");
					return;
				}
				break;
		}
		if (create)
		{
			r = new Room(roomName ?? Guid.NewGuid().ToString(), options);
			PhotonServer.rooms.Add(r);
		}
		inLobby = false;
		r.Add(localPlayer);
		currentRoom = r;
		EnsureHandler();
		Log((create ? "created and joined" : "joined") + " room '" + r.name + "' as player " + localPlayer.ID + (isMasterClient ? " (master client)" : ""));
		if (create) SendAll("OnCreatedRoom");
		SendAll("OnJoinedRoom");
	}

	public static void LeaveRoom()
	{
		if (currentRoom == null) { Log("LeaveRoom: not in a room"); return; }
		if (offline)
		{
			LeaveRoomHere();
			SendAll("OnLeftRoom");
			return;
		}
		Log("leaving room '" + currentRoom.name + "'");
		PhotonServer.ClientLeaves();
		LeaveRoomHere();
		localPlayer.ID = -1;
		busy = true;
		Enqueue(delegate
		{
			SendAll("OnLeftRoom");
			Enqueue(JoinedLobby);   // back on the master server, the lobby is joined again
		});
	}

	// This client is out of its room: every object made by Instantiate goes, as PUN cleans up.
	static void LeaveRoomHere()
	{
		currentRoom = null;
		DestroyMade(-1);
		lastViewNumber.Clear();
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (offline || currentRoom == null || !isMasterClient || masterClientPlayer == null || !currentRoom.players.Contains(masterClientPlayer))
		{
			Log("SetMasterClient failed: only the master client of an online room can hand the role to a player in it");
			return false;
		}
		if (masterClientPlayer.ID == currentRoom.masterClientId) return true;
		currentRoom.masterClientId = masterClientPlayer.ID;
		Log("master client set to player " + masterClientPlayer.ID + ", to Others");
		// Here the master client changes and OnMasterClientSwitched is sent at once; in PUN the
		// switch takes effect only when the server's event comes back.
		SendAll("OnMasterClientSwitched", masterClientPlayer);
		return true;
	}

	public static void SetPlayerCustomProperties(Hashtable customProperties)
	{
		if (customProperties == null) return;
		foreach (KeyValuePair<object, object> kv in customProperties)
		{
			if (kv.Value == null) localPlayer.customProperties.Remove(kv.Key);
			else localPlayer.customProperties[kv.Key] = kv.Value;
		}
		if (othersInRoom)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<object, object> kv in customProperties) sb.Append(sb.Length > 0 ? ", " : "").Append(kv.Key).Append('=').Append(kv.Value);
			Log("properties of player " + localPlayer.ID + " to Others: " + sb);
		}
		SendAll("OnPhotonPlayerPropertiesChanged", new object[] { localPlayer, customProperties });
	}

	// ---------------------------------------------------------------- objects
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		if (currentRoom == null) { Log("Instantiate of " + prefabName + " failed: the client is not in a room"); return null; }
		return Spawn(localPlayer, prefabName, position, rotation);
	}

	internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
	{
		GameObject prefab;
		if (!PrefabCache.TryGetValue(prefabName, out prefab) || prefab == null)
		{
			Log("Instantiate of " + prefabName + " failed: no such prefab in PhotonNetwork.PrefabCache");
			return null;
		}
		// the blueprint carries the ids while it is cloned, so the clone's Awake sees them
		PhotonView[] blue = prefab.GetComponentsInChildren<PhotonView>(true);
		int[] ids = new int[blue.Length], oldIds = new int[blue.Length], oldOwners = new int[blue.Length];
		for (int i = 0; i < blue.Length; i++)
		{
			ids[i] = NewViewId(owner.ID);
			oldIds[i] = blue[i].viewID;
			oldOwners[i] = blue[i].ownerId;
			blue[i].SetBlueprint(ids[i], owner.ID);
		}
		GameObject go;
		try { go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally { for (int i = 0; i < blue.Length; i++) blue[i].SetBlueprint(oldIds[i], oldOwners[i]); }
		PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < views.Length && i < ids.Length; i++)
		{
			views[i].ownerId = owner.ID;
			views[i].viewID = ids[i];
		}
		made.Add(new Made { go = go, owner = owner.ID });
		EnsureHandler();
		if (owner.isLocal && othersInRoom)
			Log("Instantiate " + prefabName + " (view " + (ids.Length > 0 ? ids[0] : 0) + ") to Others at " + position + " " + rotation);
		// The PhotonMessageInfo passed here is empty, unlike PUN, where it carries the sender and
		// timestamp of the instantiation.
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	static int NewViewId(int ownerId)
	{
		int n;
		lastViewNumber.TryGetValue(ownerId, out n);
		int id;
		do { n++; id = ownerId * 1000 + n; } while (PhotonView.Find(id) != null);
		lastViewNumber[ownerId] = n;
		return id;
	}

	// owner -1: all of them
	internal static void DestroyMade(int owner)
	{
		for (int i = made.Count - 1; i >= 0; i--)
		{
			if (owner != -1 && made[i].owner != owner) continue;
			GameObject go = made[i].go;
			made.RemoveAt(i);
			if (go == null) continue;
			foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.viewID = 0;
			UnityEngine.Object.Destroy(go);
		}
	}

	// ---------------------------------------------------------------- RPC
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] args)
	{
		if (args == null) args = new object[0];
		if (!connected) { Log("RPC " + methodName + " not sent: not connected (connect, or use offline mode)"); return; }
		if (currentRoom == null) { Log("RPC " + methodName + " dropped: not in a room"); return; }
		if (othersInRoom)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object a in args) sb.Append(sb.Length > 0 ? ", " : "").Append(a == null ? "null" : a.ToString());
			Log("RPC " + methodName + " (view " + view.viewID + ") to Others" + (sb.Length > 0 ? ": " + sb : ""));
		}
		// Only PhotonTargets.All runs the method here, and nothing reaches other clients beyond
		// the log line; PUN also runs the method locally for other targets, such as AllBuffered.
		if (target == PhotonTargets.All) ExecuteRpc(view, methodName, args);
	}

	internal static void ExecuteRpc(PhotonView view, string methodName, object[] args)
	{
		int found = 0;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (mb == null) continue;
			HashSet<MethodInfo> done = new HashSet<MethodInfo>();
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !IsRpc(m) || !done.Add(m.GetBaseDefinition())) continue;
					object[] call = Arguments(m.GetParameters(), args);
					if (call == null) continue;
					found++;
					Invoke(m, mb, call);
				}
			}
		}
		if (found == 0)
		{
			StringBuilder sb = new StringBuilder();
			foreach (object a in args) sb.Append(sb.Length > 0 ? ", " : "").Append(a == null ? "null" : a.GetType().Name);
			Log("PhotonView " + view.viewID + " has no [RPC] method " + methodName + "(" + sb + ")");
		}
	}

	static bool IsRpc(MethodInfo m) { return m.IsDefined(typeof(UnityEngine.RPC), true); }

	// The call's arguments when they fit the parameters, else null.
	static object[] Arguments(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length) return null;
		object[] call = new object[ps.Length];
		for (int i = 0; i < args.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			object a = args[i];
			if (a == null) { if (pt.IsValueType) return null; }
			else if (!pt.IsInstanceOfType(a))
			{
				// an int where a float is wanted (a number typed to the host) widens
				if ((pt == typeof(float) || pt == typeof(double)) && (a is int || a is short || a is byte || a is long || a is float)) a = Convert.ChangeType(a, pt);
				else return null;
			}
			call[i] = a;
		}
		return call;
	}

	static void Invoke(MethodInfo m, object target, object[] args)
	{
		try { m.Invoke(target, args); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
	}

	// ---------------------------------------------------------------- callbacks and the message loop
	// As PUN: SendMessage to the GameObject of every active MonoBehaviour.
	internal static void SendAll(string method, object arg = null)
	{
		List<GameObject> gos = new List<GameObject>();
		HashSet<GameObject> seen = new HashSet<GameObject>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
		{
			UnityEngine.MonoBehaviour mb = o as UnityEngine.MonoBehaviour;
			if (mb != null && seen.Add(mb.gameObject)) gos.Add(mb.gameObject);
		}
		foreach (GameObject go in gos) if (go != null) go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	internal static void Enqueue(Action a)
	{
		EnsureHandler();
		queue.Add(new Pending { epoch = epoch, frame = EngineHost.frameCount, action = a });
	}

	static void EnsureHandler()
	{
		if (handler != null) return;
		GameObject go = new GameObject("PhotonMono");
		UnityEngine.Object.DontDestroyOnLoad(go);
		handler = go.AddComponent<PhotonHandler>();
	}

	// The handler's Update: answers queued in earlier frames, then the views' serialization.
	internal static void Dispatch()
	{
		int frame = EngineHost.frameCount;
		for (int i = 0; i < queue.Count; )
		{
			Pending p = queue[i];
			if (p.frame == frame) { i++; continue; }
			queue.RemoveAt(i);
			if (p.epoch == epoch) p.action();
		}
		if (Time.time >= nextSerialize || nextSerialize > Time.time + 0.1f)
		{
			nextSerialize = Time.time + 0.1f;
			SerializeViews();
		}
	}

	// Owned views are written about ten times a second while others share the room; the last values are kept.
	static void SerializeViews()
	{
		if (!othersInRoom) return;
		foreach (PhotonView v in new List<PhotonView>(PhotonView.views.Values))
		{
			if (v == null || !v.gameObject.activeInHierarchy || !v.isMine) continue;
			PhotonStream stream = new PhotonStream(true, null);
			Serialize(v, stream);
			object[] written = stream.ToArray();
			// The written values are only kept on the view for PhotonServer.LastSerialized; PUN
			// sends them to the other clients.
			if (written.Length > 0) v.lastSerialized = written;
		}
	}

	// Every OnPhotonSerializeView on the view's object writes to or reads from the stream.
	internal static void Serialize(PhotonView v, PhotonStream stream)
	{
		PhotonMessageInfo info = new PhotonMessageInfo();
		foreach (UnityEngine.MonoBehaviour mb in v.GetComponents<UnityEngine.MonoBehaviour>())
		{
			if (mb == null) continue;
			MethodInfo m = mb.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
			if (m == null) continue;
			try { m.Invoke(mb, new object[] { stream, info }); }
			catch (TargetInvocationException e) { LogException(e.InnerException, "OnPhotonSerializeView of view " + v.viewID); }
		}
	}

	internal static void ResetClient()
	{
		epoch++;
		queue.Clear();
		DestroyMade(-1);
		lastViewNumber.Clear();
		List<int> dead = new List<int>();
		foreach (KeyValuePair<int, PhotonView> kv in PhotonView.views) if (kv.Value == null) dead.Add(kv.Key);
		foreach (int id in dead) PhotonView.views.Remove(id);
		offline = false;
		state = ConnectionState.Disconnected;
		inLobby = busy = false;
		currentRoom = null;
		localPlayer = new PhotonPlayer(true, "");
		nextSerialize = 0f;
	}

	internal static void Log(string line) { Console.WriteLine("[photon] " + line); }

	// as the engine reports a script's exception, for code run from the message loop
	internal static void LogException(Exception e, string where) { Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")"); }
}

// Runs PhotonNetwork's message loop once a frame, on a hidden DontDestroyOnLoad object.
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update() { PhotonNetwork.Dispatch(); }
}
