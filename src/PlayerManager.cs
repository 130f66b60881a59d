/*
 * Holds the local player's combat state (health, torpedo counts, radar flags, gold) and the HUD
 * that shows it, and keeps them in step over Photon. A hit enters through registerHit, which
 * broadcasts rpc_takeHit. Only the victim's client applies the damage through setHealth, which
 * clamps health and publishes it as a player custom property. When health reaches zero, that
 * client records the killer, credits a player shooter through rpc_allocateKills and broadcasts the
 * wreck with rpc_createDestroyedPlayer. Inventory is copied to and from per-sub slots on
 * aa.instance, chosen by ppcurrentSub. initLocalPlayerProperies has to run on each level load
 * before the HUD and properties are valid.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Deriving from Photon.MonoBehaviour supplies the photonView that every RPC in this class is sent
/// through.
/// </summary>
public class PlayerManager : Photon.MonoBehaviour
{
	public GameObject vehicle;
	public GameObject deadMarker;
	public GameObject cameraMain;
	
	public GameObject hudHealthBar;
	public GameObject hudSalvage;
	
	public GameObject hudtextPlayerNames;
	public GameObject hudtextPlayerSubs;
	
	public GUIText guihealth1;
	public GUIText guihealth2;
	public GUIText guihealth3;
	public GUIText guimsg;
	public bool inVehicle;
	bool alreadydead=false;
	
	
	public int torpedo1;
	public int torpedo2;
	public string nickname = string.Empty;
	public string killedby = string.Empty;
	public int modelNumber=1;
	/// <summary>
	/// Kept within 0..1000 by setHealth; showHudHealth sizes the health bar from it.
	/// </summary>
	public int health=1000;
	public int extra1;
	public int extra2;
	public int kills;
	public int deaths;
	public int didhit;
	public int gothit;
	public int gold;
	/// <summary>
	/// radar and radarJamming act as 0/1 flags: salvage sets them to 1, and killPlayer passes them
	/// on as the wreck's extras.
	/// </summary>
	public int radar;
	public int radarJamming;
	
	int pgothit;
	int pdidhit;
	int pkills;
	int pdeaths;
	int phealth;
	string pkilledby = string.Empty;
	
	public GameObject hudNewPlayerToast;
	public TextMesh hudguitextNewPlayerName;
	
	public GameObject hudOldPlayerToast;
	public TextMesh hudguitextOldPlayerName;
	
	public TextMesh hudguitextTorpedo1;
	public TextMesh hudguitextTorpedo2;
	public TextMesh hudguitextKills;
	public TextMesh hudguitextRoom;
	public TextMesh hudtextRoomName;
	public TextMesh hudtextPlayerName;

	public GameObject hudSalvageTorpedo1;
	public GameObject hudSalvageTorpedo2;
	public GameObject hudSalvageExtra1;
	public GameObject hudSalvageExtra2;
	public GameObject hudSalvageExtra3;
	public GameObject hudSalvageExtra4;
	public GameObject hudSalvageGold;
	public GameObject hudSalvageComplete;
	public GameObject hudSalvageQty;
	
	public GameObject hudKilledByCruiser;
	public GameObject hudKilledByAntiSub;
	public GameObject hudKilledBySub;
	public TextMesh hudKilledByName;
	
	public GameObject player;
	public Color torpedoHudColor;

	private static PlayerManager s_Instance = null;
	/// <summary>
	/// Looks for an existing PlayerManager in the scene first and only then creates one; a created
	/// instance starts with every inspector reference unset.
	/// </summary>
	public static PlayerManager instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(PlayerManager)) as PlayerManager;
			}
			
			// Auto generate a PlayerManager object if none exist
			if (s_Instance == null)
			{
				GameObject obj = new GameObject("PlayerManager");
				s_Instance = obj.AddComponent(typeof(PlayerManager)) as PlayerManager;
				Debug.Log ("Could not locate a PlayerManager object.  PlayerManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}


	/// <summary>
	/// Hides the salvage panel and each item icon and blanks the quantity text, so nothing shows
	/// until showHudSalvaging or showHudSalvageItem turns it on.
	/// </summary>
	public void StartUp()
	{
		// make sure that the salvage items are disabled at the start
		hudSalvage.active=false;
		hudSalvageQty.GetComponent<TextMesh>().text=string.Empty;
		hudSalvageTorpedo1.active=false;
		hudSalvageTorpedo2.active=false;
		hudSalvageExtra1.active=false;
		hudSalvageExtra2.active=false;
		hudSalvageExtra3.active=false;
		hudSalvageExtra4.active=false;
		hudSalvageGold.active=false;
	}
	
	public void showNewPlayer (PhotonPlayer newPlayer)

	{
		// The cast needs a string under "nickname", which initLocalPlayerProperies publishes for
		// each player.
		hudguitextNewPlayerName.text = (string)newPlayer.customProperties["nickname"];
		// The 0.001 s tween snaps the toast to y 8 before the 0.7 s slide down to 1.5. On
		// completion hideNewPlayerToast waits 3 s and then slides it back to 8 over 1 s.
		LeanTween.moveY(hudNewPlayerToast, 8f,0.001f);
		LeanTween.moveY(hudNewPlayerToast, 1.5f,0.7f).setOnComplete(hideNewPlayerToast).setEase(LeanTweenType.easeOutQuad);
		SoundManager.instance.playSound("playerArrive", 
                                       Vector3.zero,1.0f, 1.0f, false, null);
	}
	
	void hideNewPlayerToast()
	{
		LeanTween.moveY(hudNewPlayerToast, 8f,1f).setOnComplete(deactivatePlayerToast).setDelay(3f).setEase(LeanTweenType.easeInQuad);
	}

	void hideOldPlayerToast()
	{
		LeanTween.moveY(hudOldPlayerToast, 8f,1f).setOnComplete(deactivatePlayerToast).setDelay(3f).setEase(LeanTweenType.easeInQuad);
	}

	void deactivatePlayerToast()
	{
	}
	
	public void showOldPlayer (PhotonPlayer oldPlayer)
	{
		hudguitextOldPlayerName.text = (string)oldPlayer.customProperties["nickname"];
		LeanTween.moveY(hudOldPlayerToast, 8f,0.001f);
		LeanTween.moveY(hudOldPlayerToast, 1.5f,0.7f).setOnComplete(hideOldPlayerToast).setEase(LeanTweenType.easeOutQuad);
		SoundManager.instance.playSound("playerLeave", 
                                       Vector3.zero,1.0f, 1.0f, false, null);
	}




	/// <summary>
	/// Sent to all clients, the sender included; each receiver decides from victimID whether the
	/// hit is its own.
	/// </summary>
	public void registerHit (string weaponType,string weaponModel,int weaponPower,int ownerID, string ownerType, int victimID, string victimType)
	{
		photonView.RPC("rpc_takeHit", PhotonTargets.All, weaponType,weaponModel,weaponPower,ownerID, ownerType, victimID, victimType);
	}

	[RPC]
	void rpc_takeHit (string weaponType,string weaponModel,int weaponPower,int ownerID, string ownerType, int victimID, string victimType)
	{
		// this only applies to the victim
		// the effect damebubble placement has already been taken care of by the triggering missile
		if (PhotonNetwork.player.ID==victimID && health>0)
		{
			// For example, health 1000 and power 250 gives 750; power 1200 gives -200, which
			// setHealth clamps to 0.
			setHealth (health-weaponPower);
			photonView.RPC("rpc_showStats",PhotonTargets.All);

			// check to see if I am ok
			if (health<=0)
			{
				// For ship owners the owner type stays as the killer, and showKilledBy maps it to
				// an icon; for a player it is replaced by the shooter's nickname when that player
				// is found.
				killedby=ownerType;
				
				// tally up kills
				if (ownerType=="player")
				{
					// if it was another player give him a kill credit
					PhotonPlayer theOtherPlayer=PhotonPlayer.Find(ownerID);
					if (theOtherPlayer!=null)
					{
						killedby=(string)theOtherPlayer.customProperties["nickname"];
					}
					// Every other client receives this, but rpc_allocateKills lets only the client
					// whose ID matches ownerID count the kill.
					photonView.RPC("rpc_allocateKills",PhotonTargets.Others,ownerID);
				}
				
				GameManager.instance.youAreDead();
				killPlayer();
			}
		}
	}

	[RPC]
	void rpc_allocateKills(int ownerID)
	{
		// only for the person that owns the weapon above
		if (PhotonNetwork.player.ID == ownerID)
		{
			// The kill total lives in aa.instance.pptotsubssunk rather than the kills field, and
			// showKills displays that counter.
			aa.instance.pptotsubssunk++;
			showKills();
		}
	}
	
	public void refreshStats ()
	{
		photonView.RPC("rpc_showStats",PhotonTargets.All);
	}
	
	[RPC]
	void rpc_showStats()
	{
		showStats();
	}
	
	[RPC]
	void rpc_announceDeath(int victimID, int ownerID, string ownerType)
	{
		guimsg.text = "MSG:player ID "  + victimID.ToString() + " killed by player ID " + ownerID.ToString();
	}
	
	void showStats()
	{

	}



	// >>>>>>>>>>called on every level load by the new guy------------
	// this will send the props to everyone
	public void initLocalPlayerProperies()

	{
		// Resets the per-life stats each time a level loads; the model and name come from
		// aa.instance.
		modelNumber=aa.instance.ppcurrentSub;
		health=1000;
		kills=0;
		deaths=0;
		didhit=0;
		gothit=0;
		nickname=aa.instance.ppplayerName;
		killedby=string.Empty;
		
		{
			ExitGames.Client.Photon.Hashtable customProps = new ExitGames.Client.Photon.Hashtable();
			customProps.Add("model",modelNumber);
			customProps.Add("health",health);
			customProps.Add("kills",kills);
			customProps.Add("deaths",deaths);
			customProps.Add("didhit",didhit);
			customProps.Add("gothit",gothit);
			customProps.Add("killedby",killedby);
			customProps.Add("nickname",nickname);
			customProps.Add("active",1); // if left at 0 they will be inactive at start - this allows a external spectator agent mode (server)
			// Publishes the values to the room; other clients later read "nickname" and "model" in
			// the toasts and in showHudPlayers.
			PhotonNetwork.SetPlayerCustomProperties(customProps);
		}
		
		// Loads the saved torpedo and radar values for the current sub before the HUD methods
		// below display them.
		getSavedSubInfo();
		refreshStats();
		showHudTorpedos();
		showKills();
		showHudHealth();
		
		// A new player is announced to the others only in multiplayer.
		if (aa.instance.gameMode=="MultiPlayer")
		{
			// send message to all other clients except this client
			photonView.RPC("rpc_newPlayer", PhotonTargets.Others, PhotonNetwork.player.ID);
		}
	}

	[RPC]
	void rpc_newPlayer(int pID)
	{
		// Find returns null when no player with that ID is in the room, and then no toast is
		// shown.
		PhotonPlayer pp=PhotonPlayer.Find(pID);
		if (pp!=null)
		{
			showNewPlayer(pp);
		}
	}
	
	/// <summary>
	/// Moves the dead marker to the sunk sub and points the camera at it, deactivates the local sub
	/// and rolls salvage for the wreck, then broadcasts rpc_createDestroyedPlayer to every client
	/// with the marker's pose.
	/// </summary>
	void killPlayer()
	{

		// this is a local only object - ideally we want to drop a marker so i can get the position and rotation if needed
		deadMarker.transform.position=player.transform.position;
		deadMarker.transform.rotation=player.transform.rotation;
		cameraMain.GetComponent<SmoothFollowCS>().target=deadMarker.transform;
		
		int pvID=player.GetComponent<PhotonView>().viewID;		
		int playerID=PhotonNetwork.player.ID;

		player.GetComponent<NetworkRBplayer>().deactivate();

		// create some salvage
		int r_torpedo1=0;
		int r_torpedo2=0;
		int r_extra1=0;
		int r_extra2=0;
		
		if (aa.instance.gameMode=="MultiPlayer")
		{
			// Random.Range with ints excludes its maximum, so for model 1 torpedo1 falls in 4..7
			// and torpedo2 in 2..5. Any model outside 1..6, and any game outside multiplayer,
			// leaves no torpedo salvage.
			switch (modelNumber)
			{
			case 1:
				r_torpedo1=Random.Range(4,8);
				r_torpedo2=Random.Range(2,6);
				break;
			case 2:
				r_torpedo1=Random.Range(6,10);
				r_torpedo2=Random.Range(4,8);
				break;
			case 3:
				r_torpedo1=Random.Range(6,10);
				r_torpedo2=Random.Range(2,4);
				break;
			case 4:
				r_torpedo1=Random.Range(10,20);
				r_torpedo2=Random.Range(8,14);
				break;
			case 5:
				r_torpedo1=Random.Range(20,30);
				r_torpedo2=Random.Range(20,30);
				break;
			case 6:
				r_torpedo1=Random.Range(15,40);
				r_torpedo2=Random.Range(20,30);
				break;
			}
			
			// A sub that carried radar or jamming leaves one of each in its wreck.
			if (radar==1) r_extra1=1;
			if (radarJamming==1) r_extra2=1;
		}
		// send important destroy message to all others on network
		photonView.RPC("rpc_createDestroyedPlayer",PhotonTargets.All, pvID,playerID, deadMarker.transform.position, deadMarker.transform.rotation, modelNumber, r_torpedo1, r_torpedo2, r_extra1, r_extra2);
		
	}
	
	/// <summary>
	/// Runs on every client. The owner's sub was already deactivated in killPlayer, so only remote
	/// copies are deactivated here, and then each client builds the wreck with its salvage counts
	/// through ShipMan.
	/// </summary>
	[RPC]
	void rpc_createDestroyedPlayer(int pvID, int playerID, Vector3 pos, Quaternion rot, int modelNum, int sTorpedo1, int sTorpedo2, int sExtra1, int sExtra2)
	{
		// everyone will get this message with the playerID of the killed player
		string ident="playerID"+playerID.ToString()+aa.instance.randString(4);

		// if this is my player then dont try to destory
		PhotonView targetPhotonView=PhotonView.Find(pvID);
		
		if (targetPhotonView!=null)
		{
			Transform theObject = targetPhotonView.gameObject.GetComponent<Transform>();
			
			if (theObject) 
			{
				if (!targetPhotonView.isMine)
				{
					theObject.GetComponent<NetworkRBplayer>().deactivate();
				}
			}
		}
		
		ShipMan.instance.makeDestroyed("player",modelNum, playerID, pos,rot,sTorpedo1,sTorpedo2,sExtra1, sExtra2);
	}
	

	void disconnectMe ()
	{
		PhotonNetwork.Disconnect();
	}

	/// <summary>
	/// Clamps at zero so firing with none left cannot go negative, then saves the count at once.
	/// </summary>
	public void useTorpedo1()
	{
		torpedo1--;
		if (torpedo1<0) torpedo1=0;
		showHudTorpedos();
		setSavedSubInfo();
	}
	
	public void useTorpedo2()
	{
		torpedo2--;
		if (torpedo2<0) torpedo2=0;
		showHudTorpedos();
		setSavedSubInfo();
	}
	
	public void hudShowRoom()
	{
		// Multiplayer shows the Photon room name in both HUD labels; solo play shows a fixed
		// label.
		if (aa.instance.gameMode=="MultiPlayer")
		{
		hudguitextRoom.text=PhotonNetwork.room.name;
			hudtextRoomName.text=PhotonNetwork.room.name;
		} else {
			hudguitextRoom.text="Solo Explore";
			hudtextRoomName.text="Solo Explore";
		}

		hudtextPlayerName.text=aa.instance.ppplayerName;
	}
	
	public void showKills()
	{
		hudguitextKills.text=aa.instance.pptotsubssunk.ToString();
	}
	
	public void showHudTorpedos()
	{	
		hudguitextTorpedo1.text=torpedo1.ToString();
		hudguitextTorpedo2.text=torpedo2.ToString();
	
		// A count of 5 or fewer shows in red; 6 or more uses torpedoHudColor.
		if (torpedo1>5)
			hudguitextTorpedo1.color=torpedoHudColor;
		else
			hudguitextTorpedo1.color=Color.red;

		
		if (torpedo2>5)
			hudguitextTorpedo2.color=torpedoHudColor;
		else
			hudguitextTorpedo2.color=Color.red;
	}

	/// <summary>
	/// Clamps to 0..1000, publishes only the "health" key and redraws the bar.
	/// </summary>
	public void setHealth(int thehealth)
	{
		health=thehealth;
		
		if (health<0)
		{
			health=0;
		} else if (health>1000)
		{
			health=1000;
		}
		
		ExitGames.Client.Photon.Hashtable customProps = new ExitGames.Client.Photon.Hashtable();
		customProps.Add("health",health);
		PhotonNetwork.SetPlayerCustomProperties(customProps);
		showHudHealth();
	}
	
	public void showHudHealth()
	{
		// The x scale is (health+1)/100: 1000 gives 10.01 and 0 gives 0.01, so the bar never
		// shrinks to zero width.
		hudHealthBar.transform.localScale=new Vector3((float)(health+1)/100,0.4f,1);
	}
	
	/// <summary>
	/// Picks the slot by modelNumber rather than ppcurrentSub and stores the extra1/extra2 fields,
	/// then persists through savePlayerPrefs.
	/// </summary>
	void reduceInventory()
	{
		switch (modelNumber) 
		{
		case 1: // player 1
			aa.instance.ppsub1_torp1=torpedo1;
			aa.instance.ppsub1_torp2=torpedo2;
			aa.instance.ppsub1_extr1=extra1;
			aa.instance.ppsub1_extr2=extra2;
			
			break;
		case 2: 
			aa.instance.ppsub2_torp1=torpedo1;
			aa.instance.ppsub2_torp2=torpedo2;
			aa.instance.ppsub2_extr1=extra1;
			aa.instance.ppsub2_extr2=extra2;
			
			break;
		case 3: 
			aa.instance.ppsub3_torp1=torpedo1;
			aa.instance.ppsub3_torp2=torpedo2;
			aa.instance.ppsub3_extr1=extra1;
			aa.instance.ppsub3_extr2=extra2;
			
			break;
		case 4: 
			aa.instance.ppsub4_torp1=torpedo1;
			aa.instance.ppsub4_torp2=torpedo2;
			aa.instance.ppsub4_extr1=extra1;
			aa.instance.ppsub4_extr2=extra2;
			
			break;
		case 5: 
			aa.instance.ppsub5_torp1=torpedo1;
			aa.instance.ppsub5_torp2=torpedo2;
			aa.instance.ppsub5_extr1=extra1;
			aa.instance.ppsub5_extr2=extra2;
			
			break;
		case 6: 
			aa.instance.ppsub6_torp1=torpedo1;
			aa.instance.ppsub6_torp2=torpedo2;
			aa.instance.ppsub6_extr1=extra1;
			aa.instance.ppsub6_extr2=extra2;
			
			break;
		}
		
		aa.instance.savePlayerPrefs();
	}
	
	
	public void showHudSalvaging()
	{
		hudSalvage.active=true;
	}
	
	/// <summary>
	/// Saves only when the panel was showing, so repeated calls do not save again.
	/// </summary>
	public void hideHudSalvaging()
	{
		if (hudSalvage.active)
		{
			hudSalvage.active=false;
			// on the occasion that this player starts a new instance (not resumes)
			setSavedSubInfo();
		}
	}
	
	/// <summary>
	/// Hides every icon, shows the one for theItem and applies its effect. extra3 heals through
	/// setHealth, so health 900 with num 300 gives 1000. extra1 and extra2 set their flags whatever
	/// num is. An unknown item shows no icon, but its quantity still appears.
	/// </summary>
	public void showHudSalvageItem(string theItem, int num)
	{
		// reset to all off
		hudSalvageTorpedo1.active=false;
		hudSalvageTorpedo2.active=false;
		hudSalvageExtra1.active=false;
		hudSalvageExtra2.active=false;
		hudSalvageExtra3.active=false;
		hudSalvageExtra4.active=false;
		hudSalvageGold.active=false;
		hudSalvageComplete.active=false;
		hudSalvageQty.active=false;
		hudSalvageQty.GetComponent<TextMesh>().color=Color.cyan;
		
		switch (theItem)
		{
		case "torpedo1":		
			hudSalvageTorpedo1.active=true;		
			torpedo1=torpedo1+num;
			break;
		case "torpedo2":		
			hudSalvageTorpedo2.active=true;				
			torpedo2=torpedo2+num;
			break;
		case "extra1":		
			hudSalvageExtra1.active=true;
			radar=1;					
			break;
		case "extra2":		
			hudSalvageExtra2.active=true;
			radarJamming=1;					
			break;
		case "extra3":		
			hudSalvageExtra3.active=true;
			setHealth (health+num);			
			break;
		case "extra4":		
			hudSalvageExtra4.active=true;
			GameManager.instance.speedBoost(num);					
			break;
		case "gold":		
			hudSalvageGold.active=true;
			// The quantity shows black for gold and cyan for every other item.
			hudSalvageQty.GetComponent<TextMesh>().color=Color.black;
			gold=gold+num;
			break;
		case "complete":	
			hudSalvageComplete.active=true;
			break;
		}
		
		// A "complete" entry shows no quantity.
		if (theItem!= "complete")
		{
			hudSalvageQty.active=true;
			hudSalvageQty.GetComponent<TextMesh>().text=num.ToString();
		}

		showHudTorpedos();
	}
	
	public void clearHudSalvage()
	{
		hudSalvageTorpedo1.active=false;
		hudSalvageTorpedo2.active=false;
		hudSalvageExtra1.active=false;
		hudSalvageExtra2.active=false;
		hudSalvageExtra3.active=false;
		hudSalvageExtra4.active=false;
		hudSalvageGold.active=false;
		hudSalvageComplete.active=false;
		hudSalvageQty.active=false;
		hudSalvageQty.GetComponent<TextMesh>().text=string.Empty;
	}
	
	/// <summary>
	/// Loads gold whatever the sub is, but a ppcurrentSub outside 1..6 leaves the torpedo and radar
	/// values as they were.
	/// </summary>
	public void getSavedSubInfo()
	{
		print (">>>>>>>>>>>>> getSavedSubInfo sub="+aa.instance.ppcurrentSub+" aa.instance.torpedo1="+aa.instance.ppsub1_torp1);
		gold=aa.instance.ppgold;
		switch (aa.instance.ppcurrentSub) 
		{
		case 1: // player 1
			torpedo1=aa.instance.ppsub1_torp1;
			print ("xxx playermanager set torped1="+torpedo1);
			torpedo2=aa.instance.ppsub1_torp2;
			radar=aa.instance.ppsub1_extr1;
			radarJamming=aa.instance.ppsub1_extr2;
			break;
		case 2: 
			torpedo1=aa.instance.ppsub2_torp1;
			torpedo2=aa.instance.ppsub2_torp2;
			radar=aa.instance.ppsub2_extr1;
			radarJamming=aa.instance.ppsub2_extr2;
			break;
		case 3: 
			torpedo1=aa.instance.ppsub3_torp1;
			torpedo2=aa.instance.ppsub3_torp2;
			radar=aa.instance.ppsub3_extr1;
			radarJamming=aa.instance.ppsub3_extr2;
			break;
		case 4: 
			torpedo1=aa.instance.ppsub4_torp1;
			torpedo2=aa.instance.ppsub4_torp2;
			radar=aa.instance.ppsub4_extr1;
			radarJamming=aa.instance.ppsub4_extr2;
			break;
		case 5: 
			torpedo1=aa.instance.ppsub5_torp1;
			torpedo2=aa.instance.ppsub5_torp2;
			radar=aa.instance.ppsub5_extr1;
			radarJamming=aa.instance.ppsub5_extr2;
			break;
		case 6: 
			torpedo1=aa.instance.ppsub6_torp1;
			torpedo2=aa.instance.ppsub6_torp2;
			radar=aa.instance.ppsub6_extr1;
			radarJamming=aa.instance.ppsub6_extr2;
			break;
		}
		showHudTorpedos();
	}
	
	/// <summary>
	/// Mirrors getSavedSubInfo in reverse, and savePlayerPrefs then persists the values.
	/// </summary>
	public void setSavedSubInfo()
	{
		aa.instance.ppgold=gold;
		switch (aa.instance.ppcurrentSub) 
		{
		case 1: // player 1
			aa.instance.ppsub1_torp1=torpedo1;
			print ("xxx playermanager set aa.instance.torpedo1="+torpedo1);
			aa.instance.ppsub1_torp2=torpedo2;
			aa.instance.ppsub1_extr1=radar;
			aa.instance.ppsub1_extr2=radarJamming;
			break;
		case 2: 
			aa.instance.ppsub2_torp1=torpedo1;
			aa.instance.ppsub2_torp2=torpedo2;
			aa.instance.ppsub2_extr1=radar;
			aa.instance.ppsub2_extr2=radarJamming;
			break;
		case 3: 
			aa.instance.ppsub3_torp1=torpedo1;
			aa.instance.ppsub3_torp2=torpedo2;
			aa.instance.ppsub3_extr1=radar;
			aa.instance.ppsub3_extr2=radarJamming;
			break;
		case 4: 
			aa.instance.ppsub4_torp1=torpedo1;
			aa.instance.ppsub4_torp2=torpedo2;
			aa.instance.ppsub4_extr1=radar;
			aa.instance.ppsub4_extr2=radarJamming;
			break;
		case 5: 
			aa.instance.ppsub5_torp1=torpedo1;
			aa.instance.ppsub5_torp2=torpedo2;
			aa.instance.ppsub5_extr1=radar;
			aa.instance.ppsub5_extr2=radarJamming;
			break;
		case 6: 
			aa.instance.ppsub6_torp1=torpedo1;
			aa.instance.ppsub6_torp2=torpedo2;
			aa.instance.ppsub6_extr1=radar;
			aa.instance.ppsub6_extr2=radarJamming;
			break;
		}
		aa.instance.savePlayerPrefs();
	}
	
	/// <summary>
	/// killedby is set in rpc_takeHit. Any value other than the two ship types, such as a player
	/// nickname, falls through to the sub icon and is printed as the killer.
	/// </summary>
	public void showKilledBy()
	{
		hudKilledByCruiser.active=false;
		hudKilledByAntiSub.active=false;
		hudKilledBySub.active=false;
		hudKilledByName.gameObject.active=true;
		hudKilledByName.text="Sunk by an enemy vessel";
		
		if (killedby=="shipCruiser")
		{
			hudKilledByCruiser.active=true;
			hudKilledByName.text="Sunk by a Cruiser";

		} else if (killedby=="shipDestroyer")
		{
			hudKilledByAntiSub.active=true;
			hudKilledByName.text="Sunk by a Destroyer";
		} else
		{
			hudKilledBySub.active=true;
			// this prints a submarine player name!!!
			hudKilledByName.text="Sunk by " + killedby;
		}
	}
	
	public void getPlayerFromID(int pid)
	{
		PhotonPlayer pp=null;
		
		if (pid!=0)
		{
			pp=PhotonPlayer.Find(pid);
		}
	}
	
	/// <summary>
	/// Blanks each child label first, then gives the nth player in the list the nth child of both
	/// containers. Players beyond the number of children are not shown. The model cast needs an int
	/// under "model".
	/// </summary>
	public void showHudPlayers()
	{
		// reset the players clean
		foreach (Transform ch in hudtextPlayerNames.transform)
		{
			ch.GetComponent<TextMesh>().text=string.Empty;
		}
		
		foreach (Transform ch in hudtextPlayerSubs.transform)
		{
			ch.GetComponent<TextMesh>().text=string.Empty;
		}
		
		int cnt=0;
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
		{
			cnt++;
			int cnt2=0;
			cnt2=0;
			foreach (Transform ch in hudtextPlayerNames.transform)
			{
				cnt2++;
				if (cnt2==cnt)
				{
					ch.GetComponent<TextMesh>().text=(string)p.customProperties["nickname"];
					break;
				}
			}
			
			cnt2=0;
			foreach (Transform ch in hudtextPlayerSubs.transform)
			{
				cnt2++;
				if (cnt2==cnt)
				{
					ch.GetComponent<TextMesh>().text=getModelName((int)p.customProperties["model"]);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Any number outside 1..6 returns an empty string.
	/// </summary>
	public string getModelName(int modelnum)
	{
		string mname=string.Empty;
		
		switch (modelnum)
		{
		case 1:
			mname="Shang";
			break;
		case 2:
			mname="Astute";
			break;
		case 3:
			mname="U212";
			break;
		case 4:
			mname="Typhoon";
			break;
		case 5:
			mname="SeaWolf";
			break;
		case 6:
			mname="Borei";
			break;
		}
		return mname;
	}
}
