/*
 * Runs one session of the submarine game: it boots, connects or goes offline through Photon,
 * spawns and tunes the player's sub, then turns keyboard, mouse and touch input into forces on its
 * Rigidbody. A string gameState decides what Update and FixedUpdate do, and setgameState switches
 * HUD screens, time scale and sounds when it changes. The start runs in a fixed order: Start waits
 * on aa.instance.bootsequence, boot calls initPhoton, Photon's OnJoinedRoom leads to initGame, and
 * startGame sets "playing". Disconnect handling, replay, returning to the main menu and quitting
 * all leave the room and then branch in OnDisconnectedFromPhoton on the loadingMainMenu, replaying
 * and exiting flags. Other scripts reach this object through the static instance property.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameManager : Photon.MonoBehaviour
{ // SINGLETON   

    public bool multi;

	private bool restartingMission = false;

	/// <summary>
	/// Cached singleton returned by instance; it is filled on the first access, either from the
	/// scene or by creating a new object.
	/// </summary>
	private static GameManager s_Instance = null;

	public bool showDbug = false;
	public  bool showWaterParticles = false;
	public bool showWaterRays = false;
	public bool showOutsideFog = false;
	/// <summary>
	/// loadingMainMenu, replaying and exiting are set before a disconnect is requested, so that
	/// OnDisconnectedFromPhoton can tell a wanted disconnect from a dropped connection.
	/// </summary>
	private bool loadingMainMenu = false;
	private bool reconnected = false;
	private bool replaying = false;
	private bool exiting = false;
	/// <summary>
	/// isPaused and isFocus keep the last state reported by the application callbacks, so each
	/// pause or focus loss is handled once and not again on repeated calls.
	/// </summary>
	private bool isPaused = false;
	private bool isFocus = false;
	private int photonConnectAttempts = 0;
	/// <summary>
	/// Set when focus is lost or the master client is killed; in the editor
	/// OnDisconnectedFromPhoton exits the game instead of reconnecting while this is true.
	/// </summary>
	private bool lostFocus = false;

	/// <summary>
	/// Looks the component up with FindObjectOfType on the first call and, if the scene has none,
	/// creates a GameObject named "GameManager" with the component added. Later calls return the
	/// cached reference.
	/// </summary>
	public static GameManager instance {
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType (typeof(GameManager)) as GameManager;
			}
			if (s_Instance == null) {
				GameObject container = new GameObject ("GameManager");
				s_Instance = container.AddComponent (typeof(GameManager)) as GameManager;
				Debug.Log ("Could not locate an GameManager object.  GameManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}

	private bool showingAd;	
	/// <summary>
	/// True while a menu or reconnect screen is open. FixedUpdate still runs physics in these
	/// states, with the player's input set to zero, so the sub keeps levelling off under a pause
	/// screen.
	/// </summary>
	private bool gamePaused;
	/// <summary>
	/// Time.time at boot; exitGame adds Time.time minus this value to the saved total play time.
	/// </summary>
	private float timeStarted;
	/// <summary>
	/// showunder and showabove are true only on the frame the camera crosses the water line, so fog
	/// and colours are rebuilt once per crossing and not on every frame.
	/// </summary>
	private bool showunder;
	private bool showabove;
	public bool showHudGui = true;


	private string xml;
	private string guiState = "init";
	public int testPlayer = -1;
	public bool fastTest = true;
	public bool HQ = true;
	public GameObject SoundManagerListener;
	public GameObject xmarker;

	// =============== gobs
	public GameObject fish;
	/// <summary>
	/// Length of a speed boost in seconds; speedBoost renews the expiry time each time it is
	/// called.
	/// </summary>
	public float speedBoostTime;
	/// <summary>
	/// Absolute Time.time at which the current boost runs out. Update resets the boost amount once
	/// Time.time passes it.
	/// </summary>
	private float speedBoostTimeCount;
	private float speedBoostAmount;
	public bool inAquaTron = false;	
	public bool hfog = false;
	public GameObject mistFar;

	/// <summary>
	/// Blocks a second purchase request until the success or failure callback for the first one
	/// clears it; the pause and focus handlers also read it.
	/// </summary>
	private bool IABpurchasing = false;
	public bool freezeTimeOnMenus = false; 
	/// <summary>
	/// Launch force passed to MissileMan for both tubes.
	/// </summary>
	public float torpedoForce = 5000f;
	/// <summary>
	/// Layers that the periscope aimer ray and the homing-target sphere search can hit.
	/// </summary>
	public LayerMask periscopeAimAtLayers;
	private string theRoomName = "SubZone";
	public  GameObject waterTesting;
	public GameObject waterLQday;
	public GameObject waterUnderDayTime;
	public  GameObject waterLQnight;
	public GameObject waterUnderNightTime;
	public Material iceWakeDay;
	public Material iceWakeNight;	
	public GameObject camFog;
	/// <summary>
	/// Distance to the first hit below the sub on layer 8. checkDepth updates it, and it keeps its
	/// old value when the ray hits nothing.
	/// </summary>
	public float depthToBottom;
	public float depthCheckTime;
	private float depthCheckTimeCount;
	public float networkLerpTime = 10f;

	private float photonReconnectCount;
	public float photonReconnectTime = 15f;
	private bool wasConnected;

	/// <summary>
	/// Window in seconds in which a second tap on a fire button counts as a double tap.
	/// </summary>
	public float doubleTapTime = 1f;
	/// <summary>
	/// doubleTapCountLeft and doubleTapCountRight hold absolute times at which a pending first tap
	/// runs out.
	/// </summary>
	private float doubleTapCountLeft = 1f;
	private float doubleTapCountRight = 1f;

	public float fadeControlTime = 1f;
	
	
	/// <summary>
	/// "active" lets Update read input and fire; setPlayerState with "dead" also moves the game
	/// into the dead state.
	/// </summary>
	private string playerState = "active";
	public int myId;
	//===================== SUB OBJS ======================
	public GameObject sub1_Shang;
	public GameObject sub2_Astute;
	public GameObject sub3_U212;
	public GameObject sub4_Typhoon;
	public GameObject sub5_Seawolf;	
	public GameObject sub6_Borei;
	//===================== END SUB OBJS ======================

	public GameObject sub7_Akula; // cruiser

	//================================================================ ANDROID CONTROLS

	private bool doubleTapPendingLeft = false; //android fire left button
	private bool doubleTapPendingRight = false; //android fire right
	public bool animControls;
	/// <summary>
	/// Touch finger ids that own the left and right steering pads, so a second finger cannot move a
	/// pad it did not start.
	/// </summary>
	int leftFingerId,rightFingerId;
	private bool didTapButton; // if fingerdown tapped hud point, then set to true until finger up so not to affect controls
	float tapposx;	
	
	public bool modalScreens = false;

	public GameObject steerLeftOutline;
	public GameObject steerLeftPad;
	public GameObject steerRightOutline;
	public GameObject steerRightPad;
	/// <summary>
	/// World positions where the current drag started; each pad is pulled toward its point and
	/// returns to it on release.
	/// </summary>
	private Vector3 outlinePosLeft;
	private Vector3 outlinePosRight;	

	/// <summary>
	/// Found on cameraMain in initGeneralSettings. setSubSpecs, initPlayer and the periscope
	/// methods all use it, so it must be set before them.
	/// </summary>
	private SmoothFollowCS smoothfollow;
	//===================================================== SpawnPoints ===
	public GameObject spawnSphere1;
	public GameObject spawnSphere2;
	public GameObject spawnSphere3;
	public GameObject spawnSphere4;	
	
	//===================================================================== WATER ===
	public GameObject waterLQ;
	public GameObject waterHQ;
	// -- cameras --
	public Camera cameraHud;
	public Camera cameraPeriscope;
	public Camera cameraMain;
	public Camera cameraFog;	
	public GameObject cameraRadar;
	//========================= radar
	private bool radar = false;
	private GameObject[] radarObs;
	public GameObject radarObject;
	public GameObject subShang;
	/// <summary>
	/// World y at which the top-down radar camera hovers above the main camera's x and z.
	/// </summary>
	public float radarHeight = 1500f;
	public float timeRadar;
	/// <summary>
	/// Absolute time of the next radar camera update. It is reset to 0 when radar is off so the
	/// first update after switching on is immediate.
	/// </summary>
	private float timeRadarCount;

	//----- underwater light and fog
	public float cameraFarClip = 500f;
	/// <summary>
	/// Main camera y below which the view counts as underwater in setUnderwaterStuff.
	/// </summary>
	public float cameraWaterLevel = 0.2f;
	public Light lightUnderwater;
	public Color lightUnderwaterColorAbove;
	public Color lightUnderwaterColorUnder;
	public Color fogColorAboveWater;
	
	public GameObject goFollow;
	public GameObject periscope;
	/// <summary>
	/// Toggled by the periscope button; it is kept separately from subMode and reset when death,
	/// reconnecting or replay hide the periscope.
	/// </summary>
	private bool periscopeActive;
	/// <summary>
	/// Zoom step from 1 to 5; zoomPeriscope cycles it and derives the field of view from it.
	/// </summary>
	private int periscopeZoom = 1;

	//==================================================== UI ===========
	// -- huds ---
	public GameObject hudscreenPause;
	public GameObject hudscreenDisconnected;
	public GameObject hudscreenOptions;
	public GameObject hudscreenSettings;
	public GameObject hudscreenInventory;
	public GameObject hudscreenDead;
	public GameObject hudscreenPlayers;
	public GameObject hudbDead;
	public GameObject hudFireLeft;
	public GameObject hudFireRight;
	public TextMesh hudtextPlayerName;
	public TextMesh hudtextGameName;
	public GameObject hudSalvage;
	public GameObject hudSalvageBar;
	public GameObject hudControls;
	public GameObject hudPeriscope;// - image	
	// periscope controls
	public GameObject periscopeAimer;
	public GameObject hudNonPeriscopeButtons;
	public TextMesh periscopeText;
	/// <summary>
	/// Object the periscope ray last locked on. The left tube homes on it ahead of searching for
	/// the nearest target.
	/// </summary>
	private GameObject periscopeTarget;
	public GameObject periscopeSub;	
	public GameObject hudGui;
	public GameObject hudsubzone;
	public Color loliteButtonColor;
	private bool savePrefs;

	//==================================================== OTHER OBJECTS =======================
	public float waterForceDown = 2000f;
	public float waterForceUp = 2000f;
	public float forceLimiter = 0.98f;
     /// <summary>
     /// Factor on vertical speed applied each physics step in the middle band, so a fast rise is
     /// damped.
     /// </summary>
     public float fastRiseLimiter = 0.85f;
	/// <summary>
	/// Vertical speeds below this count as still: FixedUpdate zeroes them when there is no up or
	/// down input.
	/// </summary>
	public float minVel = 0.01f;
	public float minY = 0.01f;
	private string platform = string.Empty;
	/// <summary>
	/// Drives Update, FixedUpdate and the Photon callbacks. Values used include "boot", "init",
	/// "starting", "playing", "gamepaused", the menu screen states, "dead", "reconnecting",
	/// "replaying", "replaying2", "restarting single" and "loading mainmenu".
	/// </summary>
	private string gameState = "boot";
	/// <summary>
	/// "periscope" scales input down in Update and means the camera is parented to the sub.
	/// </summary>
	public string subMode = "normal"; // normal,periscope
	/// <summary>
	/// Roll torque per unit of turn input; it is applied only deeper than y = -3.
	/// </summary>
	public float bankFactor = 0.25f;
	public float tiltFactor = 0.25f;
	public float periscopeDepth = 1f;
	/// <summary>
	/// upperblimit and lowerblimit split depth into three bands with different up and down handling
	/// in FixedUpdate: at or above 0.5, between -0.5 and 0.5, and below -0.5 with the defaults.
	/// </summary>
	public float upperblimit = 0.5f;
	public float lowerblimit = -0.5f;
	
    private float maxVelocity = 10f;
     private float sqrMaxVelocity = 10f;
	//=====================================  original multiobject ================
	public bool underwater;
	float addelayStart;
	float addelayRemain;
	public bool showAdMob = false;
	public bool showAdMobMainScreen = false;
	public bool showAdMobMenus = false;
	public bool showAdBuddiz = false;
	private float addelayDuration = 3f;
	private bool shouldshowads = true;
	public int showInterAdDelay = 100;
	private bool showingads = false;
	private bool admobShow = true;
	private bool adbuddizShow = true;
	private bool gounder;	
	private bool tweeningPeriscope;
	/// <summary>
	/// Seconds a tube stays blocked after firing. setSubSpecs sets it per sub, for example 0.3 for
	/// sub 5.
	/// </summary>
	public float torpedoCoolDown = 1f;
	public GameObject waterParticles;
	public GameObject waterRays;
	public GameObject snow;
	public Color seacolor;
	public Color skycolor;
	public Color nightSkycolor;
	public Color nightSeacolor;
	public float camclip;
	public GameObject outsideFogMainCamera;
	public GameObject outsideFog;
	public Light lightMain;
	public Transform prop;
	public ParticleSystem propWash;
	public JoystickCS leftJoystick;
	public JoystickCS rightJoystick;
	//============ private vars
	public float origDrag;
	/// <summary>
	/// forwardSpeed, rotateSpeed and diveSpeed are set per sub by setSubSpecs, and setFast
	/// overrides them when fastTest is on.
	/// </summary>
	public float forwardSpeed;
	public float rotateSpeed;
	public float diveSpeed;
	public float force;
	private float moveforwardreverse;
	private float moveleftright;
	private float moveupdown;
	/// <summary>
	/// Rigidbody and Transform of the spawned player sub, cached in initPlayer. FixedUpdate,
	/// initGameSettings and the water code need them.
	/// </summary>
	private Rigidbody rb;
	private Transform tr;
	private bool onTerrain;
	private Vector3 vtemp;
     private float periscopeRaycastFrequency = 1f;
     RaycastHit hit;      
	public float timeStartDelay = 1f;	
	private float timeStartDelayCount = 0f;
	/// <summary>
	/// Counts games started in this session; startGame increases it.
	/// </summary>
	public int timesPlayed = 0;
	public int missionNumber = 1;
	public float checkPhotonTime = 1f;
	private string prevState = string.Empty;
	public float delayActivateRemote = 3f;
	private float delayActivateRemoteCount;

	//===================================================================== GAMEPLAY ========
	public GameObject player;
	//---- spawn points
	GameObject[] spawnSpots;
     // sounds
	public AudioClip soundcannonshoot;//0
	
	public AudioClip soundprojectileexplode;//1
	public AudioClip soundjump;//2
	public AudioClip soundmineexplode;//3
	//==================================================== fader object ======
	public GameObject blackFader;
	public GameObject hudFrame;
     //============================== ADS
     GameObject admobPlugin;
     AdMobScript admobscript;
     GameObject AdBuddizPlugin;
     AdBuddizScript adbuddizscript;
     //============================== CONTROLS
     Ray touchRay;
     RaycastHit touchHit;
     Vector2 touchPosition;
     private bool tap = false;
     private string tapButtonName;
     GameObject tapGO;// game obj for single click tap,release
     GameObject tapPendingGO;// use for single click tap,release so hand not off button
     GameObject[] hudButtons;// all huds buttons
     GameObject[] hudCheckboxes;// all huds checkboxes
	GameObject[] hudRadioButtons;// all huds radiobuttons

     /// <summary>
     /// Seconds left before each tube can fire again. Update subtracts deltaTime every playing
     /// frame, so they go negative when idle, and fireTorpedo only blocks while they are above 0.
     /// </summary>
     public float coolDownLeft = 0f;       
     public float coolDownRight = 0f;       
     //============================================ locals
     Transform subFirePointLeft;
     Transform subFirePointRight;
	//=================================================================================================================== online setup
     public float timeConnect;     
     float timeConnectCount;
     /// <summary>
     /// Connection attempts since the last reset; each retry of connectToPhoton adds one, and more
     /// than 5 makes OnDisconnectedFromPhoton fall back to single player.
     /// </summary>
     int connectTrys = 0;
	 //====================== dead
	 public float deadTime;
	 /// <summary>
	 /// Time after which the dead screen has waited deadTime seconds; showDead sets it.
	 /// </summary>
	 private float deadTimeCount;

     /// <summary>
     /// Moves the state to "init" and starts the boot poll; nothing else runs until the poll sees
     /// the boot sequence ready.
     /// </summary>
     void Start()
     {
		print ("=============== start gamemanager ======================");
		print (">>>>>> GameManager.start()");
	
		gameState = "init";
		StartCoroutine ("firstboot");
     }
                         


	/// <summary>
	/// Polls aa.instance.bootsequence about once a frame by yielding and starting itself again, and
	/// calls boot as soon as it equals 1.
	/// </summary>
	IEnumerator firstboot(){
		print ("GameManager.firstboot()");

		if (aa.instance.bootsequence == 1) {
			boot ();
		} else {
			yield return new WaitForSeconds (0f);
			StartCoroutine ("firstboot");
		}
	}

	/// <summary>
	/// Marks the game level "main", which the pause and focus handlers check, then sets "starting"
	/// so startpoint chooses initPhoton. initGeneralSettings must run first because it caches the
	/// HUD button lists and the follow camera used later.
	/// </summary>
	void boot(){
		print ("GameManager.boot()");
	
		aa.instance.gameLevel = "main";
		StopCoroutine ("firstboot");
		gameState = "starting";
		initGeneralSettings ();
		startpoint ();


	}

	/// <summary>
	/// Every listed state leads to initPhoton; any other state makes this call do nothing.
	/// Reconnect, replay and the single-player fallback all come back through here.
	/// </summary>
	void startpoint(){
		print ("GameManager startpoint...gameState="+gameState);

		switch(gameState){
		case "starting":
			initPhoton(); 
			break;
		case "reconnecting":
			initPhoton();
			break;
		case "replaying":
			initPhoton();
			break;
		case "replaying2":
			initPhoton();
			break;
		case "restarting single":
			initPhoton();
			break;
		}
	   
	}

	/// <summary>
	/// Only marks an ad as showing; the pause and focus handlers check showingAd so they do not
	/// treat the ad as the player leaving.
	/// </summary>
	void showinterad(string thecaller){
		print ("Gamemanager.showinterad will show Ad from caller point "+thecaller);
		showingAd = true;
	}
    
	/// <summary>
	/// Clears the ad flag and continues the start by bringing up Photon.
	/// </summary>
	public void OnAdComplete_GameStart(){
		showingAd = false;
		initPhoton ();
	}

	/// <summary>
	/// Reached from OnJoinedRoom after a room is joined, whether online or in the offline solo
	/// room; it logs the network state and builds the game.
	/// </summary>
	public void OnPhotonInitSuccess(){
		print ("GameManager.OnPhotonInitSuccess()");
		checknetwork (); 
		initGame();
	}
	
	/// <summary>
	/// Puts the screen into its start-of-game look before the fade-in: the fader is opaque, the
	/// title banner is squashed and shown, and the death banner is clear.
	/// </summary>
	void initGeneralSettings(){
		print ("GameManager.initGeneralSettings()");

        timeStarted = Time.time;
		// Tweens of 0.0001 s apply the values almost at once, leaving LeanTween as the only thing
		// that sets these properties.
		LeanTween.alpha (blackFader, 1f, 0.0001f);
		LeanTween.scale (hudsubzone, new Vector3 (1f, 0.26f, 1f), 0.0001f);
		LeanTween.alpha (hudsubzone, 1f, 0.0001f);
		LeanTween.alpha (hudbDead, 0f, 0.0001f);		
		aa.instance.gaScreen (aa.instance.gameMode + " in sub " + PlayerManager.instance.getModelName (aa.instance.ppcurrentSub));
		PlayerManager.instance.getSavedSubInfo ();
		platform = aa.instance.platform;		
		//====================       android controls	

		hudButtons = GameObject.FindGameObjectsWithTag("hudbtn");
		hudCheckboxes = GameObject.FindGameObjectsWithTag("hudcheckbox");
		hudRadioButtons = GameObject.FindGameObjectsWithTag("hudradiobutton");

		// ----- turn off unused sub photon objects ---
		waterTesting.active = false;
		RenderSettings.fog = true;
		setQuality();
		// The follow camera script is cached here, before setSubSpecs writes its height and
		// distance.
		smoothfollow = cameraMain.GetComponent<SmoothFollowCS>();
	}

	/// <summary>
	/// Needs a joined room, because it passes the local Photon player ID to MasterManager.
	/// </summary>
	void initNetworkScripts(){
		print ("GameManager.initNetworkScripts()");

		MasterManager.instance.setID(PhotonNetwork.player.ID);
		WeatherManager.instance.StartUp ();
		PlayerManager.instance.StartUp();
	}

	/// <summary>
	/// Order matters: createSub sets player, setSubSpecs and initPlayer read it, initPlayer caches
	/// rb and tr, and initGameSettings uses them. startGame then fades in and sets "playing".
	/// </summary>
	void initGame(){	
		print ("============= GameManager.initGame =============");

		// Clears the flags from an earlier session so a replay or reconnect starts clean,
		// including the replaying guard that replayMission checks.
		lostFocus = false;
		replaying = false;
		loadingMainMenu = false;
		gamePaused = false;
		initNetworkScripts ();
		createSub ();
		setSubSpecs ();
		initShips ();
		initPlayer ();

		initGameSettings();
		startGame ();
		print ("============= GameManager.End initGame =============");
	}

	/// <summary>
	/// Spawns the chosen sub through Photon at the origin, so other clients see it; initPlayer then
	/// moves it to a spawn point. A ppcurrentSub outside 1 to 6 leaves player as it was.
	/// </summary>
	void createSub(){
		print ("Creating sub #"+aa.instance.ppcurrentSub);

		switch(aa.instance.ppcurrentSub)
		{
		case 1:
			player = PhotonNetwork.Instantiate("sub1_Shang", new Vector3(0f,0f,0f), Quaternion.identity,0);
			print ("Creating A...");
			break;
		case 2:
			player = PhotonNetwork.Instantiate("sub2_Astute", new Vector3(0f,0f,0f), Quaternion.identity,0);			
			break;
		case 3:
			player = PhotonNetwork.Instantiate("sub3_U212", new Vector3(0f,0f,0f), Quaternion.identity,0);			
			break;
		case 4:
			player = PhotonNetwork.Instantiate("sub4_Typhoon", new Vector3(0f,0f,0f), Quaternion.identity,0);			
			break;
		case 5:
			player = PhotonNetwork.Instantiate("sub5_Seawolf", new Vector3(0f,0f,0f), Quaternion.identity,0);			
			break;
		case 6:
			player = PhotonNetwork.Instantiate("sub6_Borei", new Vector3(0f,0f,0f), Quaternion.identity,0);			
			break;
		}
		print ("Creating B...");
	}

	/// <summary>
	/// Sets the camera follow settings, movement speeds, Rigidbody mass and drag, and torpedo
	/// cooldown for the chosen sub. With fastTest on, setFast then overrides the three speeds.
	/// </summary>
	void setSubSpecs(){
		print ("setSubspecs #"+aa.instance.ppcurrentSub);

		switch (aa.instance.ppcurrentSub) {
				//============= set specs for Shang
		case 1:
			smoothfollow.height = 1f;
			smoothfollow.distance = 7f;
			smoothfollow.heightDamping = 2f;
			smoothfollow.rotationDamping = 1f;
			forwardSpeed = 150f;
			rotateSpeed = 25f;
			diveSpeed = 80f;
			player.GetComponent<Rigidbody> ().mass = 900f;
			player.GetComponent<Rigidbody> ().drag = 0.4f;
			torpedoCoolDown = 1f;
			
			
			break;
						
		case 2: // astute
			// This case and case 3 leave heightDamping at whatever value the follow script already
			// has.
			smoothfollow.height = 1.2f;
			smoothfollow.distance = 9f;
			
			
			smoothfollow.rotationDamping = 0.4f;
			forwardSpeed = 160f;
			rotateSpeed = 22f;
			diveSpeed = 90f;
			player.GetComponent<Rigidbody> ().mass = 1200f;
			player.GetComponent<Rigidbody> ().drag = 0.5f;
			torpedoCoolDown = 0.7f;
			
			break;
						
		case 3: // 212
			smoothfollow.height = 1f;
			smoothfollow.distance = 4.5f;
			smoothfollow.rotationDamping = 0.4f;
			forwardSpeed = 130f;
			rotateSpeed = 30f;
			diveSpeed = 80f;
			player.GetComponent<Rigidbody> ().mass = 1000f;
			player.GetComponent<Rigidbody> ().drag = 0.5f;
			torpedoCoolDown = 1f;
			
			
			break;
						
		case 4:
			smoothfollow.height = 1f;
			smoothfollow.distance = 10f;
			
			smoothfollow.heightDamping = 2f;
			smoothfollow.rotationDamping = 0.4f;
			forwardSpeed = 150f;
			rotateSpeed = 20f;
			diveSpeed = 100f;
			
			// Subs 4 and 5 also tune their HoverStabilizer component, so those prefabs need one.
			player.transform.GetComponent<HoverStabilizer> ().stability = 22f;
			player.transform.GetComponent<HoverStabilizer> ().speed = 133f;
			player.GetComponent<Rigidbody> ().mass = 2000f;
			player.GetComponent<Rigidbody> ().drag = 0.6f;
			torpedoCoolDown = 0.6f;
			
			
			break;
						
		case 5: // seawolf
			smoothfollow.height = 1f;
			smoothfollow.distance = 11f;
			
			smoothfollow.heightDamping = 2f;
			smoothfollow.rotationDamping = 0.5f;
			forwardSpeed = 220f;
			rotateSpeed = 30f;
			diveSpeed = 140f;
			player.GetComponent<Rigidbody> ().mass = 1500f;
			player.GetComponent<Rigidbody> ().drag = 0.5f;
			torpedoCoolDown = 0.3f;
			
			player.transform.GetComponent<HoverStabilizer> ().stability = 44f;

			player.transform.GetComponent<HoverStabilizer> ().speed = 133f;
			break;
						
		case 6:
			smoothfollow.height = 1f;
			smoothfollow.distance = 8f;
			
			smoothfollow.heightDamping = 2f;
			smoothfollow.rotationDamping = 0.6f;
			forwardSpeed = 180f;
			rotateSpeed = 35f;
			diveSpeed = 125f;
			player.GetComponent<Rigidbody> ().mass = 1900f;
			player.GetComponent<Rigidbody> ().drag = 0.5f;
			torpedoCoolDown = 0.1f;
			break;
		}
		//=================================================
		if(fastTest){setFast();}
	}
	/// <summary>
	/// Without a spawned sub it loads the "menu2" scene. Otherwise it wires the sub into the player
	/// manager and camera, places it at a random spawn, and caches the parts used every frame.
	/// </summary>
	void initPlayer(){
		print ("============= GameManager.initPlayer =============");
		if (!player) {
			print ("ERROR player is null " + player);
			Application.LoadLevel ("menu2");
		}else {			
		
			PlayerManager.instance.initLocalPlayerProperies();
			PlayerManager.instance.player = player;
			player.GetComponent<HoverStabilizer> ().enabled = true;
			player.GetComponent<Rigidbody> ().useGravity = false;	
			player.GetComponent<Rigidbody> ().isKinematic = false;
			smoothfollow.target = player.transform;
			// Placed before the camera snaps to the sub, so the camera starts on the spawn point
			// and not at the origin.
			spawnPlayerPosition();
			cameraMain.transform.position = player.transform.position;
			cameraMain.transform.rotation = player.transform.rotation;

			// The sub prefab needs children with these exact names; fireTorpedo and checkAimer
			// read their positions.
			subFirePointLeft = player.transform.Find ("subFirePointLeft");// firepoint;
			subFirePointRight = player.transform.Find ("subFirePointRight");// firepoint;
			rb = player.GetComponent< Rigidbody> ();
			tr = player.transform ;			
				
			// ================= disable hud_obcon by default
				  				
				Transform trOb = tr.Find ("obcon");
				
				// Expects a child named "obcon" on the sub; it starts hidden.
				trOb.gameObject.active = false;				

		}
		print ("============= end GameManager.initPlayer =============");
	}
	/// <summary>
	/// Resets physics, HUD, sounds and visuals to a fresh-start state. It runs for every new game,
	/// so a replay does not carry over velocity, radar, periscope or death sounds.
	/// </summary>
	void initGameSettings(){

		hideSteeringLeft();
		hideSteeringRight();

		// The Rigidbody drag set per sub in setSubSpecs is replaced here by 0.4 for every sub.
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		rb.useGravity = false;
		rb.isKinematic = false;
		tr.eulerAngles = Vector3.zero;
		rb.drag = 0.4f;
		rb.angularDrag = 0.4f;
		playerState = "active";
		radar = false;
		loliteButtons ();
		hidehudscreens ();
		hudControls.active = false;
		hudPeriscope.active = false;		
		switchcams ("main");
		waterParticles.active = false;
		waterRays.active = false;
		periscopeTarget = null;
		periscopeSub.active = false;
		SoundManager.instance.stopSoundEffects("SubDead");
		SoundManager.instance.stopSoundEffects("underwater");
		SoundManager.instance.stopSoundEffects("surface");
		PlayerManager.instance.hudShowRoom();
		setFog();
		setColors();
		setDayNight();										
		// The checkboxes are synced from the saved values before applySettings reads them again.
		initSettingsScreen();//cb hack
		applySettings();
	}
	/// <summary>
	/// Fades the black fader out over 1 s and grows and fades the title banner over 3 s; Update and
	/// FixedUpdate begin playing logic only after gameState becomes "playing".
	/// </summary>
	void startGame(){
		print ("gammanager.startgame");       

        timesPlayed++;//show/hide Ads 
		showHud();
		LeanTween.alpha (blackFader, 0f, 1f).setEase(LeanTweenType.easeInQuad);
		LeanTween.scale (hudsubzone, new Vector3 (20f, 5.2f, 1f), 3f).setEase(LeanTweenType.easeInQuad);
		LeanTween.alpha (hudsubzone, 0f, 3f).setEase(LeanTweenType.easeInQuad);
		gameState = "playing";
	}

	/// <summary>
	/// Shows the HUD camera, radar camera and controls; the gauge panel appears only if both
	/// showHudGui and the saved gauges setting allow it.
	/// </summary>
	void showHud(){
		print ("GameManager.showhud");
		//== cameras	
		cameraHud.gameObject.active = true;
		cameraRadar.active = true;// stays on simply for no blackscreen when activated
		hudControls.active = true;
		//========= gui
		if (showHudGui && aa.instance.ppguagesOn == 1) {
			hudGui.active=true;
		}
	}

	/// <summary>
	/// Hides every HUD screen and both steering pads and restores normal time when menus freeze it,
	/// so calling it before showScreen leaves only one screen open.
	/// </summary>
	void hidehudscreens(){
		hudscreenPause.active = false;
		hudscreenDisconnected.active = false;
		hudscreenSettings.active = false;
		hudscreenOptions.active = false;
		hudscreenInventory.active = false;
		hudscreenDead.active = false;
		hudSalvage.active = false;
		hudControls.active = false;
		hudGui.active=false;
		hudscreenPlayers.active = false;
		// ----- android controls ------
		hideSteeringLeft();
		hideSteeringRight();

        if (freezeTimeOnMenus)
        {
            Time.timeScale = 1f;
        }
	}
	/// <summary>
	/// Stops game time only when freezeTimeOnMenus is set; hidehudscreens and hideScreen put it
	/// back to 1.
	/// </summary>
	void freezeTime(){
        if (freezeTimeOnMenus)
        {
            Time.timeScale = 0f;
        }
	}

	/// <summary>
	/// Returns a new random GUID string on each call.
	/// </summary>
	private static string GetId()
	{
		return System.Guid.NewGuid().ToString();
	}
	public void setId(int theId){
		myId = theId;
	}
	
	/// <summary>
	/// Runs the per-frame logic for the current gameState. Movement values set here are read later
	/// by FixedUpdate. In the menu states only Escape and HUD clicks are handled.
	/// </summary>
	void Update ()
	{
		
		switch (gameState) {
		case "playing":
			// Input is zeroed each frame first, so movement stops unless input is read again this
			// frame, for example while the player is not active.
			moveforwardreverse = moveleftright = moveupdown = 0f;

			// Escape opens the pause screen; this frame then reads no input.
			if (Input.GetKeyUp (KeyCode.Escape)) {
				print ("ESC key up, update playing================");
				setgameState ("gamepaused");
				AdController.showAds();
			}else{

				// A dead or otherwise inactive player keeps zero input but the water, radar and
				// depth code still runs.
				if (playerState == "active") {
					getInputs ();

					//=========================== PERISCOPE CORRECTIONS
					if (subMode == "periscope") {
						// In periscope mode full stick gives slower control: a turn input of 1
						// becomes about 0.167, and forward or dive input of 1 becomes 0.25.
						if (moveleftright != 0) {moveleftright = moveleftright / 6f;}
						if (moveforwardreverse != 0) {moveforwardreverse = moveforwardreverse / 4f;}
						if (moveupdown != 0) {moveupdown = moveupdown / 4f;}
					}
					//=========================== END PERISCOPE CHECK		

					//check speedboost time up
					if (Time.time > speedBoostTimeCount) {
						// The boost amount drops to 0 once its expiry time has passed; a later
						// speedBoost call starts again from 0.
						speedBoostOff ();
					}

				}
					
				// Order within the frame: the water state is updated before moveStuff places the
				// fog plane and listener, then radar and depth follow.
				setUnderwaterStuff ();

				moveStuff (); 
				showRadar ();
				checkDepth ();
				// Both tubes cool down every playing frame, whether or not a tube fired.
				coolDownLeft -= Time.deltaTime;
				coolDownRight -= Time.deltaTime;
				//==================================   torpedo fire
				if (playerState == "active" && platform != "android") {
					if (Input.GetKeyDown (KeyCode.Space)) {
						fireTorpedo ("right");
					}
				}
			}
			break;
		case "gamepaused":
			if (Input.GetKeyUp (KeyCode.Escape)) {
				print ("ESC keyup update gamepaused ================");
				setgameState("playing");
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		case "optionsScreen":
			if (Input.GetKeyUp (KeyCode.Escape)) {
				setgameState("playing");
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		case "playerScreen":
			if (Input.GetKeyUp (KeyCode.Escape)) {
				setgameState("playing");
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		case "dead":
			// Asks for ads on every frame spent in the dead state; Escape is ignored here so the
			// player must use a button.
			AdController.showAds();
			if (Input.GetKeyUp (KeyCode.Escape)) {
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		case "settingsScreen":
			if (Input.GetKeyUp (KeyCode.Escape)) {
				setgameState("playing");
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		case "inventoryScreen":
			if (Input.GetKeyUp (KeyCode.Escape)) {
				setgameState("playing");
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		case "reconnecting":
			if (Input.GetKeyUp (KeyCode.Escape)) {
			}else{
				//check pause buttons -
				getButtonClickSingle();
			}
			break;
		}		
	}

	
//===================================================================================================================
	public void setgameState(string thestate){
		// Stores the state, reports it through aa.instance.gaScreen, then runs what entering that
		// state needs. Several cases are empty or only set gamePaused, so the state value alone
		// changes how Update and FixedUpdate behave.
		gameState = thestate;
		aa.instance.gaScreen (gameState);
		
		switch (thestate) {
		case "playing":
			modalScreens = false;
			gamePaused = false;
			print ("switched to playing");
			hidehudscreens ();
			hudControls.active = true;
			if (showHudGui && aa.instance.ppguagesOn == 1) {
				hudGui.active = true;
			}

			break;
		// "dying" changes nothing here; FixedUpdate's filter lets no movement through in this
		// state.
		case "dying":				
			break;
		// exiting is set before exitGame so a disconnect during the quit also goes the exit way.
		case "exiting":
			exiting = true;
			exitGame ();
			break;
		case "gamepaused":
			
			gamePaused = true;
			hidehudscreens ();
			showScreen (hudscreenPause);			
			break;

		case "dead":
			SoundManager.instance.stopSoundEffects("surface");
			SoundManager.instance.stopSoundEffects("SubDamageAlarm");
			SoundManager.instance.playSoundEffects("SubDead", 0.5f, 0f);
			hidehudscreens ();
			// Radar is turned off and showRadar called at once so the radar camera is switched off
			// before the dead screen appears.
			if (radar) {
				radar = false;
				showRadar ();
			}
			// The periscope is closed so the dead screen is seen from the normal camera;
			// periscopeZoom goes back to 1 for next time.
			if (subMode == "periscope") {
				periscopeZoom = 1;
				hidePeriscope ();
				periscopeActive = false;
			}
			showScreen (hudscreenDead);
			PlayerManager.instance.showKilledBy();
			break;
		case "optionsScreen":
			gamePaused = true;
			hidehudscreens ();
			showScreen (hudscreenOptions);
			loliteButtons ();
			break;

		case "settingsScreen":

			hidehudscreens ();			
			initSettingsScreen();//cb hack
			showScreen (hudscreenSettings);
			loliteButtons ();
			break;
		case "playerScreen":			
			hidehudscreens ();
			PlayerManager.instance.showHudPlayers();
			showScreen (hudscreenPlayers);
			loliteButtons ();
			break;
		case "inventoryScreen":
			gamePaused = true;
			hidehudscreens ();
			showScreen (hudscreenInventory);
			loliteButtons ();
			break;
		case "reconnecting":
			// Saves prefs and sub info first, then shows the disconnected screen and restarts the
			// connection through startpoint and initPhoton.
			gamePaused = true;
			aa.instance.savePlayerPrefs ();
			PlayerManager.instance.setSavedSubInfo ();
			hidehudscreens ();
			if (subMode == "periscope") { hidePeriscope (); periscopeActive = false; }
			showScreen (hudscreenDisconnected);
			loliteButtons ();		
			// Resets the retry counter so the fallback to single player after more than 5 failed
			// attempts counts only this reconnect.
			connectTrys = 0;
			timeConnectCount = 0f;
			print ("should be back in update...state=reconnecting");
			startpoint ();
			break;
		// loadMainMenu disconnects first, so the scene change itself happens in
		// OnDisconnectedFromPhoton.
		case "loading mainmenu":
			gamePaused=true;
			loadMainMenu();
			break;
		case "ingameAd":
			break;
		case "storefront":
			gamePaused=true;
			break;
		}
	}
	//===================================================================================================================
	void getInputs(){
		// Android reads touch steering; every other platform reads axes and the mouse-driven
		// on-screen pads.
		moveforwardreverse = moveleftright = moveupdown = 0f;
		if (platform == "android") {
			getInputAndroid ();
		} else {
			getInputWeb ();
		}		
	}

	//------------------------------------------------------

	float joyStickInputHorz(JoystickCS joystick){


		// Rebuilds the axis from its magnitude and sign, which gives back the joystick's x value;
		// a zero axis still yields zero.
		Vector2 absJoystickPosition = new Vector2(Mathf.Abs(joystick.position.x), Mathf.Abs(joystick.position.y)); 
    	float joystickSgnX = (joystick.position.x>0)?1:-1;
		return absJoystickPosition.x * joystickSgnX;
	}

	/// <summary>
	/// Same as the horizontal version for the y axis.
	/// </summary>
	float joyStickInputVert(JoystickCS joystick){

		Vector2 absJoystickPosition = new Vector2(Mathf.Abs(joystick.position.x), Mathf.Abs(joystick.position.y)); 
    	float joystickSgnY = (joystick.position.y>0)?1:-1;
		return absJoystickPosition.y  * joystickSgnY;
	}

    //===================================================================================================================
    void FixedUpdate(){
		// Physics control runs only while playing or while a menu has paused play; boot,
		// reconnect, replay and death states return at once.
		if (gameState == "starting") { return; }//game is starting
		if (gameState == "restarting single") { return; }//game is starting 
		if (gameState == "dead" || gameState == "replaying") { return; }
		if (gameState == "boot connecting" || gameState=="reconnecting" || gameState=="loading mainmenu") { return; }
		if (gameState != "playing" && !gamePaused ) { return; }
		// Under a pause menu, input is zeroed but buoyancy and levelling below still run.
		if(gameState!="playing"){moveleftright=moveupdown=moveforwardreverse=0f;}
		if (!tr || tr == null) { return; }
		// Above y = 1 no control or buoyancy applies, and gravity (switched on above 0.15) brings
		// the sub back down.
		if (tr.position.y > 1f) { return; }
		// ---------------------- if sub is going to crash...stop tilt
		if(tr.eulerAngles.x >300f & tr.eulerAngles.x <345f || tr.eulerAngles.x >15f & tr.eulerAngles.x <50f){
            rb.angularVelocity = new Vector3(rb.angularVelocity.x * 0.95f, rb.angularVelocity.y, rb.angularVelocity.z);
            moveleftright *= 0.8f;
            moveupdown *= 0.8f;
            moveforwardreverse *= 0.8f;
		}



		// Gravity acts only once the sub rises above y = 0.15; below that the custom water forces
		// alone handle vertical motion.
		if (tr.position.y > 0.15) {
			rb.useGravity = true;
		} else {
			rb.useGravity = false;
		}		
		//======================================================= TURN BALLAST

		// ==> if turning ...tilt towards ...
		if (Mathf.Abs (moveleftright) > 0f) {
			// Yaw is set directly and not through torque. Input 1 at rotateSpeed 25 with a 0.02 s
			// fixed step turns 0.5 degrees per step.
			Vector3 vta = tr.eulerAngles;
		
			
			if (onTerrain) {
				
				tr.eulerAngles = new Vector3 (vta.x, vta.y + moveleftright * Time.fixedDeltaTime * (rotateSpeed/5f), vta.z);			
			} else {				
				tr.eulerAngles = new Vector3 (vta.x, vta.y + moveleftright * Time.fixedDeltaTime * rotateSpeed, vta.z);
			}
			// Banking into the turn is applied only below y = -3, so the sub does not roll at the
			// surface.
			if (tr.position.y < -3f) {
				rb.AddRelativeTorque (0f, 0f, moveleftright * bankFactor);
			}
		}
			
		//------------------------- AQUATRON ONLY aqua 0
		if (inAquaTron) {
			// Inside the AquaTron, forward and vertical input are cut to a quarter and the sub is
			// shifted up to 0.5 units at random in x and z each step, which makes it shake.
			moveforwardreverse *= 0.25f;
			moveupdown *= 0.25f;
			Vector3 vec = tr.position;					
			vec.x += UnityEngine.Random.Range (-0.5f, 0.5f);
			vec.z += UnityEngine.Random.Range (-0.5f, 0.5f);				
			tr.position = vec;
		}
			
			

		// Thrust is acceleration along the sub's forward axis of input × (forwardSpeed + boost) ×
		// fixedDeltaTime. For example 1 × (150 + 0) × 0.02 = 3.
		float tmpspd;
		//======================================================== FORWARD REVERSE
		if (Mathf.Abs(moveforwardreverse) > 0f) {
			tmpspd = forwardSpeed + speedBoostAmount;
			rb.AddRelativeForce (moveforwardreverse * Vector3.forward * tmpspd * Time.fixedDeltaTime, ForceMode.Acceleration);
			
			if (moveforwardreverse > 0f) {
				//forward
			} else {
				//reverse
				if (onTerrain) {
					rb.AddRelativeForce (moveforwardreverse * Vector3.forward * tmpspd*2f * Time.fixedDeltaTime, ForceMode.Acceleration);	
				}
			}
		}
		
		// While thrusting and turning together, a force opposite to the sideways part of the
		// velocity, scaled by half the mass, cuts sideslip.
		if(moveforwardreverse !=0 && moveleftright != 0 && !onTerrain){
			rb.AddForce( -Vector3.Project(rb.velocity,tr.right)*(rb.mass/2));
		}	
													
		

		
		
		//======================================================== UP DOWN  NORMAL WATER
		if (tr.position.y >= upperblimit) {
			// Surface band: without dive input, a fixed downward force is applied only while
			// vertical speed is above minVel, which settles the sub at the surface.
			if (moveupdown >= 0f) {
				//stable up down, slower direction at very surface
				if (Mathf.Abs (rb.velocity.y) > minVel) {
					force = waterForceDown;
					rb.AddForce (Vector3.down * force, ForceMode.Force);
				}
			} else {
				//dive
				rb.AddForce (Vector3.down * diveSpeed * Time.fixedDeltaTime, ForceMode.Acceleration);				
 				// Diving also pitches the nose down with torque proportional to the dive input.
 				rb.AddRelativeTorque (Mathf.Abs (moveupdown) * tiltFactor, 0f, 0f);
			}
		} else if (tr.position.y >= lowerblimit) {
			if (moveupdown >= 0f) {
				//rise
				if (moveupdown > 0f) {
					// In the middle band a positive rise input and a drift above minVel both get
					// the same upward force, so the sub tends to float up when left alone.
					force = waterForceUp;
					rb.AddForce (Vector3.up * force, ForceMode.Force);
				}else if (Mathf.Abs (rb.velocity.y) > minVel){
					
					force = waterForceUp;
					rb.AddForce (Vector3.up * force, ForceMode.Force);
				}
                //------------- fast rise limiter -------------------
                float velY = rb.velocity.y;

                // Vertical speed is multiplied by fastRiseLimiter each step; with 0.85, 4 units/s
                // becomes 3.4 after one step.
                vtemp = new Vector3(rb.velocity.x, (velY * fastRiseLimiter), rb.velocity.z);
                rb.velocity = vtemp;
                // A random roll torque of up to 120 × vertical speed either way wobbles the sub
                // while it rises through this band.
                rb.AddRelativeTorque(0f, 0f, UnityEngine.Random.Range(-120f*velY,120f*velY), ForceMode.Force);
			} else {
				//dive
				rb.AddForce (Vector3.down * diveSpeed * Time.fixedDeltaTime, ForceMode.Acceleration);
				

 				rb.AddRelativeTorque (Mathf.Abs (moveupdown) * tiltFactor, 0f, 0f);
				
			}
		} else {
			//under 3
			if (moveupdown != 0f) {
				// In the deep band there is no buoyancy, so the sub keeps its depth unless there
				// is up or down input.
				if (moveupdown > 0f) {
					//rise
					rb.AddForce (Vector3.up * diveSpeed * Time.fixedDeltaTime, ForceMode.Acceleration);
                    rb.AddRelativeTorque(-moveupdown * tiltFactor, 0f, 0f);
				} else {
					//dive
					rb.AddForce (Vector3.down * diveSpeed * Time.fixedDeltaTime, ForceMode.Acceleration);
					rb.AddRelativeTorque (Mathf.Abs (moveupdown) * tiltFactor, 0f, 0f);			
				}
			}
		}		
		//=======================================================
		//level off
		if (Mathf.Abs (rb.velocity.y) < minVel) {
			// A small drift with no vertical input is snapped to zero so the sub holds depth
			// exactly.
			if (moveupdown == 0f) {
				vtemp = new Vector3 (rb.velocity.x, 0f, rb.velocity.z);
				rb.velocity = vtemp;
			}
		} else {
			// Otherwise vertical speed is clamped to between -5 and 5; speeds inside that range
			// are left alone.
			if (rb.velocity.y > 0f) {
				if (rb.velocity.y > 5f) {
					vtemp = new Vector3 (rb.velocity.x, 5f, rb.velocity.z);
					rb.velocity = vtemp;
				}
			} else if (rb.velocity.y < -5f) {
				vtemp = new Vector3 (rb.velocity.x, -5f, rb.velocity.z);
				rb.velocity = vtemp;
			}
		}
	}

	//================================================================ CONTROLS ========================== touch input
	Vector3 randSpawnPoint(){
		Vector3 spawnPoint = spawnSphere1.transform.position + UnityEngine.Random.insideUnitSphere*3f;
		spawnPoint = new Vector3 (spawnPoint.x, 0f, spawnPoint.z);
		return spawnPoint;
	}
	/// <summary>
	/// Random.Range(0, 100) gives 0 to 99. Values 76 to 99 choose sphere 1, 51 to 75 sphere 2, 26
	/// to 50 sphere 3 and 0 to 25 sphere 4. The sub lands within 44 units of that sphere's x and z
	/// at y = 0, facing the sphere's rotation.
	/// </summary>
	void spawnPlayerPosition(){
		int tmpr = UnityEngine.Random.Range (0, 100);
		Vector3 spawnPoint = Vector3.zero;
		if (tmpr > 75) {
			spawnPoint = spawnSphere1.transform.position + UnityEngine.Random.insideUnitSphere * 44f;
			spawnPoint = new Vector3 (spawnPoint.x, 0f, spawnPoint.z);
			player.transform.position = spawnPoint;
			player.transform.rotation = spawnSphere1.transform.rotation;
		}else
		if (tmpr > 50) {
			spawnPoint = spawnSphere2.transform.position + UnityEngine.Random.insideUnitSphere * 44f;
			spawnPoint = new Vector3 (spawnPoint.x, 0f, spawnPoint.z);
			player.transform.position = spawnPoint;
			player.transform.rotation = spawnSphere2.transform.rotation;
		} else if (tmpr > 25) {
			spawnPoint = spawnSphere3.transform.position + UnityEngine.Random.insideUnitSphere * 44f;
			spawnPoint = new Vector3 (spawnPoint.x, 0f, spawnPoint.z);
			player.transform.position = spawnPoint;
			player.transform.rotation = spawnSphere3.transform.rotation;
		} else {
			spawnPoint = spawnSphere4.transform.position + UnityEngine.Random.insideUnitSphere * 44f;
			spawnPoint = new Vector3 (spawnPoint.x, 0f, spawnPoint.z);
			player.transform.position = spawnPoint;
			player.transform.rotation = spawnSphere4.transform.rotation;
		}
	}
		//===================================================================
		
		string checktap (Vector2 touchPosition){
			// Casts from the HUD camera through the screen point and returns the name of the
			// nearest collider on any layer, or an empty string on a miss.
			touchRay = cameraHud.ScreenPointToRay(touchPosition); 
			if( Physics.Raycast( touchRay, out hit)) {
				return hit.collider.name;
			}
			return (string.Empty);
		}

		/// <summary>
		/// Same ray as checktap but returns the hit GameObject, or null; callers check its layer is
		/// "hud" themselves.
		/// </summary>
		GameObject checktap2 (Vector2 touchPosition){
			touchRay = cameraHud.ScreenPointToRay(touchPosition); 
			if( Physics.Raycast( touchRay, out hit)) {
				return hit.collider.gameObject;
			}
			return null;
		}

		/// <summary>
		/// Runs the action for a HUD object by its name; a name with no case does nothing. Both
		/// steering pads are hidden first so a button press does not leave them shown.
		/// </summary>
		void tapbutton(string thebutton){
			print ("tap button name="+thebutton);


			hideSteeringLeft();
			hideSteeringRight();

			switch (thebutton) {
			case "hudbtnTest":
				
				break;
			case "hudbtnTest2":				
				break;
			case "hudbtnPurchaseSpecial":
				purchaseSpecial();
				break;
			case "hudbtnPurchase2000":
				purchase2000();
				break;
			case "hudbtnPurchase1000":
				purchase1000();
				break;
			case "btnFire":				
				break;
			case "hudbtnMainMenu":
				setgameState("loading mainmenu");
				break;
			case "hudbtnReplayMission":
				replayMission();
				break;
			case "hudbtnFireRight":
				print ("fireright");
				fireTorpedo("right");
				break;
			case "hudbtnFireLeft":
				print ("fireleft");
				fireTorpedo("left");
				break;
			case "hudbtnResumeGame":
				setgameState ("playing");
				break;
			case "hudbtnCloseScreenOptions":
				hideScreen (hudscreenOptions);
				break;
			case "hudbtnCloseScreenPlayers":
				hideScreen (hudscreenPlayers);
				break;
			case "hudbtnCloseScreenSettings":
				hideScreen (hudscreenSettings);
				saveSettings();
				break;
			case "hudbtnCloseScreenInventory":
				hideScreen (hudscreenInventory);
				break;
			case "hudbtnChangeSettings":
				setgameState ("settingsScreen");
				break;
			case "hudbtnPlayers":
				setgameState ("playerScreen");
				break;
			case "hudbtnChangeInventory":
				setgameState ("inventoryScreen");
				break;
			//========================= PAUSE BUTTON
			case "hudbtnCloseScreenPause":
				resumePlayAfterPause();
				hideScreen (hudscreenPause);
				break;
			case "hudbtnContinueGame":
				resumePlayAfterPause();
				hideScreen (hudscreenPause);
				break;
			case "hudbtnRestartMission":
				replayMission();
				break;
			case "hudbtnExitGame":
				setgameState("exiting");
				break;
			case "hudbtnOptions":
				setgameState ("optionsScreen");
				break;
			case "hudbtnMessaging":
				xxxtest();
				break;
			case "hudbtnInventory":
				setgameState ("inventoryScreen");
				break;
			case "hudbtnPeriscope":
				// Each press flips the periscope; opening it always starts at zoom step 1.
				periscopeActive = !periscopeActive;
				if (periscopeActive) {
					periscopeZoom = 1;
					showPeriscope ();
				} else {
					hidePeriscope ();
				}
				break;
			case "hudbtnZoomPeriscope":
				// Zoom presses are ignored unless the periscope is open.
				if (periscopeActive) {
					zoomPeriscope ();
				}
				break;
			case "hudbtnRadar":
				SoundManager.instance.playSound ("buttonClick", Vector3.zero, 1f, 0.3f, false, null);
				// Switching radar on calls showRadar at once; switching it off leaves the camera
				// until Update's next showRadar call turns it off.
				radar = !radar;
				if (radar) {
					showRadar ();
				}
				break;
			case "hudbtnDaytime":
				WeatherManager.instance.dayTime = true;
				setDayNight ();
				setFog ();
				setColors ();
				break;
			case "hudbtnNighttime":
				print ("change to night");
			
				WeatherManager.instance.dayTime = false;
				setDayNight ();
				setFog ();
				setColors ();
				break;
			case "hudbtnFog":
				showFog ();
				break;
			case "hudbtnDayNight":
				// Flips the shared day flag in WeatherManager and rebuilds the water objects, fog
				// and colours to match.
				WeatherManager.instance.dayTime = !WeatherManager.instance.dayTime;
				setDayNight ();
				setFog ();
				setColors ();
				break;
			case "hudbtnAdBuddiz":
				break;
			case "hudbtnShowAdMobBanner":
				break;
			case "hudbtnHideAdMobBanner":
				break;
			case "hudbtnRequestAdMobInter":
				break;
			case "hudbtnShowAdMobInter":
				break;
			case "hudbtnHideAdMobInter":
				break;
				
			}
		}
		//=========check tap//hud
	void getButtonClickSingle(){
		
		// A HUD action fires only when press and release land on the same HUD object; pressing one
		// button and releasing on another does nothing.
		if (platform == "android") {
			if (Input.touchCount > 0) {
				foreach (Touch t in Input.touches) {
					//====================== INPUT START
					if (t.phase == TouchPhase.Began) {
						loliteButtons();// android needs button de-highlighting when other fingers and buttons become possible
						// Each new touch forgets the pending button, so only the most recent press
						// can complete.
						tapPendingGO = null;
						tapGO = checktap2 (t.position);
						if (tapGO) {							
							if (LayerMask.LayerToName (tapGO.layer) == "hud") {
								// touched a hud objecdt
								hilite(tapGO);
								tapPendingGO = tapGO;
							}
						} 
					//====================== INPUT RELEASE						
					} else if (t.phase == TouchPhase.Ended) {
						loliteButtons();// android needs button de-highlighting when other fingers and buttons become possible
						
						// Release is tested against where the finger ends, not where it began.
						tapGO = checktap2 (t.position);
						if (tapGO) {
							//== finger didn;t lift off hud button and press another hud button						
							if (LayerMask.LayerToName (tapGO.layer) == "hud" && tapPendingGO==tapGO) {
								//!!!! ========= checkbox
								if(tapGO.tag=="hudcheckbox"){
									checkbox(tapGO);
								}
								if(tapGO.tag=="hudradiobutton"){
									radiobutton(tapGO);
								}
								
								//! don't call lolite inside tapbutton, cause hold down button from android
								
								tapbutton (tapGO.name);

							}
						}
						
						// Cleared after every release, whether or not a button fired.
						tapPendingGO = null;
					}		
				}
			}
		} else {
			// Mouse path: button down records a HUD object as pending; a press on a non-HUD object
			// clears it.
			if (Input.GetMouseButtonDown (0)) {
				tapGO = checktap2 (Input.mousePosition);
				if (tapGO) {
					if (LayerMask.LayerToName (tapGO.layer) == "hud") {						
						hilite(tapGO);
						tapPendingGO = tapGO;
					} else {
						// A press that hits nothing leaves the earlier pending object in place.
						tapPendingGO = null;
					}
				}
			}
			// On release all highlights are cleared before the click is checked.
			if (Input.GetMouseButtonUp (0)) {
				loliteButtons ();
				tapGO = checktap2 (Input.mousePosition);
				if (tapGO) {
					if (LayerMask.LayerToName (tapGO.layer) == "hud" && tapPendingGO == tapGO) {
						
						print ("mouse TAP =" + tapGO.name);
						//!!!! ========= checkbox
						if (tapGO.tag == "hudcheckbox") {
							checkbox (tapGO);
						}
						if (tapGO.tag == "hudradiobutton") {
							radiobutton (tapGO);
						}
						//! don't call lolite inside tapbutton, cause hold down button from android
						tapbutton (tapGO.name);
						
					}
				}
				// Cleared after every mouse release.
				tapPendingGO = null;
			}
		}
	}

	/// <summary>
	/// Needs an hudCheckbox component on the tapped object; the checkbox changes its own state.
	/// </summary>
	void checkbox(GameObject theCheckbox ) {
		theCheckbox.GetComponent<hudCheckbox>().click();
	}
	void radiobutton(GameObject theRadiobutton ) {

		print ("menu...click radio button...");
		// The radio group's hudRadiobutton component sits on the parent and is told which child
		// was clicked.
		theRadiobutton.transform.parent.GetComponent<hudRadiobutton>().click(theRadiobutton);
	}

	
	
	//=========check tap
	void getButtonClickMulti(){
		// check double tap; set pending off if time exceeded
		if (Time.time > doubleTapCountLeft) {
			// Fire buttons here need a double tap: the first tap arms the tube until Time.time +
			// doubleTapTime, and a second tap inside that window fires. For example, a first tap
			// at 10.0 s with a 1 s window fires on a second tap up to 11.0 s. Other HUD buttons
			// act on release.
			doubleTapPendingLeft = false;
		}

		if (Time.time > doubleTapCountRight) {
			doubleTapPendingRight = false;
		}
		//=============================================
		// android
		if (platform == "android") {
			if (Input.touchCount > 0) {
				foreach (Touch t in Input.touches) {
					//====================== INPUT START
					if (t.phase == TouchPhase.Began) {
						
						tapGO = checktap2 (t.position);// color button just tapped
						
						if (tapGO) {
							
							if (LayerMask.LayerToName (tapGO.layer) == "hud") {
								// touched a hud objecdt
								hilite(tapGO);
							}
							
							if (tapGO.name == "hudbtnFireLeft") {
								
								if (doubleTapPendingLeft) {
									//double tap
									doubleTapPendingLeft = false;
									doubleTapCountLeft = 0f;
									lolite(tapGO);
									//fire
									tapbutton (tapGO.name);
									
									
								} else {
									//first tap
								
									doubleTapPendingLeft=true;
									doubleTapCountLeft=Time.time+doubleTapTime;
									
								}
							}
							if (tapGO.name == "hudbtnFireRight") {
								
								if (doubleTapPendingRight) {
									//double tap
									doubleTapPendingRight = false;
									doubleTapCountRight = 0f;
									lolite(tapGO);
									//fire
									tapbutton (tapGO.name);
									
									
									
								} else {
									//first tap
									doubleTapPendingRight=true;
									doubleTapCountRight=Time.time+doubleTapTime;
								}
							}
						} 
						
						//====================== INPUT RELEASE						
					} else if (t.phase == TouchPhase.Ended) {
						tapGO = checktap2 (t.position);
						if (tapGO) {
							if (LayerMask.LayerToName (tapGO.layer) == "hud") {
								lolite(tapGO);
								if (tapGO.name != "hudbtnFireLeft" && tapGO.name != "hudbtnFireRight") {
									tapbutton (tapGO.name);
									
								}
							}
						}
						
					}
				}
			}
		} else {
			
			if (Input.GetMouseButtonDown (0)) {
				
				tapGO = checktap2 (Input.mousePosition);// color button just tapped
				
				if (tapGO) {
					
					if (LayerMask.LayerToName (tapGO.layer) == "hud") {
						hilite(tapGO);
						if (tapGO.name == "hudbtnFireLeft") {
							
							if (doubleTapPendingLeft) {
								//double tap
								doubleTapPendingLeft = false;
								doubleTapCountLeft = Time.time;
								lolite(tapGO);
								//fire
								tapbutton (tapGO.name);
								
								
							} else {
								//first tap
								
								doubleTapPendingLeft=true;
								doubleTapCountLeft=Time.time+doubleTapTime;
								
							}
						}
						if (tapGO.name == "hudbtnFireRight") {
							
							if (doubleTapPendingRight) {
								//double tap
								doubleTapPendingRight = false;
								doubleTapCountRight = Time.time;
								lolite(tapGO);
								//fire
								tapbutton (tapGO.name);
								
								
							} else {
								//first tap
								doubleTapPendingRight=true;
								doubleTapCountRight=Time.time+doubleTapTime;
							}
						}
					}
				} 
				
			}
				
			if (Input.GetMouseButtonUp (0)) {
				tapGO = checktap2 (Input.mousePosition);
				if (tapGO) {
					
					if (LayerMask.LayerToName (tapGO.layer) == "hud") {
						lolite (tapGO);
						if (tapGO.name != "hudbtnFireLeft" && tapGO.name != "hudbtnFireRight") {
							tapbutton (tapGO.name);
							
						}
					}
				}
					
				
			}
			
			
		}
	}

	
	/// <summary>
	/// Fails quietly while the tube is cooling down or out of ammo. The left tube fires homing
	/// torpedo2 at a target and the right fires torpedo1 with no target. Each shot reduces the ammo
	/// through PlayerManager and restarts that tube's cooldown.
	/// </summary>
	void fireTorpedo(string tube){
		if(tube=="left" && coolDownLeft > 0f){return;}
		if(tube=="right" && coolDownRight > 0f){return;}
		print ("gamemanager.fireTorpedo "+tube);
		if (tube == "left") {
			if (PlayerManager.instance.torpedo2 <=0 ) {return;}
			string ht = string.Empty;
			// A periscope lock wins; otherwise the nearest object in range is used.
			if (periscopeTarget != null) {ht = periscopeTarget.name;}
			else{
				ht = getHomingTarget ();				
			}
			// The left tube does not fire at all without a target, so it uses no ammo and starts
			// no cooldown.
			if (ht != string.Empty) {
				print ("homing target=" + ht);
				MissileMan.instance.playerFireTorpedo ("playerTorpedo", "torpedo2", subFirePointLeft.transform.position, player.transform.rotation, PhotonNetwork.player.ID, torpedoForce, ht);
				PlayerManager.instance.useTorpedo2 ();
				coolDownLeft = torpedoCoolDown;
			}else{
				print ("no homing target........");
			}
		} else {
			if (PlayerManager.instance.torpedo1 <= 0) {return;}
			print ("missileman="+MissileMan.instance+" player="+player+" firepoint="+subFirePointRight+" id="+PhotonNetwork.player.ID);
			// An empty target name sends the right torpedo unguided along the sub's heading.
			MissileMan.instance.playerFireTorpedo ("playerTorpedo", "torpedo1", subFirePointRight.transform.position, player.transform.rotation, PhotonNetwork.player.ID, torpedoForce,string.Empty);
			PlayerManager.instance.useTorpedo1 ();
			coolDownRight = torpedoCoolDown;
		}
	}
	void loliteButtonTween(GameObject btn){
		LeanTween.color (btn,loliteButtonColor, 2f);
	}
	//======================== PERISCOPE
	
	void showPeriscope() {
		// Switches to a first-person view: the camera stops following, is parented to the sub 1.2
		// up and 2.3 forward at field of view 50, and a coroutine starts checking for targets.
		subMode = "periscope";
		periscopeAimer.active = false;
		hudPeriscope.active = true;
		hudNonPeriscopeButtons.active=false;
		smoothfollow.target = null;
		cameraMain.transform.parent = player.transform;
		cameraMain.transform.rotation = player.transform.rotation;
		cameraMain.transform.localPosition = new Vector3 (0f, 1.2f, 2.3f);
		cameraMain.fieldOfView = 50f;
        // -- raycast for target
        StartCoroutine("periscopeRaycast");
	}
	
	
	/// <summary>
	/// Undoes showPeriscope: stops the target check, restores field of view 60 and the follow
	/// camera, and clears the lock so the left tube no longer homes on it.
	/// </summary>
	void hidePeriscope() {
        StopCoroutine("periscopeRaycast");
		subMode="normal";
		hudPeriscope.active = false;
		hudNonPeriscopeButtons.active=true;
		cameraMain.fieldOfView = 60f;
		cameraMain.transform.parent = null;

		smoothfollow.target = player.transform;

		periscopeText.text = string.Empty;
		periscopeTarget = null;
		periscopeSub.active = false;
	}
	
	
	/// <summary>
	/// Toggles between the exact steps of showPeriscope and hidePeriscope based on subMode.
	/// </summary>
	void togglePeriscope2() {
		if (subMode == "periscope") {
            StopCoroutine("periscopeRaycast");
			subMode="normal";
			hudPeriscope.active = false;
			hudNonPeriscopeButtons.active=true;
			cameraMain.fieldOfView = 60f;
			cameraMain.transform.parent = null;
			
			smoothfollow.target = player.transform;

			periscopeText.text=string.Empty;
			periscopeTarget=null;
			periscopeSub.active=false;
		} else {
			subMode="periscope";

			periscopeAimer.active = false;
			hudPeriscope.active = true;
			hudNonPeriscopeButtons.active=false;
			smoothfollow.target = null;
			cameraMain.transform.parent = player.transform;
			cameraMain.transform.rotation = player.transform.rotation;
			cameraMain.transform.localPosition = new Vector3 (0f, 1.2f, 2.3f);
			cameraMain.fieldOfView = 50f;
            // -- raycast for target
            StartCoroutine("periscopeRaycast");
		}
	}
	
	/// <summary>
	/// Only switches the main camera on or off; any other name does nothing.
	/// </summary>
	void switchcams(string thecam){
		switch (thecam) {
		case "main":
			cameraMain.gameObject.active = true;
			break;
		case "periscope":
			cameraMain.gameObject.active = false;
			break;
		}
	}
	
	/// <summary>
	/// Keeps the outside fog centred on the camera at y = 0 while above water and keeps the sound
	/// listener on the sub. It needs tr, so it runs only after initPlayer.
	/// </summary>
	void moveStuff(){
			//=================== camera FOG
    	if ( ! underwater) {
			outsideFog.transform.position = cameraMain.transform.position;
			outsideFog.transform.position = new Vector3 (outsideFog.transform.position.x, 0f, outsideFog.transform.position.z);
		}
		SoundManagerListener.transform.position = tr.position;
    }
	
	
	/// <summary>
	/// Steps zoom from 1 to 5 and back to 1. The field of view is 50 at step 1, otherwise 50 - 8 ×
	/// step, so step 2 is 34 and step 5 is 10. The click pitch rises as 0.8 + step/30.
	/// </summary>
	void zoomPeriscope() {
		periscopeZoom++;
		if (periscopeZoom > 5) {periscopeZoom = 1;}
		if (periscopeZoom == 1) {
			cameraMain.fieldOfView = 50;
		}else {cameraMain.fieldOfView = (50 - periscopeZoom * 8);}
		SoundManager.instance.playSound ("zoomPeriscope", Vector3.zero, 0.8f + periscopeZoom/30f, 0.4f, false, null);
	}
	
	/// <summary>
	/// Casts 1000 units forward from the left fire point on the aim layers. A hit locks the target
	/// and names it; a miss clears the lock, sets the text to dashes and hides the sub marker.
	/// </summary>
	void checkAimer() {
        RaycastHit h;
		        
		Vector3 fwd = subFirePointLeft.transform.TransformDirection(Vector3.forward) * 1000f;//max sighting distance
        if (Physics.Raycast(subFirePointLeft.transform.position, fwd, out h, 1000f,periscopeAimAtLayers)){
				periscopeAimer.active=true;
				showPeriscopeText(h.collider.gameObject);			
			
        } else {		
			periscopeAimer.active=false;
			periscopeText.text="- - -";
			periscopeTarget=null;
			periscopeSub.active=false;
		}
    }

    /// <summary>
    /// Re-checks the aim once every periscopeRaycastFrequency seconds by waiting and starting
    /// itself again; stopping it by name ends the chain.
    /// </summary>
    IEnumerator periscopeRaycast()
    {
        yield return new WaitForSeconds(periscopeRaycastFrequency);

        checkAimer();
        // StopCoroutine("periscopeRaycast") in hidePeriscope catches the running copy only when it
        // is stopped before this line starts the next one.
        StartCoroutine("periscopeRaycast");
    }
	
	
	// --------------------- set water/background, lights,sounds
	
    void setUnderwaterStuff() {
		//====================================== set underwater background, fog, sounds
		showunder=showabove=false;
		// Below the water line, the underwater loop and light fade are kept on every frame. A
		// crossing is flagged only if the previous state was above water.
		if (cameraMain.transform.position.y < cameraWaterLevel) {
			//sounds up
			SoundManager.instance.stopSoundEffects("surface");
			SoundManager.instance.playSoundEffects ("underwater", 0.8f, 0f);
			//=================== light color & intensity
			setUnderwaterColors ();
			if (!underwater) {
				showunder = true;
			}
		}
		
		// At or above the water line the surface loop plays; the crossing is flagged only if the
		// previous state was underwater.
		if (cameraMain.transform.position.y >= cameraWaterLevel) {
			//sounds up
			SoundManager.instance.stopSoundEffects("underwater");
			SoundManager.instance.playSoundEffects ("surface", 0.2f, 0f);
			if (underwater) {				
				showabove = true;
			}
		}
		// Fog and colours are rebuilt only on the frame of a crossing, after underwater has its
		// new value, because setFog and setColors branch on it.
		if(showunder){		
			underwater = true;
			if(showWaterParticles) {waterParticles.active = true; }	
			setFog ();
			setColors ();
		}
		if(showabove) {
			underwater=false;
			waterParticles.active = false;
			waterRays.active = false;
			setFog ();
			setColors ();
		}
		// The outside fog's showing is set again every frame, and water rays show only by day,
		// within 15 units of the surface and only when showWaterRays is on.
		if (!underwater) {
			if(showOutsideFog) {outsideFog.active = true;}
		} else {
			outsideFog.active = false;
			if (WeatherManager.instance.dayTime && showWaterRays) {
				if (tr.position.y > -15f) {
					waterRays.active = true;
					waterRays.transform.position = new Vector3(waterRays.transform.position.x,0f,waterRays.transform.position.z);

				} else {
					waterRays.active = false;
				}
			}
		}
	}
	/// <summary>
	/// Dims the main light with depth: intensity is 1.2 - |y|/100 clamped to 0.1 to 1.2. At y = -50
	/// it is 0.7, and at y = -150 the formula gives -0.3, clamped to 0.1.
	/// </summary>
	void setUnderwaterColors() {
		lightMain.intensity = Mathf.Clamp ((1.2f - Mathf.Abs (tr.position.y) / 100f), 0.1f, 1.2f);
	}
	/// <summary>
	/// Chooses light, camera background and fog colour from day or night and above or below water.
	/// Only the night cases set the ambient light, so by day it keeps whatever value it had.
	/// </summary>
	void setColors(){
		if (WeatherManager.instance.dayTime) {
			
			if (underwater) {
				// is under water
				lightMain.intensity = 1.2f;
				lightMain.color = seacolor;
				cameraMain.backgroundColor = seacolor;					
				RenderSettings.fogColor = seacolor;
				
			} else {
				// above water
				lightMain.intensity = 1.5f;
				lightMain.color = skycolor;
				cameraMain.backgroundColor = skycolor;					
				RenderSettings.fogColor = skycolor;
			}
		} else {
			// not daytime,
			
			if (underwater) {
				// is under water
				lightMain.intensity = 0.6f;
				lightMain.color = seacolor;
				cameraMain.backgroundColor = nightSeacolor;					
				RenderSettings.fogColor = nightSeacolor;
				
				RenderSettings.ambientLight = new Color(0.2f,0.2f,0.2f,1f);
			} else {
				// above water
				cameraMain.backgroundColor = nightSkycolor;					
				RenderSettings.fogColor = nightSkycolor;
				lightMain.color = nightSkycolor;
				lightMain.intensity = 1.0f;
				RenderSettings.ambientLight = new Color(0.2f,0.2f,0.2f,1f);					
			}
		}
	}
	
	
	void testSound() {
	}
	
	void testDead() {
		gameState = "dying";
		player.GetComponent<HoverStabilizer> ().enabled = false;
		player.GetComponent <subWakes>().enabled = false;
		Physics.gravity = new Vector3 (-0.1f, -1f, 0f);
		
		tr.eulerAngles = new Vector3 (tr.eulerAngles.x + 30, tr.eulerAngles.y, tr.eulerAngles.z);
		rb.AddForceAtPosition (new Vector3 (1f, 0f, 0f), tr.forward*2f, ForceMode.Force);
		rb.useGravity = true;
	}
	
	/// <summary>
	/// Shows the day or night water objects, sets the far mist's alpha to 0.8 by day or 0.2 by
	/// night, and swaps the ice wake material. The player sub needs a child at
	/// "subWake/wakeMainIce" with a ParticleSystem.
	/// </summary>
	void setDayNight(){
		if (WeatherManager.instance.dayTime) {
			waterLQday.active = true;
			waterLQnight.active = false;
			waterUnderDayTime.active = true;
			waterUnderNightTime.active = false;

			// The material's colour is read, changed and written back as a whole, since Color is a
			// struct and changing a copy's alpha alone has no effect.
			Color tmpcol = mistFar.GetComponent<Renderer>().material.color;
			tmpcol.a = 0.8f;
			mistFar.GetComponent<Renderer>().material.color = tmpcol;

			Transform wakeIce = player.transform.Find ("subWake/wakeMainIce");
			wakeIce.GetComponent<ParticleSystem>().GetComponent<Renderer>().material = iceWakeDay;
			
		} else {
			waterLQnight.active = true;
			
			waterUnderDayTime.active = false;
			waterUnderNightTime.active = true;
			waterLQday.active = false;


			
			Color tmpcol = mistFar.GetComponent<Renderer>().material.color;
			tmpcol.a = 0.2f;
			mistFar.GetComponent<Renderer>().material.color = tmpcol;

			Transform wakeIce = player.transform.Find("subWake/wakeMainIce");
			wakeIce.GetComponent<ParticleSystem>().GetComponent<Renderer>().material = iceWakeNight;
		}
	}	
	
	/// <summary>
	/// Sets fog distances for the four day, night, under and above cases. The camera's far clip is
	/// then set just past the fog end, so hidden geometry is not drawn.
	/// </summary>
	void setFog(){
		if (underwater) {
			if (WeatherManager.instance.dayTime) {
				RenderSettings.fogStartDistance = -33;
				RenderSettings.fogEndDistance = 333;
			} else {
				RenderSettings.fogStartDistance = -22;
				RenderSettings.fogEndDistance = 111;
			}
		
			// Linear fog uses fogEndDistance directly; for daytime underwater that is 333 + 5, a
			// far clip of 338. Exponential modes derive the clip from fogDensity.
			if(RenderSettings.fogMode == FogMode.Linear) {camclip = RenderSettings.fogEndDistance;}
			else if(RenderSettings.fogMode == FogMode.Exponential) {camclip = Mathf.Log(526.3158f) / RenderSettings.fogDensity;}
			else if(RenderSettings.fogMode == FogMode.ExponentialSquared) {camclip = Mathf.Sqrt(Mathf.Log(526.3158f)) / RenderSettings.fogDensity;}
			camclip += 5f;
			cameraMain.farClipPlane = camclip;
			outsideFogMainCamera.active = false;
			outsideFog.active = false;

		} else {
            if (WeatherManager.instance.dayTime) {
                RenderSettings.fogStartDistance = 11;
                RenderSettings.fogEndDistance = 444;
            } else {
                RenderSettings.fogStartDistance = -11;
                RenderSettings.fogEndDistance = 444;
            }			
			if(RenderSettings.fogMode == FogMode.Linear) {camclip = RenderSettings.fogEndDistance;}
			else if(RenderSettings.fogMode == FogMode.Exponential) {camclip = Mathf.Log(526.3158f) / RenderSettings.fogDensity;}
			else if(RenderSettings.fogMode == FogMode.ExponentialSquared) {camclip = Mathf.Sqrt(Mathf.Log(526.3158f)) / RenderSettings.fogDensity;}
			
			if (WeatherManager.instance.dayTime) {
				camclip += 10f;
			} else {
				camclip += 10f;
			}
			cameraMain.farClipPlane = camclip;

			outsideFogMainCamera.active = true;
			outsideFog.active = true;
		}
	}

	
	
	/// <summary>
	/// Shows high- or low-quality water and sets terrain detail density from the HQ field.
	/// applySettings later sets the same objects from the saved quality choice.
	/// </summary>
	void setQuality(){
		if (HQ) {
			waterHQ.active = true;
			waterLQ.active = false;
			Terrain.activeTerrain.detailObjectDensity = 0.9f;
		} else {
			waterHQ.active = false;
			waterLQ.active = true;
			Terrain.activeTerrain.detailObjectDensity = 0.1f;
		}
	}
	/// <summary>
	/// Each call flips between heavy fog and no fog through WeatherManager.
	/// </summary>
	void showFog() {
		hfog = !hfog;
		if (hfog) {
			WeatherManager.instance.setFogStyle("heavyFog");
		} else {
			WeatherManager.instance.setFogStyle("noMistNoFog");
		}
	}
	


	/// <summary>
	/// The highlight is the button's own renderer shown; untagged objects are never lit.
	/// </summary>
	void hilite(GameObject btn) {

		if (btn.tag != "Untagged") {
			btn.GetComponent<Renderer>().enabled = true;
		}
	}
	void lolite(GameObject btn) {
		btn.GetComponent<Renderer>().enabled = false;		
	}
	
	/// <summary>
	/// Hides the renderer of every cached button, checkbox and radio button, which clears all
	/// highlights.
	/// </summary>
	void loliteButtons() {
		foreach (GameObject btn in hudButtons) {
			btn.GetComponent<Renderer>().enabled = false;
		}

		foreach (GameObject btn in hudCheckboxes) {
			btn.GetComponent<Renderer>().enabled = false;
		}

		foreach (GameObject btn in hudRadioButtons) {
			btn.GetComponent<Renderer>().enabled = false;
		}

	}
	
	
	/// <summary>
	/// Marks a modal screen as open and shows it. The animation style is forced to "none" just
	/// before the switch, so the screen appears at once and the tween cases are not reached from
	/// here.
	/// </summary>
	void showScreen(GameObject thescreen){		
		modalScreens = true;



		aa.instance.ppHudAnimationStyle = "none";
		//==================================================================== SCREENS
		switch (aa.instance.ppHudAnimationStyle) {
		case "none":
			thescreen.active = true;
			// The dead screen fades in its banner and leaves time running; every other screen
			// freezes time if freezeTimeOnMenus is set.
			if (thescreen == hudscreenDead) {				
				LeanTween.alpha(hudbDead,1f,2f);			
			}
			else{
				freezeTime();
			}
			
			break;
		case "zoomRotateY":
			Time.timeScale = 1f;
			LeanTween.moveY (thescreen, -50f, 0.001f);
			thescreen.active = true;
			LeanTween.moveY (thescreen, 0f, 0.25f);
			LeanTween.rotateY (thescreen, 720f, 0.25f).setOnComplete (freezeTime);
			break;
		case "scaleUp":
			Time.timeScale = 1f;
			LeanTween.scale (thescreen, new Vector3(0.1f, 0.1f,0.1f), 0.001f);
			thescreen.active = true;
			LeanTween.scale (thescreen, new Vector3 (1f, 1f, 1f), 0.25f).setEase(LeanTweenType.easeOutQuad).setOnComplete (freezeTime);
			break;
		}

	}
	void hideScreen(GameObject thescreen){
		// Time is restored before any tween, since a tween would not advance while the time scale
		// is 0.
		Time.timeScale = 1f;

		switch (aa.instance.ppHudAnimationStyle) {
		case "none":
			returnToPlay ();
			break;
		case "zoomRotateY":
			LeanTween.moveY (thescreen, -50f, 0.25f);
			LeanTween.rotateY (thescreen, -720f, 0.25f).setOnComplete (returnToPlay);
			break;
		case "scaleUp":
			LeanTween.scale (thescreen, new Vector3(0.1f, 0.1f,0.1f), 0.25f).setOnComplete (returnToPlay);
			break;
		}
	}
	/// <summary>
	/// Closing any screen goes back to "playing", which hides all screens and shows the controls
	/// again.
	/// </summary>
	void returnToPlay(){
		setgameState ("playing");
	}
	
	void setSubSpeed() {
		if (aa.instance.ppsubSpeed == 1) {
			forwardSpeed *= 2f;
			diveSpeed *= 1.5f;
			rotateSpeed *= 1.5f;
			
		}
		
	}

	/// <summary>
	/// While radar is on, the radar camera is placed every timeRadar seconds above the main camera
	/// at radarHeight, turned to the sub's heading. When off, the camera is disabled and the timer
	/// reset.
	/// </summary>
	void showRadar() {
		if (radar) {
			
			if(Time.time > timeRadarCount){
				Quaternion rotation = Quaternion.Euler(0, tr.rotation.eulerAngles.y, 0);
				cameraRadar.transform.rotation = rotation;
				cameraRadar.transform.position = new Vector3(cameraMain.transform.position.x,radarHeight,cameraMain.transform.position.z);
				
				cameraRadar.active = true;
				timeRadarCount = Time.time + timeRadar;
			}
			
			
		} else {
			cameraRadar.active = false;
			timeRadarCount = 0f;
		}
	}
	
	
	
	/// <summary>
	/// At most once per depthCheckTime seconds, casts 1000 units along the sub's local down on
	/// layer 8 only and stores the hit distance.
	/// </summary>
	void checkDepth (){
		if(Time.time > depthCheckTimeCount){
			int layerMask = (1<<8);
			depthCheckTimeCount = Time.time + depthCheckTime;
			RaycastHit h;
			Vector3 fwd = tr.TransformDirection(-Vector3.up) * 1000f;//max sighting distance
			if (Physics.Raycast (tr.position, fwd, out h, 1000f, layerMask)) {
				depthToBottom = h.distance;
			}
		}
	}
	
	/// <summary>
	/// Syncs each known checkbox, matched by object name, to its saved aa.instance value;
	/// checkboxes with other names are left alone.
	/// </summary>
	void initSettingsScreen(){
		foreach (GameObject cb in hudCheckboxes) {
			if(cb.name=="cbGraphicsQuality"){
					cb.GetComponent<hudCheckbox>().setChecked(aa.instance.ppgraphicsQuality);
					
			}
			if (cb.name == "cbGuagesOn") {
					cb.GetComponent<hudCheckbox>().setChecked(aa.instance.ppguagesOn);
			}
			if (cb.name == "cbHudOn") {
					cb.GetComponent<hudCheckbox>().setChecked(aa.instance.pphudOn);
					
			}
			if (cb.name == "cbWeaponsOn") {
					cb.GetComponent<hudCheckbox>().setChecked(aa.instance.ppweaponsOn);
					
			}
			if (cb.name == "cbSoundOn") {
					cb.GetComponent<hudCheckbox>().setChecked(aa.instance.ppsoundOn);
					
			}
		}
	}
	
	/// <summary>
	/// Writes each known checkbox back to its aa.instance value as 1 or 0, then applies and saves
	/// them all through applySettings.
	/// </summary>
	void saveSettings(){
		foreach (GameObject cb in hudCheckboxes) {

			if(cb.name=="cbGraphicsQuality"){					
				if(cb.GetComponent<hudCheckbox>().isChecked){aa.instance.ppgraphicsQuality=1;}else{aa.instance.ppgraphicsQuality=0;}
				print("aa.instance.ppgraphicsQuality="+aa.instance.ppgraphicsQuality);
			}
			if (cb.name == "cbGuagesOn") {
				if(cb.GetComponent<hudCheckbox>().isChecked){aa.instance.ppguagesOn=1;}else{aa.instance.ppguagesOn=0;}				
			}
			if (cb.name == "cbHudOn") {
				if(cb.GetComponent<hudCheckbox>().isChecked){aa.instance.pphudOn=1;}else{aa.instance.pphudOn=0;}
					print("aa.instance.pphudOn="+aa.instance.pphudOn);
			}
			if (cb.name == "cbWeaponsOn") {
				if(cb.GetComponent<hudCheckbox>().isChecked){aa.instance.ppweaponsOn=1;}else{aa.instance.ppweaponsOn=0;}
					print("aa.instance.ppweaponsOn="+aa.instance.ppweaponsOn);
			}
			if (cb.name == "cbSoundOn") {
				if(cb.GetComponent<hudCheckbox>().isChecked){aa.instance.ppsoundOn=1;}else{aa.instance.ppsoundOn=0;}
			}
		}
		applySettings ();
	}
	
	/// <summary>
	/// Applies the saved settings to water quality, terrain detail and the HUD parts, then saves
	/// prefs and rebuilds day, night, fog and colours.
	/// </summary>
	void applySettings(){
		print ("applying settings");
		if (aa.instance.ppgraphicsQuality == 1) {
			waterHQ.active = true;
			waterLQ.active = false;
			Terrain.activeTerrain.detailObjectDensity = 0.8f;
		} else {
			waterHQ.active = false;
			waterLQ.active = true;
			Terrain.activeTerrain.detailObjectDensity = 0.1f;
		}
		if (aa.instance.pphudOn == 1) {
			hudControls.active = true;
		} else {			
			hudControls.active = false;
			// With the HUD off, gauges and weapons are forced off too, and that is what gets
			// saved.
			aa.instance.ppguagesOn = 0;
			aa.instance.ppweaponsOn = 0;
		}
		
		
		if (aa.instance.ppguagesOn == 1) {
			hudGui.active = true;
		} else {
			hudGui.active = false;
		}
		
		
		if (aa.instance.ppweaponsOn == 1) {
			hudFireLeft.active = true;
			hudFireRight.active = true;
		} else {			
			hudFireLeft.active = false;
			hudFireRight.active = false;
		}
		
		aa.instance.savePlayerPrefs ();
		
		setDayNight ();
		setFog ();
		setColors ();
	}
	
	/// <summary>
	/// With fastTest on, fixed test speeds replace the per-sub values; the else branch puts back a
	/// single fixed set of values for every sub.
	/// </summary>
	void setFast(){
		if (fastTest) {
			forwardSpeed = 1111f;
			
			rotateSpeed = 44f;
			diveSpeed = 5555f;
		} else {
			forwardSpeed = 150;//hoverstab
			rotateSpeed = 22;
			diveSpeed = 80;
		}
	} 
	
	//====== player states
	public void setPlayerState(string thestate){
		// Only "dead" starts anything else here; any other value just changes what Update lets the
		// player do.
		playerState=thestate;
		
		if (playerState == "dead") {
			setgameState("dead");
		}
	}
	public void StopSalvage()
	{
	  hudSalvage.active = false;
	}
	
	/// <summary>
	/// The bar's x scale is (salvageCount + 1) / 10, so a count of 4 gives half width and 9 gives
	/// full width.
	/// </summary>
	public void ShowSalvage(int salvageCount, string getSalvage)
	{
	  hudSalvage.active = true;
	  hudSalvageBar.transform.localScale = new Vector3((salvageCount + 1) / 10f, 1f, 1f);
	}
	
	/// <summary>
	/// Returns any leftover salvage objects to the pool and activates every networkShip present, so
	/// each new game starts with the ships again.
	/// </summary>
	void initShips (){
		GameObject[] salvage = GameObject.FindGameObjectsWithTag("salvage");
		foreach (GameObject sv in salvage) {
			ObjectPoolManager.DestroyPooled(sv);
		}	

		GameObject[] networknpos = GameObject.FindGameObjectsWithTag("shipNetwork");
		print ("creating local network NPOs..."+networknpos.Length);
		foreach (GameObject net in networknpos) {
			net.GetComponent<networkShip>().activate();
		}
	}

	/// <summary>
	/// Saves the sub info straight away, then shows the dead screen after a one-second delay.
	/// </summary>
	public void youAreDead() {	
		PlayerManager.instance.setSavedSubInfo ();
		
		print ("!!!!!! PLAYER ID" + PhotonNetwork.player.ID + " IS DEAD !!!!!!!!!!!!");
		StartCoroutine ("showDead");
	}

	IEnumerator showDead() {
		
		print ("xxxxxxxxxxxxxxx corutine dead");
		// The wait lets the death play out before the dead screen and its sounds replace the HUD.
		yield return new WaitForSeconds(1f);
		setgameState ("dead");	
		//======================time when hit webpane and can return to menu or restart
		deadTimeCount = Time.time + deadTime;
	}

	 
	/// <summary>
	/// Runs the action of whatever the HUD camera ray hits, on any layer, and reports whether
	/// anything was hit.
	/// </summary>
	bool tappedButton(Vector2 pos){
		tapGO = checktap2(pos);
		if (tapGO) {
			tapbutton (tapGO.name);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Keyboard axes give the base input; while the mouse button is held over a steering pad, the
	/// pad values replace them for that frame.
	/// </summary>
	void getInputWeb(){
		moveleftright = Input.GetAxis ("Horizontal");
		moveforwardreverse = Input.GetAxis ("Vertical");
		moveupdown = Input.GetAxis ("Dive");

		if (Input.GetMouseButtonDown(0)) {
			didTapButton = tappedButton(Input.mousePosition);	
		}
			
				// A new press places the pad under the pointer: the left half of the screen gets
				// the move pad and the right half the dive pad.
				if (Input.GetMouseButtonDown(0)) {
					if( Input.mousePosition.x<Screen.width/2){
						showSteeringLeft();
						outlinePosLeft = cameraHud.ScreenToWorldPoint(Input.mousePosition);
						outlinePosLeft.z = steerLeftOutline.transform.position.z;
						steerLeftOutline.transform.position = outlinePosLeft;
		
						outlinePosLeft.z = steerLeftPad.transform.position.z;
						steerLeftPad.transform.position = outlinePosLeft;
			}
			if( Input.mousePosition.x>=Screen.width/2){

				showSteeringRight();			
				outlinePosRight = cameraHud.ScreenToWorldPoint(Input.mousePosition);
				outlinePosRight.z = steerRightOutline.transform.position.z;
				steerRightOutline.transform.position = outlinePosRight;
		
				outlinePosRight.z = steerRightPad.transform.position.z;
				steerRightPad.transform.position = outlinePosRight;
			}
		}


				// While held, the offset from the pad's start is clamped to 1.5 world units and
				// divided by 1.5, so input runs from -1 to 1. Dragging 0.75 up gives 0.5, and
				// dragging 3 up clamps to 1.
				if (Input.GetMouseButton(0)) {
			if( Input.mousePosition.x<Screen.width/2){
				Vector3 pos1 = cameraHud.ScreenToWorldPoint(Input.mousePosition);
				pos1.z = steerLeftPad.transform.position.z;
				Vector3 newDir = pos1 - outlinePosLeft;				
				Vector3 newPos = outlinePosLeft + Vector3.ClampMagnitude(newDir,1.5f);
				moveforwardreverse = (newPos.y - steerLeftOutline.transform.position.y)/1.5f;
				moveleftright = (newPos.x - steerLeftOutline.transform.position.x)/1.5f;
				steerLeftPad.transform.position = Vector3.MoveTowards(steerLeftPad.transform.position, newPos, 10f*Time.deltaTime);
			}
			if( Input.mousePosition.x>=Screen.width/2){
				Vector3 pos1 = cameraHud.ScreenToWorldPoint(Input.mousePosition);
				pos1.z = steerRightPad.transform.position.z;
				// The dive pad's x is locked to its own position, so only vertical drag counts and
				// it drives only moveupdown.
				pos1.x = steerRightPad.transform.position.x;
				Vector3 newDir = pos1 - steerRightOutline.transform.position;	
				Vector3 newPos = steerRightOutline.transform.position + Vector3.ClampMagnitude(newDir,1.5f);
				newPos.z = steerRightPad.transform.position.z;
				moveupdown = (newPos.y - steerRightOutline.transform.position.y)/1.5f;
				steerRightPad.transform.position = Vector3.MoveTowards(steerRightPad.transform.position, newPos, 10f*Time.deltaTime);
			}
		}else {
			// On release the pads step back toward their start points and fade out or hide.
			steerLeftPad.transform.position = Vector3.MoveTowards(steerLeftPad.transform.position, outlinePosLeft, 2f*Time.deltaTime);
			steerRightPad.transform.position = Vector3.MoveTowards(steerRightPad.transform.position, outlinePosRight, 2f*Time.deltaTime);
			
			hideSteeringLeft();
			hideSteeringRight();
		}				
	}


	
	/// <summary>
	/// Touch version of the pad steering. Each pad follows only the finger that started it, tracked
	/// by finger id, so two thumbs can steer and dive at once.
	/// </summary>
	void getInputAndroid(){
		if (Input.touchCount == 0) {
			return;
		} else {
			foreach (Touch t in Input.touches) {
				if(t.phase == TouchPhase.Began){
					didTapButton = tappedButton(t.position);
				}
				if (t.phase == TouchPhase.Began) {
					if( t.position.x<Screen.width/2){
						showSteeringLeft();

						leftFingerId=t.fingerId;
						outlinePosLeft = cameraHud.ScreenToWorldPoint(t.position);
						outlinePosLeft.z = steerLeftOutline.transform.position.z;
						steerLeftOutline.transform.position = outlinePosLeft;
						outlinePosLeft.z = steerLeftPad.transform.position.z;
						steerLeftPad.transform.position = outlinePosLeft;
					}
					if( t.position.x>=Screen.width/2){
						rightFingerId=t.fingerId;
						showSteeringRight();

						outlinePosRight = cameraHud.ScreenToWorldPoint(t.position);
						outlinePosRight.z = steerRightOutline.transform.position.z;
						steerRightOutline.transform.position = outlinePosRight;

						outlinePosRight.z = steerRightPad.transform.position.z;
						steerRightPad.transform.position = outlinePosRight;
					}				
				}
				
				if(t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary){
					// A finger drifting across the screen's midline stops driving its pad, and
					// input for that side stays zero.
					if( t.position.x<Screen.width/2 && leftFingerId==t.fingerId){
						Vector3 pos1 = cameraHud.ScreenToWorldPoint(t.position);
						pos1.z = steerLeftPad.transform.position.z;
						Vector3 newDir = pos1 - outlinePosLeft;				
						Vector3 newPos = outlinePosLeft + Vector3.ClampMagnitude(newDir,1.5f);
						moveforwardreverse = (newPos.y - steerLeftOutline.transform.position.y)/1.5f;
						moveleftright = (newPos.x - steerLeftOutline.transform.position.x)/1.5f;
						steerLeftPad.transform.position = Vector3.MoveTowards(steerLeftPad.transform.position, newPos, 10f*Time.deltaTime);
					}
					if( t.position.x>=Screen.width/2 && rightFingerId == t.fingerId){
						Vector3 pos1 = cameraHud.ScreenToWorldPoint(t.position);
						pos1.z = steerRightPad.transform.position.z;
						pos1.x = steerRightPad.transform.position.x;
						Vector3 newDir = pos1 - steerRightOutline.transform.position;	
						Vector3 newPos = steerRightOutline.transform.position + Vector3.ClampMagnitude(newDir,1.5f);
						newPos.z = steerRightPad.transform.position.z;
						moveupdown = (newPos.y - steerRightOutline.transform.position.y)/1.5f;
						steerRightPad.transform.position = Vector3.MoveTowards(steerRightPad.transform.position, newPos, 10f*Time.deltaTime);
					}
				}
				
				// Lifting or cancelling a pad's finger returns and hides only that pad.
				if(t.phase == TouchPhase.Canceled || t.phase == TouchPhase.Ended){
					if(leftFingerId == t.fingerId){
						steerLeftPad.transform.position = Vector3.MoveTowards(steerLeftPad.transform.position, outlinePosLeft, 2f*Time.deltaTime);
						
						hideSteeringLeft();
					}
					if(rightFingerId == t.fingerId){
						steerRightPad.transform.position = Vector3.MoveTowards(steerRightPad.transform.position, outlinePosRight, 2f*Time.deltaTime);

						hideSteeringRight();
					}
				}
			}
		} //input.touchcount
	}
	//==================================================================== animate controls
	void showSteeringLeft(){
		// With animControls the pad is faded in over 0.01 s after any running fade is cancelled;
		// otherwise it is simply switched on.
		if (animControls) {
			LeanTween.cancel(steerLeftOutline);
			LeanTween.cancel(steerLeftPad);
			LeanTween.alpha (steerLeftOutline, 1f, 0.01f);
			LeanTween.alpha (steerLeftPad, 1f, 0.01f);
		} else {
			steerLeftOutline.active = true;
			steerLeftPad.active = true;
		}
	}
	void hideSteeringLeft(){
		if (animControls) {
			// A fade-out starts only if no tween is already running, so repeated hide calls do not
			// restart it.
			if (!LeanTween.isTweening (steerLeftOutline)) {
				LeanTween.alpha (steerLeftOutline, 0f, fadeControlTime);
			}
			if (!LeanTween.isTweening (steerLeftPad)) {
				LeanTween.alpha (steerLeftPad, 0f, fadeControlTime);
			}
		} else {
			steerLeftPad.active = false;
			steerLeftOutline.active = false;
		}
	}
	/// <summary>
	/// Right-pad version of showSteeringLeft.
	/// </summary>
	void showSteeringRight(){
		if (animControls) {
			LeanTween.cancel(steerRightOutline);
			LeanTween.cancel(steerRightPad);
			LeanTween.alpha (steerRightOutline, 1f, 0.01f);
			LeanTween.alpha (steerRightPad, 1f, 0.01f);
		} else {
			steerRightOutline.active = true;
			steerRightPad.active = true;
		}
	}
	
	/// <summary>
	/// Right-pad version of hideSteeringLeft.
	/// </summary>
	void hideSteeringRight(){
		if (animControls) {
			if (!LeanTween.isTweening (steerRightOutline)) {
				LeanTween.alpha (steerRightOutline, 0f, fadeControlTime);
			}
			if (!LeanTween.isTweening (steerRightPad)) {
				LeanTween.alpha (steerRightPad, 0f, fadeControlTime);
			}
		} else {
			steerRightPad.active = false;
			steerRightOutline.active = false;
		}
	}

	/// <summary>
	/// Finds colliders on the aim layers within 300 units of the sub and returns the name of the
	/// nearest one that is not the player object; an empty string means no target.
	/// </summary>
	string getHomingTarget () {
		Collider[] homingTargets = Physics.OverlapSphere (player.transform.position, 300f, periscopeAimAtLayers);
		if (homingTargets.Length != 0) {
			
			// Starting distance larger than any hit inside the 300 unit sphere, so the first valid
			// collider always becomes the closest.
			float closestDist = 1000000f;
			GameObject closestGO = null;
			foreach (Collider c in homingTargets) {
				float dist = Vector3.Distance (c.transform.position, player.transform.position);
				if (dist < closestDist) {
					if (c.gameObject != player.gameObject) {
						closestDist = dist;
						closestGO = c.gameObject;
					}
				}
			}
			if (closestGO == null) {
				
				return string.Empty;
			} else {
				return closestGO.name;
			}
		} else {
			print ("no homing targets in layer shperecast...");
			return string.Empty;
		}
	}

	/// <summary>
	/// Boosts add up and are capped at 400: two boosts of 250 give 400, not 500. Each call moves
	/// the expiry to speedBoostTime from now.
	/// </summary>
	public void speedBoost (int boost) {
		speedBoostAmount += boost;
		if (speedBoostAmount > 400f) {
			speedBoostAmount = 400f;
		}
		speedBoostTimeCount = Time.time + speedBoostTime;
		print ("MMMMMMMMMMMMMMMMMMMMMMMMMMM SPEED BOOST=" + speedBoostAmount);
	}

	void speedBoostOff () {
		speedBoostAmount = 0f;
	}

	/// <summary>
	/// Runs only once a player sub exists, because setDayNight finds a child of it.
	/// </summary>
	public void resetWeather() {
		if(player!=null){
			setFog ();
			setColors ();
			setDayNight ();
		}
	}

	//// ============================== IAP

	void purchaseSpecial(){
		print ("ppppppppppppppp gamemanager.purchaseSpecial()");
		// A request starts only if none is waiting; the flag stays set until one of the success or
		// failure callbacks clears it.
		if (!IABpurchasing) {
			IABpurchasing = true;
			OpenIABManager.instance.purchase("allsubswithammo","gamemanager");
		}
    }
	/// <summary>
	/// Sets the unlock list and adds torpedo stock to subs 4, 5 and 6, turning some of their extras
	/// on, then saves prefs.
	/// </summary>
	public void successPurchaseSpecial(string msg){

		print ("purchase success special: allsubswithammo");
		SoundManager.instance.playSound ("purchaseSucceed", Vector3.zero, 1f, 1f, false, null);
		
		aa.instance.ppsubsUnlocked = "123456";
		//--------
		aa.instance.ppsub4_torp1 += 1000;
		aa.instance.ppsub4_torp2 += 500;
		aa.instance.ppsub4_extr1 = 1;
		aa.instance.ppsub4_extr2 = 0;
		//--------
		aa.instance.ppsub5_torp1 += 1000;
		aa.instance.ppsub5_torp2 += 500;
		aa.instance.ppsub5_extr1 = 1;
		aa.instance.ppsub5_extr2 = 0;
		//--------
		aa.instance.ppsub6_torp1 += 2000;
		aa.instance.ppsub6_torp2 += 1000;
		aa.instance.ppsub6_extr1 = 1;
		aa.instance.ppsub6_extr2 = 1;
		//--------
		aa.instance.savePlayerPrefs ();

		IABpurchasing = false;
	}
	/// <summary>
	/// Clears the purchase lock so another purchase can start.
	/// </summary>
	public void failPurchaseSpecial(string msg){
		print ("ppppppppppppppppppp purchase special failure=");
		print ("error="+msg);
		IABpurchasing = false;
		SoundManager.instance.playSound ("purchaseFail", Vector3.zero, 1f, 1f, false, null);
	}

	void purchase2000(){
		print ("ppppppppppppppp gamemanager.purchase2000()");
		if (!IABpurchasing) {
			IABpurchasing = true;
			OpenIABManager.instance.purchase("torpedo_standard_2000","gamemanager");
		}
	}
	/// <summary>
	/// Adds to the current sub's standard torpedoes through PlayerManager, saves them and updates
	/// the HUD count.
	/// </summary>
	public void successPurchase2000(string msg){
		print ("purchase success 2000");
		SoundManager.instance.playSound ("purchaseSucceed", Vector3.zero, 1f, 1f, false, null);
		PlayerManager.instance.torpedo1 += 2000;
		PlayerManager.instance.setSavedSubInfo();
		PlayerManager.instance.showHudTorpedos ();
		print ("xxx gamemanager purchase2000 aa.instance.torp1="+aa.instance.ppsub1_torp1+" playermanager torp1="+PlayerManager.instance.torpedo1);
		IABpurchasing = false;	
	}
	public void failPurchase2000(string msg){
		print ("ppppppppppppppppppp purchase 2000 failure=");
		print ("error="+msg);
		IABpurchasing = false;
		SoundManager.instance.playSound ("purchaseFail", Vector3.zero, 1f, 1f, false, null);

	}

	void purchase1000(){
		print ("ppppppppppppppp gamemanager.purchase1000()");
		if (!IABpurchasing) {
			IABpurchasing = true;
			OpenIABManager.instance.purchase("torpedo_homing_1000","gamemanager");
		}
    }
	/// <summary>
	/// Adds to the current sub's homing torpedoes through PlayerManager, saves them and updates the
	/// HUD count.
	/// </summary>
	public void successPurchase1000(string msg){
		print ("purchase success 1000");
		SoundManager.instance.playSound ("purchaseSucceed", Vector3.zero, 1f, 1f, false, null);
		PlayerManager.instance.torpedo2 += 1000;
		PlayerManager.instance.setSavedSubInfo();
		PlayerManager.instance.showHudTorpedos();
		IABpurchasing = false;
	}
	public void failPurchase1000(string msg){
		print ("ppppppppppppppppppp purchase 1000 failure=");
		print ("error="+msg);
		IABpurchasing = false;
		SoundManager.instance.playSound ("purchaseFail", Vector3.zero, 1f, 1f, false, null);
	}
	///// =============================IAP


	//==================== periscope text name
	void showPeriscopeText(GameObject go ) {
		// Names the target by the first matching part of its name, in a set order and
		// case-sensitive. A player target shows its Photon owner's "nickname" property and the sub
		// marker. An object matching no case keeps the old text but still becomes the lock.
		periscopeSub.active = false;
		if(go.name.IndexOf("destroyer")!=-1){
			periscopeText.text="Destroyer";	
		}else if(go.name.IndexOf("Cruiser")!=-1){
			periscopeText.text="Cruiser";
		}else if(go.name.IndexOf("Fish")!=-1){
			periscopeText.text="Fish boat";
		}else if(go.name.IndexOf("Cargo")!=-1){
			periscopeText.text="Cargo ship";
		}else if(go.name.IndexOf("player")!=-1){
			PhotonPlayer op = go.GetComponent<PhotonView>().owner;
			periscopeText.text = (string)op.customProperties["nickname"];
			periscopeSub.active=true;
		}

		periscopeTarget = go;
		SoundManager.instance.playSound ("aimOnTarget", Vector3.zero, 1f, 0.6f, false, null);
		
	}


	void OnPhotonPlayerDisconnected(PhotonPlayer oldPlayer){
       		print ("GameManager.OnPhotonPlayerDisconnected...");
		PlayerManager.instance.showOldPlayer (oldPlayer);
        }

	/// <summary>
	/// Only the master client reacts when someone else joins, by sending the weather again so the
	/// newcomer matches the room.
	/// </summary>
	void OnPhotonPlayerConnected(PhotonPlayer thePlayer){
		print ("GameManager.OnPhotonPlayerConnected, player="+thePlayer.ID);
		if (thePlayer.ID != PhotonNetwork.player.ID && PhotonNetwork.isMasterClient) {
			//somebody else joined, send data for spectate.
			WeatherManager.instance.refreshWeather();
		}	
		print ("new player connected...");
	}

	/// <summary>
	/// Clears the ad flag only; the replay itself is started elsewhere.
	/// </summary>
	public void OnFinishedWatchingAdReplay(){
		showingAd = false;
	}

	void loadMenu() {
		print("loadmenu");
		Application.LoadLevel("menu2");
	}
	
	/// <summary>
	/// Multiplayer keeps trying to connect until the lobby is joined. Single player goes offline or
	/// leaves any room, then creates a room named "solo". In both cases OnJoinedRoom continues the
	/// start.
	/// </summary>
	void initPhoton(){
		print ("GameManager.initPhoton..");

		print ("aa.instance.gameVersion="+aa.instance.gameVersion);
		print ("aa.instance.gameMode="+aa.instance.gameMode);
		print ("aa.instance.photonIntent="+aa.instance.photonIntent);
		print ("aa.instance.photonRoomName="+aa.instance.photonRoomName);

		// multi is read later by OnJoinedLobby to decide whether to act on the lobby.
		multi = aa.instance.gameMode == "MultiPlayer";

		if (aa.instance.gameMode == "MultiPlayer") {

			StartCoroutine ("connectToPhoton");

		} else {//singleplayer
			
			if (PhotonNetwork.connected) {
				print ("x connected");
				if (PhotonNetwork.inRoom) {
					print ("x in room");
					PhotonNetwork.LeaveRoom();
				}
			} else {
				print ("x not connected");
				if (PhotonNetwork.inRoom) {
					print ("x in room");
					PhotonNetwork.LeaveRoom();
				} else if (gameState != "replaying2") { //don't set offlinemode again if already connected before
					// Offline mode is not set again during "replaying2"; OnConnectedToPhoton sets
					// it in that case.
					PhotonNetwork.offlineMode = true;
				}
			}
			
			
			
			PhotonNetwork.CreateRoom("solo");
			print ("x create roomed?");
		}
		
	}

	/// <summary>
	/// Logs connection, room, player and count details; it changes no state.
	/// </summary>
	void checknetwork(){
		print ("xxxxxxxxx network check:");
		print ("connected="+PhotonNetwork.connected);			
		print ("connectedandready="+PhotonNetwork.connectedAndReady);

		print ("offlineMode="+PhotonNetwork.offlineMode);			
		print ("connectedandready="+PhotonNetwork.connectedAndReady);			


		if (PhotonNetwork.inRoom){
			print (" we are in room :"+PhotonNetwork.inRoom+" room name="+PhotonNetwork.room.name);			

			// ======================== shows players already in room
			foreach (PhotonPlayer p in PhotonNetwork.playerList) {
				print ("  -->  player "+p.name+", ID="+p.ID);
			}

		}			
		
		print ("isMasterClient="+PhotonNetwork.isMasterClient);				
		print ("isMessageQueueRunning="+PhotonNetwork.isMessageQueueRunning);				
		print ("countOfPlayers="+PhotonNetwork.countOfPlayers);				
		print ("countOfPlayerinRooms="+PhotonNetwork.countOfPlayersInRooms);			
		
		print ("xxxxxxxxxxx end network check=====");
	}
	
	/// <summary>
	/// While not connected, asks Photon to connect, waits a second and restarts itself, adding one
	/// to connectTrys each time. OnJoinedLobby or the fallback to single player stops it by name.
	/// </summary>
	IEnumerator connectToPhoton(){
		print ("GameManager.connectToPhoton..."+aa.instance.PUNgameVersion);
		if (!PhotonNetwork.connected) {
			connectTrys++;
			PhotonNetwork.ConnectUsingSettings(aa.instance.PUNgameVersion);
			yield return new WaitForSeconds(1f);
			StartCoroutine("connectToPhoton");
		}
	}


	void OnCreatedRoom(){
		print ("GameManager.OnCreatedRoom..."+PhotonNetwork.room.name);	
	}

	void OnPhotonCreateRoomFailed () {
		print ("GameManager.OnPhotonCreateRoomFailed...");	
	}

	/// <summary>
	/// Photon's room-joined callback; the rest of the game setup starts from here.
	/// </summary>
	void OnJoinedRoom(){
		print ("GameManager.OnJoinedRoom...");				
		OnPhotonInitSuccess();
	}

	void OnLeftRoom(){
		print ("GameManager.OnLeftRoom...");				
	}


	void OnPhotonJoinRoomFailed(){
		print ("GameManager.OnPhotonJoinRoomFailed...");				
	}

	/// <summary>
	/// In multiplayer the connect retries stop here and the chosen room intent runs. In single
	/// player nothing happens, since the solo room is created directly.
	/// </summary>
	void OnJoinedLobby() {
		print ("GameManager.OnJoinedLobby...");
		if (multi) {
			StopCoroutine ("connectToPhoton");
			doPhotonIntent ();
		} else {
			print ("GameManager.OnJoinedLobby...what to do if single player?");
		}
	}

	/// <summary>
	/// "create room" and "join room" both use join-or-create with the saved name; "join random" may
	/// fail, and then OnPhotonRandomJoinFailed creates a room.
	/// </summary>
	void doPhotonIntent() {
		print ("GameManager.doPhotonIntent...");
		switch (aa.instance.photonIntent) {
		case "create room":
			joinOrCreateRoom();
			break;
		case "join room":
			joinOrCreateRoom();
			break;
		case "join random":
			PhotonNetwork.JoinRandomRoom();
			break;
		}

	}


	/// <summary>
	/// Rooms hold up to 10 players and carry a "daynight" property set to "day", listed in the
	/// lobby. An empty saved room name is replaced with a random one first.
	/// </summary>
	void joinOrCreateRoom() {
		print ("GameManager.joinOrCreateRoom...");
		RoomOptions rOptions = new RoomOptions();
		rOptions.maxPlayers = 10;
		rOptions.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
		rOptions.customRoomProperties.Add ("daynight", "day");
		rOptions.customRoomPropertiesForLobby = new string[] {"daynight"};
		if (aa.instance.photonRoomName == string.Empty) aa.instance.photonRoomName = aa.instance.RandRoomName();
        PhotonNetwork.JoinOrCreateRoom
        (aa.instance.photonRoomName, rOptions, TypedLobby.Default);
	}

	void OnLeftLobby(){
		print ("GameManager.OnLeftLobby...");
	}

	void OnConnectedToMaster(){
		print ("GameManager.OnConnectedToMaster...");
	}

	/// <summary>
	/// During "replaying2", connecting to Photon switches to offline mode and creates the solo
	/// room.
	/// </summary>
	void OnConnectedToPhoton(){
		print ("GameManager.OnConnectedToPhoton...");
		if (gameState == "replaying2") {
			print ("OnConnectedToPhoton..replaying");
			PhotonNetwork.offlineMode = true;
			PhotonNetwork.CreateRoom("solo");
			checknetwork();
		}
	}

	/// <summary>
	/// When no room is open to join at random, one is joined or created with the saved or random
	/// name.
	/// </summary>
	void OnPhotonRandomJoinFailed() {
		print ("GameManager.OnPhotonRandomJoinFailed");
		print ("Gamemanager: no random rooms to join, try to create one...");
		joinOrCreateRoom();
	}
	
	void OnPhotonMaxCccuReached() { 
		print ("GameManager.OnPhotonMaxCccuReached");		
	}
	
	void OnConnectionFail(DisconnectCause cause) {
		print("GameManager.OnConnectionFail...cause:" + cause);
	}
	
	void OnFailedToConnectToPhoton(DisconnectCause cause) {
		print("GameManager.FailedToConnectToPhoton...cause:" + cause);
	}

	
	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
		print ("GameManager.OnPhotonPlayerPropertiesChanged..."+playerAndUpdatedProps);	
	}

	void OnPhotonInstantiate(PhotonMessageInfo info) {
		print ("GameManager.OnPhotonInstantiate");
	}
	
	/// <summary>
	/// This client may now be master, so MasterManager gets the local ID again and the room display
	/// refreshes.
	/// </summary>
	void OnMasterClientSwitched(PhotonPlayer newmasterclient){
		print ("GameManager.OnMasterClientSwitched: "+newmasterclient);
		
		MasterManager.instance.setID(PhotonNetwork.player.ID);
		PlayerManager.instance.hudShowRoom();
	}

	/// <summary>
	/// Decides what a disconnect means. Menu load, replay and exit were each asked for, so each
	/// runs its next step. Otherwise a drop in play starts reconnecting, and too many failed tries
	/// while starting or reconnecting restart the game in single player.
	/// </summary>
	void OnDisconnectedFromPhoton() {
		print ("GameManager.OnDisconnectedFromPhoton..");
		// Set by loadMainMenu or killMasterClient before they disconnect.
		if (loadingMainMenu) {
			print("....................A");
			loadMenu();
		}else if (replaying) {
			// gameState is "replaying" here, so startpoint runs initPhoton again and a new game
			// builds once the room is joined.
			print("replaying, go to startpoint");
			startpoint();
		}else if (exiting) {
			exitGame();
		}else if (gameState != "reconnecting") {
			// Platforms other than "editor" and "android" do nothing further on an unexpected
			// drop.
			print("....................C");
			print ("disconnected, gameState="+gameState);
			if(platform=="editor"){
				// In the editor, losing focus first makes the drop end the game instead of
				// reconnecting.
				if(lostFocus){

					exitGame();
				}else if (gameState == "playing") {
					SoundManager.instance.playSound ("playerLeave", Vector3.zero, 1f, 1f, false, null);
					setgameState ("reconnecting");
				} else {
					print ("editor, disconnected,state=" + gameState + " connectTrys=" + connectTrys);
					// After more than 5 failed connects during start, the mode becomes offline
					// single player and startpoint starts again with "restarting single".
					if (gameState == "starting" && connectTrys > 5) {
						StopCoroutine ("connectToPhoton");
						aa.instance.gameMode = "SinglePlayer";
						aa.instance.photonIntent = "offline";
						gameState = "restarting single";
						connectTrys = 0;
						startpoint ();
					}
				}
			}else if(platform=="android"){
				// On Android any unexpected drop plays the leave sound and starts reconnecting.
				SoundManager.instance.playSound ("playerLeave", Vector3.zero, 1f, 1f, false, null);
				setgameState ("reconnecting");
			}
		}else{
			print ("Ondisconnected from photon, reconnecting...");
			// Already reconnecting: each further drop is counted, and after more than 5 tries the
			// game falls back to single player the same way.
			if (connectTrys > 5) {
				StopCoroutine ("connectToPhoton");
				aa.instance.gameMode = "SinglePlayer";
				aa.instance.photonIntent = "offline";
				gameState = "restarting single";
				connectTrys = 0;
				startpoint ();
			}
		}
	}
	

	
	
	/// <summary>
	/// Runs once until the next game clears the flag. While connected it only disconnects, and
	/// OnDisconnectedFromPhoton loads the menu; when not connected it loads the menu at once. Both
	/// game modes follow the same steps.
	/// </summary>
	public void loadMainMenu(){
		if(!loadingMainMenu){
			loadingMainMenu = true;
			print("loading main menu!");
			PlayerManager.instance.setSavedSubInfo();

			if (aa.instance.gameMode == "SinglePlayer") {
				if (PhotonNetwork.connected) {PhotonNetwork.Disconnect ();} 
				else {
					loadMenu ();											
				}
			} else {
				if (PhotonNetwork.connected) {PhotonNetwork.Disconnect ();} 
				else {
					loadMenu ();
				}
			}

		}
	}
	
	public void replayMission(){
		// Guarded so repeated taps start only one replay; initGame clears the flag when the new
		// game is built.
		if(!replaying){
			replaying = true;
			print("replaying!");
			PlayerManager.instance.setSavedSubInfo();
			hidehudscreens ();
			if (subMode == "periscope") { hidePeriscope (); periscopeActive = false; }
			SoundManager.instance.stopSoundEffects("SubDead");
			// The state is set before disconnecting so FixedUpdate stops controlling the sub and
			// the disconnect callback has the state it needs.
			gameState = "replaying";
			if (aa.instance.gameMode == "SinglePlayer") {
				print ("replaymission try to disconnect");
				gameState = "replaying";
				// Leaving and disconnecting hand control to OnDisconnectedFromPhoton, which sees
				// replaying and runs startpoint.
				PhotonNetwork.LeaveRoom();
				PhotonNetwork.Disconnect();
			} else {
				
				PhotonNetwork.LeaveRoom();
				PhotonNetwork.Disconnect ();
			}
		}
	}

	//// ==================================== IPHONE

	public void OnApplicationPause (bool pauseStatus)
	{
		
		print ("PPPPP OnApplicationPause=" + pauseStatus);
		// Pause events outside the "main" level are ignored.
		if (aa.instance.gameLevel != "main") {
			print ("pause on level=" + aa.instance.gameLevel);
			return;
		}
		if (pauseStatus) {

			// A pause is handled once until the app resumes.
			if (!isPaused) {
				isPaused = true;

				// On Android in multiplayer, a master client that is not buying or watching an ad
				// leaves the room and goes to the menu. Other Android players are paused if they
				// were playing.
				if (aa.instance.gameMode == "MultiPlayer" && aa.instance.platform == "android" && PhotonNetwork.isMasterClient && !IABpurchasing && !showingAd) {
					print ("KILL MASTER CLIENT ON PAUSE");
					killMasterClient ();
				}else if (platform == "android") {
					if (IABpurchasing || showingAd) {print ("...........game paused but showing ad...");}
					// -------------------------------------------------------- set game state
					if (gameState == "playing") {setgameState ("gamepaused");
					} else {
						print ("paused ???????? gamestate="+gameState);	
					}
				}
			}
		} else {//False=unpaused
			// Resuming only clears the flag and asks for ads; the player leaves the pause screen
			// by hand.
			isPaused = false;
            print ("OnApplicationPause=" + pauseStatus);
            AdController.showAds();
		}
	}
	/// <summary>
	/// Handles a loss of focus once, mirroring OnApplicationPause, and sets lostFocus for the
	/// disconnect handler. isFocus starts false, so a loss is acted on only after focus was gained
	/// once.
	/// </summary>
	void OnApplicationFocus (bool hasFocus)
	{
		print ("FFFFFFFFFFFFFFFFFFFF OnApplicationFocus=" + hasFocus);
		
		
		if (aa.instance.gameLevel != "main") {
			print ("pause on level=" + aa.instance.gameLevel);
			return;
		}
		
		if (!hasFocus) {
			if (isFocus) {
				// focus is lost
				isFocus = false;
				lostFocus = true;
				
				// Same master client rule as the pause handler.
				if (aa.instance.gameMode == "MultiPlayer" && aa.instance.platform == "android" && PhotonNetwork.isMasterClient && !IABpurchasing && !showingAd) {
					print ("KILL MASTER CLIETN ON LOST FOCUS");
					killMasterClient ();
				} else {
					
					
					if (platform == "android" && !showingAd && !IABpurchasing && gameState == "playing") {
						print ("Android-app lost focus........");
						//pause internal game					
						setgameState ("gamepaused");
					}
				}
			}
		}else {
			// Regaining focus clears lostFocus, so a later disconnect in the editor tries to
			// reconnect again.
			lostFocus = false;
			isFocus = true;
		}
	}
	/// <summary>
	/// If connected, saves the sub, tells MasterManager the master paused and disconnects; the
	/// flags set here send OnDisconnectedFromPhoton to the menu. If not connected, loads the menu
	/// straight away.
	/// </summary>
	void killMasterClient (){
		
		print ("KKKKKKKKKKKKKKKKKKKKKKKKKKKKK Kill master client");
		
		if (PhotonNetwork.connected) {
			PlayerManager.instance.setSavedSubInfo ();
			
			lostFocus = true;
			MasterManager.instance.masterPaused ();
			loadingMainMenu = true;
			
			PhotonNetwork.LeaveRoom();
			PhotonNetwork.Disconnect ();
		} else {
			loadMenu ();
		}
	}

	/// <summary>
	/// Clears lostFocus and gives MasterManager the local player ID again before play goes on.
	/// </summary>
	void resumePlayAfterPause(){
		print ("gamemanager.resumePlayAfterPause()");
		lostFocus = false;
		MasterManager.instance.setID(PhotonNetwork.player.ID);
	}
	
	void exitGame(){
		print ("exitGame.........................");


		// Adds this session's play time to the saved total before the sub info is saved and the
		// app quits.
		aa.instance.pptottimeplayed += Time.time - timeStarted;
		PlayerManager.instance.setSavedSubInfo ();


		hidehudscreens ();
		hudControls.active=false;


		Application.Quit ();
	}
	/// <summary>
	/// Clears the ad flag, then fades to black and quits.
	/// </summary>
	public void OnAdComplete_gamemanagerExit(){
		showingAd = false;
		fadeAndQuit ();
	}

	/// <summary>
	/// Quits only when the 1 s fade to black completes.
	/// </summary>
	void fadeAndQuit(){
		LeanTween.alpha (blackFader, 1f, 1f).setOnComplete (quit);
	}
	void quit() {
		print (">>>>>>>>>>>>>>>>> END OF GAME FROM GAMEMANAGER <<<<<<<<<<<<<<<<<<<<");
		Application.Quit ();
	}
	// ================================================= xtest
	void xxxtest() {
		print ("xxx ============== start test, torpedos ="+aa.instance.ppsub1_torp1);
	}
}
