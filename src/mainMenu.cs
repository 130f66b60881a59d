/*
 * Runs the main menu scene. After a boot check it plays a LeanTween intro, then runs a
 * string-keyed state machine (menustate). Each frame, Update uses that state to rebuild HUD
 * visibility and to send taps on "hud"-layer colliders to tapbutton. Photon connection attempts
 * are throttled, and lobby callbacks fill the arooms table that the multiplayer screens read. Sub
 * selection slides six sub models and info screens, with subTweening blocking navigation
 * mid-slide; locked subs start store purchases whose callbacks update aa.instance.ppsubsUnlocked.
 * Picking a sub stores the choice in aa.instance, shows an interstitial ad, and OnAdComplete_menu
 * then loads "terrain2".
 */
using UnityEngine;

using System.Collections;

using System;



public class mainMenu : MonoBehaviour

{

	

	/// <summary>
	/// Assigned to GUI.skin by each IMGUI window drawn from OnGUI.
	/// </summary>
	public GUISkin mySkin; 

	/// <summary>
	/// Set fully opaque at startup, then faded out over four seconds by introTween1 to reveal the
	/// scene.
	/// </summary>
	public GameObject blackFader;

	public GameObject txtSubZone;

	public GameObject txtKamchatka;

	public GameObject txtCyclops;

	/// <summary>
	/// Text edited in winEnterName; seeded from aa.instance.ppplayerName when the intro ends and
	/// written back by saveplayername.
	/// </summary>
	private string playername = string.Empty;

	private bool firstTime = true;

	

	public GameObject hudWeapons; 

	

	private AudioSource soundMorse;

	private AudioSource soundEngine;

	private AudioSource soundWind;

	

	

	// subs 

	public GameObject sub;  // hlt player sub for main menu

	public GameObject[] subs;

	public GameObject[] subScreens;

	public GameObject[] subsUnlocked;

	/// <summary>
	/// One-based sub number from 1 to 6; subs, subScreens and the per-sub data are read at index
	/// currentSub - 1.
	/// </summary>
	private int currentSub = 1;

	/// <summary>
	/// -1 means no sub has been slid into view yet, so showSub has nothing to slide away.
	/// </summary>
	private int prevSub = -1;

	public string[] subNames;

	public bool[] subLocks;

	/// <summary>
	/// True while a sub slide-in tween runs; goFwd and goBack ignore sub navigation until
	/// nextSubTweenComplete clears it.
	/// </summary>
	private bool subTweening;

	/// <summary>
	/// Sub number (4 to 6) being bought, read by successPurchaseSub to unlock it and grant its
	/// starting ammo.
	/// </summary>
	private int pendingSubPurchase;

	/// <summary>
	/// These four counts are filled by showSubData and drive the weapons HUD text and the
	/// extra-weapon icons.
	/// </summary>
	private int torp1;

	private int torp2;

	private int extr1;

	private int extr2;

	

	/// <summary>
	/// Handle from LoadLevelAsync, kept so the Load coroutine can yield on it.
	/// </summary>
	private AsyncOperation async;



	

	// multiplay vars

	public float tryConnectTime = 3f;

	/// <summary>
	/// Set in StartUp from Application.platform; only "android" selects touch input in
	/// getButtonClickSingle, and every other value, including empty for unlisted platforms, uses
	/// the mouse.
	/// </summary>
	string platform = string.Empty;

	public int skinsizer = 35;

	

	private bool btnCreateRoom;

	/// <summary>
	/// Cleared by the Solo button so Update stops calling tryToConnect.
	/// </summary>
	bool shouldTryToConnect = true;

	private bool btnJoinRandom;

	private bool connectFailed;

	string newRoomName = string.Empty;

	/// <summary>
	/// Either "single" or "multi"; goBack uses it to decide where backing out of the first sub
	/// leads.
	/// </summary>
	string playmode = "single";  // default to single

	private bool connectedToPhoton;

	/// <summary>
	/// Room table with rows of [name, player count as a string, "10"]; given 100 rows in StartUp,
	/// and getRooms stops filling when that length is reached.
	/// </summary>
	private string[,] arooms;

	/// <summary>
	/// Number of valid rows in arooms; rows at or beyond this index are ignored by the room lists.
	/// </summary>
	private int numrooms;

	/// <summary>
	/// Rooms with fewer than 10 players; a nonzero value decides whether the multi screen offers
	/// join buttons.
	/// </summary>
	private int numroomsavailable;

	private bool connectError;

	string activeRoomName = string.Empty;

	private bool newRoom;

	string connectionError = string.Empty;

	private int startPos = 100;

	/// <summary>
	/// Recentred on the current screen size by centerRectangle in StartUp.
	/// </summary>
	private Rect windowRect = new Rect(20f, 20f, 700f, 440f);

	

	

	// hud vars

	

	public GameObject hudSub4Buy;

	public GameObject hudSub5Buy;

	public GameObject hudSub6Buy;

	public GameObject hudFree123;

	public GameObject hudWeaponExtra1;

	public GameObject hudWeaponExtra2;

	public TextMesh hudTextTorpedo1;

	public TextMesh hudTextTorpedo2;

	public TextMesh hudTextGold;	

	public GameObject hudSpecialOffer;

	public GameObject hudscreenSelectSub;

	public GameObject hudscreenLoading;

	public GameObject hudscreenLoadingImg;

	public GameObject hudnetworkspinner;

	public GameObject btnSelectSub;

	public GameObject btnMultiEnabled;

	public GameObject btnMultiDisabled;

	public GameObject btnSolo;

	public GameObject hudscreenMultiButtons;

	public GameObject btnBack;

	public GameObject btnFwd;

	

	


	// bttns/screens/variables :-)

	private string tapButtonName = string.Empty;

	private string cscreen = "front";

	private string guistate = "none";

	/// <summary>
	/// Only the exact value "connected" enables the multiplayer button; any other value shows the
	/// disabled button and spinner and keeps Update retrying.
	/// </summary>
	private string networkstate = "trying to connect";

	/// <summary>
	/// Screen state that Update, OnGUI, showButtons, goFwd and goBack all switch on; values used
	/// include intro, start, multi, create new room, player name, viewing games, select sub,
	/// purchasing, purchasingSpecial, loading level and exiting.
	/// </summary>
	private string menustate = "intro";

	/// <summary>
	/// Time.time after which tryToConnect may make its next attempt.
	/// </summary>
	private float tryConnectTimeCount = 0f;

	string txtCreateRoomName = string.Empty;

	private bool buttonActive = true;

	public Camera cameraHud;

	public Camera cameraMain;

	public GameObject cameraMainGO;

	public Camera HUDcamera;

	private Ray touchRay;

	private RaycastHit touchHit;

	private Vector2 touchPosition;

	private RaycastHit hit;

	private float tapposx;

	private bool tap;

	private GameObject tapGO;

	/// <summary>
	/// Button under the pointer at press time; a tap fires only if the release lands on this same
	/// object.
	/// </summary>
	private GameObject tapPendingGO;

	/// <summary>
	/// All objects tagged "hudbtn", found once in StartUp; their renderers serve as the highlight
	/// toggled by hilite and loliteButtons.
	/// </summary>
	private GameObject[] hudButtons;

	private GameObject hudCon;

	private Color[] rcolors;

	public AudioSource[] soundSources;



	float originalWidth = 1024f; 

	float originalHeight = 768f;



	/// <summary>
	/// Lazy singleton: it reuses the cached s_Instance, otherwise searches the scene, and as a last
	/// resort creates a new GameObject carrying a fresh mainMenu and logs that.
	/// </summary>
	public static mainMenu instance

	{

		get

		{

			if (s_Instance == null)

			{

				s_Instance = FindObjectOfType (typeof(mainMenu)) as mainMenu;

			}

			

			if (s_Instance == null)

			{

				GameObject bob = new GameObject ("mainMenu");

				s_Instance = bob.AddComponent (typeof(mainMenu)) as mainMenu;

				Debug.Log ("Could not locate an mainMenu object.  AManager was Generated Automaticly.");

			}

			return s_Instance;

		}

	}

	private static mainMenu s_Instance = null;

	private Vector2 scrollPosition = Vector2.zero;





	/// <summary>
	/// Defers all setup to waitForBoot so StartUp only runs once the boot flag is ready.
	/// </summary>
	private void Start () {

		print ("mainMenu.Start()");

		StartCoroutine("waitForBoot");

	}



			

	/// <summary>
	/// Checks aa.instance.bootsequence; if it is not 1, it yields a zero-second wait and starts a
	/// fresh copy of itself by name, so the check repeats on later frames until StartUp runs.
	/// </summary>
	private IEnumerator waitForBoot()

	{

		print ("MenuManager.waitforboot()");

		if (aa.instance.bootsequence == 1)

		{			

			StopCoroutine("waitForBoot");

			StartUp();

		}

		else {

			yield return new WaitForSeconds (0f);

			StartCoroutine ("waitForBoot");

		}

	}





	/// <summary>
	/// The order matters: audio must exist before the volume tweens, and hudButtons must be found
	/// before loliteButtons and hideAll touch them. The method ends by starting the intro chain,
	/// which finally sets menustate to "start".
	/// </summary>
	public void StartUp () {	

		print (">>>> mainMenu.StartUp...");

		AdManager.instance.setupAds();

		

		// starting app resets timeScale here

		

		Time.timeScale = 1f;

		

		// Sources are taken by index, so this GameObject needs at least three AudioSource
		// components in the order wind, engine, morse.
		soundSources =  gameObject.GetComponents<AudioSource>();

		

		soundWind = soundSources[0];

		soundEngine = soundSources[1];

		soundMorse = soundSources[2];

		

		// All three loops start silent and are faded in by the value tweens below.
		soundWind.volume = 0f;

		soundEngine.volume = 0f;

		soundMorse.volume = 0f;

		

		soundWind.Play();

		soundEngine.Play();

		soundMorse.Play();

		

		// make sure we are off-line if we want ...

		if (PhotonNetwork.connected) {

			// Any earlier session is dropped and offline mode turned off, so later tryToConnect
			// calls make a fresh online connection.
			PhotonNetwork.Disconnect();  // leave always...

		}

		PhotonNetwork.offlineMode = false;

		

		// Near-instant tweens set the starting look: fader opaque and both title texts transparent
		// before introTween1 animates them.
		LeanTween.alpha (blackFader, 1, 0.001f);

		LeanTween.alpha (txtCyclops, 0, 0.01f);

		LeanTween.alpha (txtKamchatka, 0, 0.01f);

		

		hudButtons = GameObject.FindGameObjectsWithTag ("hudbtn");

		loliteButtons ();

		hideAll();

		

		// Parks all six subs off-screen at x = 32 and hides their info screens; subs and
		// subScreens must each hold at least six entries.
		resetSubs ();

		sub.active = true;

		

		// Starts the sub low at y = -3; introTween1 raises it to 0.3.
		sub.transform.position = new Vector3 (sub.transform.position.x, -3, -16);

		

		txtSubZone.active = true;

		

		hudWeapons.active = false;

		

		switch (Application.platform) 

		{

		case RuntimePlatform.WindowsEditor:

			platform = "windows";

			break;

		case RuntimePlatform.Android:

			platform = "android";

			break;

		case RuntimePlatform.OSXEditor:

			platform = "editor";

			break;

		}

		

		// Row 0 gets placeholder text, but numrooms stays 0 until getRooms runs, so no list shows
		// it.
		arooms = new string[100, 3];

		arooms [0, 0] = "room1";

		arooms [0, 1] = "2 players";

		

		// Example: a 700x440 rect on a 1024x768 screen is placed at x = 162, y = 164.
		windowRect = centerRectangle (windowRect);

		newRoomName = aa.instance.photonRoomName;

		aa.instance.gaScreen ("main menu");

		

		guistate = "none";

		networkstate = "trying to connect";

		tryConnectTimeCount = 0f;

		menustate = "intro";

		

		// Value tweens call the volume setters every frame: wind rises to 0.2 and engine and morse
		// rise to 1 over five seconds.
		LeanTween.value (gameObject, soundwindvolume, 0f, 0.2f, 5f);

		LeanTween.value (gameObject, soundenginevolume, 0f, 1f, 5f);

		LeanTween.value (gameObject, soundmorsevolume, 0f, 1f, 5f);

		

		introTween1 ();

	}

	//////////// end start

				

	private void OnGUI() {

		// Only these three states draw IMGUI text fields or buttons; every other screen is made of
		// 3D HUD objects switched by showButtons.
		switch (menustate)

		{

			case "player name":

				winEnterName();

				break;

			case "create new room":

				winCreateNewRoom();

				break;

			case "viewing games":

				winViewGames();

				break;

		}

		

	}	



	void Update() {

		

		// The early returns freeze the menu during the intro, level loading, store purchases and
		// exit. While the menu waits for a tween, store or ad callback, no buttons are refreshed
		// and no taps are handled.
		if (menustate == "exiting")

		{

			return;

		}

		if (menustate == "intro")

		{

			return;

		}

		if (menustate == "loading level")

		{

			return;

		}

		

		if (Input.GetKeyUp(KeyCode.Escape)) {

		}

		

		if (menustate == "purchasing")

		{

			return;

		}

		if (menustate == "purchasingSpecial")

		{

			return;

		}

		

		// Called every frame while disconnected; tryToConnect itself limits attempts to one per
		// tryConnectTime seconds.
		if (networkstate != "connected" && shouldTryToConnect)

		{

			tryToConnect();

		}

		else

		{				

		}

		

		// showButtons hides everything and then re-enables what the current state needs, so
		// visibility always follows menustate.
		showButtons();

		

		getButtonClickSingle();

		

		// play morses...

		if (UnityEngine.Random.Range(0, 1000) > 990)

		{

			// Random.Range(0, 1000) on ints returns 0 to 999, so only 991 to 999 pass, about 0.9%
			// of frames; playMorse skips the call if the clip is still playing.
			playMorse();

			// make sure it doesnt play over itself

			

		}

		

	} // update end



	

	/// <summary>
	/// Casts a ray from HUDcamera through the screen point, reaching at most 100 units, and returns
	/// the hit object or null.
	/// </summary>
	GameObject checktap(Vector2 touchPosition) {

		touchRay = HUDcamera.ScreenPointToRay(touchPosition);

		touchHit = new RaycastHit();

		if (Physics.Raycast(touchRay, out touchHit, 100f)) {

			return touchHit.collider.gameObject;

		}

		return null;

	}

	

	void winConnecting() {

		GUI.skin = mySkin;

	    GUI.Label (new Rect(160, 200, 500, 40), "Connecting to Submariner network...");

		

		print ("connecting to network...");

	}

	

	void winShowNumGames() {

		GUI.skin = mySkin;

		GUI.Label (new Rect(720, 400, 120, 60), numroomsavailable.ToString());

	}

	

	/// <summary>
	/// Lays rooms left to right as 300x200 buttons at x = i * 300 inside a horizontal scroll view.
	/// A room is joinable below 10 players; for example, count "3" shows "3/10 players", and
	/// clicking calls joinActiveRoom with its name. int.Parse relies on getRooms writing numeric
	/// counts for every row below numrooms.
	/// </summary>
	void winViewGames() {

		GUI.skin = mySkin;

    	int holeW = 300;

    	float holeH = 200;



       scrollPosition = GUI.BeginScrollView (

       new Rect (Screen.width / 6f, Screen.height / 2.5f, 

       Screen.width / 1.5f, Screen.height / 2f),

       scrollPosition, new Rect (0, 0, 1000 + (numrooms * holeW), 120),

       true, false);



		// loop holes/players, l 2 r

    	for (int i = 0; i < numrooms; i++)

    	{

         int playersInThisRoom = int.Parse(arooms[i,1]);

         GUI.color = Color.white;

         

         if (playersInThisRoom < 10) { 

            if (GUI.Button(new Rect(i * holeW, 0, holeW, holeH), arooms[i,0] +

            "\n" + arooms[i,1] + "/10 players"))

           {

                 		print ("clicked join opn " + arooms[i,0]);

                 		joinActiveRoom (arooms[i,0]);

           }

         }

         else {  // full

            GUI.Button (new Rect (i * holeW, 0, holeW, holeH), arooms[i,0] + " 10/10 FULL!");

         }

    	}

		GUI.EndScrollView ();

	}

	

	/// <summary>
	/// Shows a random-join button only when a room has space, then a scroll list numbered from 1,
	/// where full rooms are drawn but clicking them does nothing.
	/// </summary>
	void winMainOptions() {

		if (numrooms == 0)

		{

			GUI.Label(new Rect(160, 200, 500, 40), "No active games found...");

		}

		else

		{

			if (numroomsavailable > 0)

			{

				// rooms are available

		    	GUI.Label(new Rect(320, 82, 300, 40), "...or...");

		    	btnJoinRandom = GUI.Button(new Rect(100f, 120, 500, 70), "Join a Random Game");

		    	if (btnJoinRandom) 

				{

					joinRandomRoom ();

				}

			}

			else {  // no rooms available

			}

		

			GUI.Label(new Rect(240, 200, 300, 40), "..or Join an Active Game...");

		

			// -------------------

			// 	Server List Panel

			// -------------------

			scrollPosition = GUI.BeginScrollView (

			new Rect (100, 240, 500, 160),

			scrollPosition, new Rect (0, 0, 1000 + (numrooms * 200), 100),

			true, false);

		

			int holeW = 300;

			int holeH = 300;

			// loop holes/players, l 2 r

			for (int i = 0; i < numrooms; i++)

			{

				int playersInThisRoom = int.Parse(arooms[i,1]);

				if (playersInThisRoom < 10) { 

					if (GUI.Button(new Rect(i * holeW, 0, holeW, holeH), (i + 1).ToString() + ") " + arooms[i,0] + "   " + arooms[i,1] + "/10"))

					{

						joinActiveRoom (arooms[i,0]);

					}

				}

				else {  // full

					GUI.Button (new Rect (i * holeW, 0, holeW, holeH), (i + 1).ToString() + ") " + arooms[i,0] + " 10/10 FULL!");

				}

			}

		

			GUI.EndScrollView ();

		}

	}

	

	/// <summary>
	/// Sizes are fractions of the screen. For example, on 1024x768 the label is 409.6 wide at x =
	/// 307.2, y = 384. The field keeps at most 50 characters, and goFwd reads newRoomName.
	/// </summary>
	void winCreateNewRoom() {

		GUI.skin = mySkin;

		

		float sizeX = 0.4f;

		float sizeY = 0.2f;

		

		Rect r = new Rect(0, 0, 0, 0);

		

		r.x = Screen.width*(1f-sizeX)/2;

	    r.y = Screen.height*(1f-sizeY)/1.6f;

	   	r.width = Screen.width*sizeX;

	   	r.height = Screen.height*sizeY;

		

   		GUI.Label(r, "Create New Game");

		

		sizeX = 0.6f;

		sizeY = 0.15f;

		

		r.x = Screen.width*(1f-sizeX)/2;

	    r.y = Screen.height*(1f-sizeY)/1.3f;

	   	r.width = Screen.width*sizeX;

	   	r.height = Screen.height*sizeY;

		

		newRoomName = GUI.TextField(r,  newRoomName, 50);

		

	}

	

	

	/// <summary>
	/// Same layout as winCreateNewRoom; saveplayername reads playername when Fwd is tapped in this
	/// state.
	/// </summary>
	void winEnterName() {

		GUI.skin = mySkin;

		

		float sizeX = 0.4f;

		float sizeY = 0.2f;

		

		Rect r = new Rect(0, 0, 0, 0);

		

		r.x = Screen.width*(1f-sizeX)/2;

	    r.y = Screen.height*(1f-sizeY)/1.6f;

	   	r.width = Screen.width*sizeX;

	   	r.height = Screen.height*sizeY;

		

   		GUI.Label(r, "Enter your Name");

		

		sizeX = 0.6f;

		sizeY = 0.15f;

		

		r.x = Screen.width*(1f-sizeX)/2;

	    r.y = Screen.height*(1f-sizeY)/1.3f;

	   	r.width = Screen.width*sizeX;

	   	r.height = Screen.height*sizeY;

		

		playername = GUI.TextField(r,  playername, 50);

		

	}

	

	void winCreatingNewRoom() {

		GUI.skin = mySkin;

		GUI.Label (new Rect(270, 340, 550, 60), "Creating new game...");

	}

	

	void winSinglePlayer() {

	}

	

    void winJoiningRandomRoom(int windowID) {

		GUI.skin = mySkin;

		GUI.Label (new Rect(220, 200, 500, 40), "Finding a game to join...");

	}

	

	void winJoiningActiveRoom(int windowID) {

		GUI.skin = mySkin;

		GUI.Label (new Rect(200, 200, 500, 40), "Joining active game..." + activeRoomName);

	}

	

	void winLoadingMainLevel(int windowID) {

		GUI.skin = mySkin;

		GUI.Label (new Rect(290, 200, 500, 40), "Loading Game...");

	}

	

	void winConnectionError(int windowID) {

		GUI.skin = mySkin;

    	GUI.Label(new Rect(150, 200, 300, 40), "Sorry, connection error:");

		GUI.Label(new Rect(410, 200, 200, 40), connectionError);

    	GUI.Label(new Rect(240, 260, 300, 40), "Please try again later ");

		if(GUI.Button(new Rect(300, 320, 100, 70), "Exit")) {

			exitGame ();

		}

	}

	

	/// <summary>
	/// Only records intent in aa.instance and moves to name entry; nothing here joins a room.
	/// </summary>
	void joinRandomRoom() {

		// join a random game

		newRoom = false;

		aa.instance.gameMode = "MultiPlayer";

		aa.instance.photonIntent = "join random";

		playmode = "multi";

		menustate = "player name";

	}

	

	/// <summary>
	/// Like joinRandomRoom, but also stores the chosen room name in aa.instance.photonRoomName.
	/// </summary>
	void joinActiveRoom(string theroomName) {

		print ("intent joining active game " + theroomName);

		// join a specific game (by its name)

		newRoom = false;

		guistate = "joining active room";

		aa.instance.gameMode = "MultiPlayer";

		aa.instance.photonIntent = "join room";

		aa.instance.photonRoomName = theroomName;

		playmode = "multi";

		menustate = "player name";

	}

	

	/// <summary>
	/// Photon lobby callback: marking the network "connected" stops Update's retries and enables
	/// the multiplayer button, then the room table is filled.
	/// </summary>
	void OnJoinedLobby() {

		print ("connected to Photon...");

		networkstate = "connected";

		guistate = "connected-in lobby";

		connectedToPhoton = true;

		print ("OK...Joined Lobby");

		getRooms();

	}

	

	/// <summary>
	/// Stores the create-room intent and name, then moves on to name entry.
	/// </summary>
	void createRoom(string roomName) {

		newRoom = true;

		aa.instance.gameMode = "MultiPlayer";

		aa.instance.photonIntent = "create room";

		aa.instance.photonRoomName = roomName;

		playmode = "multi";

		menustate = "player name";

	}

	

	/// <summary>
	/// Persists the name, then opens sub selection at sub 1; resetSubs sets prevSub to -1 first so
	/// showSub has nothing to slide away.
	/// </summary>
	void saveplayername() {

		aa.instance.gameMode = "MultiPlayer";

		aa.instance.ppplayerName = playername;

		aa.instance.savePlayerPrefs ();

		menustate = "select sub";

		resetSubs ();

		showSub ("fwd");

	}



	/// <summary>
	/// Returns to the start screen; because networkstate is no longer "connected", Update resumes
	/// retrying if shouldTryToConnect is set.
	/// </summary>
	void OnConnectionFail() {

		print ("photon onconnectionfail");

		networkstate = "network connection error";

		connectionError = "network connection error";

		connectedToPhoton = false;

		menustate = "start";

	}



	public void OnReceivedRoomList() {

		print ("OnReceivedRoomList");

	}



	/// <summary>
	/// Every room-list update rebuilds the arooms table.
	/// </summary>
	void OnReceivedRoomListUpdate() {

		print ("OnReceivedRoomListUpdate");

		getRooms();

	}



	void OnConnectedToPhoton() {

		print ("OnConnectedToPhoton");

	}



	/// <summary>
	/// Same recovery as OnConnectionFail, with a different error text.
	/// </summary>
	void OnFailedToConnectToPhoton() {

		networkstate = "network connection error";

		connectionError = "could not connect to photon server";

		connectedToPhoton = false;

		print (networkstate);

		menustate = "start";

	}



	/// <summary>
	/// Rebuilds arooms from PhotonNetwork.GetRoomList, checking capacity before each write. For
	/// example, rooms holding 3 and 10 players give numrooms = 2 and numroomsavailable = 1. Rows
	/// left over from a longer earlier list stay in the array but fall beyond numrooms.
	/// </summary>
	void getRooms() {

		int numRoomsFound = 0;

		numroomsavailable = 0;

		RoomInfo[] ri = PhotonNetwork.GetRoomList();



		foreach (RoomInfo room in ri)

		{

			print ("Room=" + room.name + " , players=" + room.playerCount);

			if (numRoomsFound == arooms.GetLength(0)) break;

			arooms [numRoomsFound, 0] = room.name;

			arooms [numRoomsFound, 1] = room.playerCount.ToString ();

			arooms [numRoomsFound, 2] = "10";

			numRoomsFound = numRoomsFound + 1;

			if (room.playerCount < 10)

			{

				numroomsavailable = numroomsavailable + 1;

			}

		}

		numrooms = numRoomsFound;

	}

	

	/// <summary>
	/// Returns a copy of the rect with x and y set so it sits in the middle of the screen; the size
	/// is unchanged.
	/// </summary>
	private Rect centerRectangle(Rect someRect) {

		someRect.x = (Screen.width - someRect.width)/2;

		someRect.y = (Screen.height - someRect.height)/2;

		return someRect;

	}

	

	/// <summary>
	/// Blocks the calling thread, polling DateTime.Now in a loop until the given number of seconds
	/// has passed.
	/// </summary>
	public static void MyDelay(int seconds)

	{

		DateTime now = DateTime.Now;

		TimeSpan wait = TimeSpan.FromSeconds(seconds);



		DateTime then = now + wait;

		do { } while (DateTime.Now < then);

	}



	/// <summary>
	/// With a joinable room it shows the join, new and view buttons; otherwise it skips straight to
	/// the create-game screen.
	/// </summary>
	void showMultiScreen() {

		print ("showMultiScreen...");

		cscreen = "multi";

		menustate = "multi";

		btnMultiEnabled.active = false;

		btnMultiDisabled.active = false;

		btnSolo.active = false;

		btnFwd.active = false;

		btnBack.active = true;

		if (numroomsavailable > 0)

		{

			print ("should be showing buttons");

			hudscreenMultiButtons.active = true;

			return;

		}

		else {

			hudscreenMultiButtons.active = false;

			showNewGameScreen();

		}

	}



	/// <summary>
	/// Pre-fills the room-name field with aa.instance.RandRoomName so Fwd always has a name to
	/// submit.
	/// </summary>
	void showNewGameScreen() {

		print ("showing  newGameScreen, guistate=" + guistate);

		newRoomName = aa.instance.RandRoomName ();

		hudscreenMultiButtons.active = false;

		hudscreenMultiButtons.active = false;

		btnBack.active = true;

		btnFwd.active = true;

		menustate = "create new room";

	}



	void showViewGamesScreen() {

		print ("showViewGamesScreen...");

		menustate = "viewing games";

	}



	/// <summary>
	/// Fwd means different things per state: create new room leads to name entry, name entry leads
	/// to sub selection, and select sub advances one sub, clamped at 6.
	/// </summary>
	void goFwd() {

		switch (menustate)

		{

			case "create new room":

				createRoom (newRoomName);

				break;

			case "player name":

				saveplayername();

				break;

			case "select sub":

				if (!subTweening)

				{

					currentSub++;

					if (currentSub > 6)

					{

						currentSub = 6;

					}

					showSub ("fwd");

				}

				break;

		}

	}



	/// <summary>
	/// On the first sub, Back leaves selection: to start in single play or to name entry in
	/// multiplayer, parking all subs. On any other sub it steps back one.
	/// </summary>
	void goBack() {

		switch (menustate)

		{

			case "select sub":

				if (!subTweening)

				{

					if (currentSub == 1)

					{

						if (playmode == "single")

						{

							menustate = "start";

						}

						else {

							menustate = "player name";

						}

						resetSubs();

						prevSub = -1;

						currentSub = 1;

					}

					else

					{

						currentSub--;

						if (currentSub < 1) 

						{

							currentSub = 1;

						}

						showSub ("back");

					}

				}

				break;

			

			case "create new room":

				// Returns to multi only when a room is joinable; otherwise showButtons would send
				// the multi state straight back here.
				if (numroomsavailable > 0)

				{

					menustate = "multi";

				}

				else

				{

					menustate = "start";

				}

				break;

			case "player name":

				menustate = "multi";

				break;

			case "multi":

				menustate = "start";

				break;

			case "viewing games":

				menustate = "multi";

				break;

		}

	}





	// android vers

	void getButtonClickSingle() {

        // A tap is a press and release on the same "hud"-layer object. On Android each touch is
        // tracked by phase; on other platforms mouse button 0 is used instead.
        if (platform == "android") {

	        if (Input.touchCount > 0) {

	            foreach (Touch tap in Input.touches) {

	                if (tap.phase == TouchPhase.Began) {

						loliteButtons();

						tapPendingGO = null;

		        		tapGO = checktap2(tap.position);

						if (tapGO != null)

						{

							if (LayerMask.LayerToName(tapGO.layer) == "hud")

							{

								hilite(tapGO);

								tapPendingGO = tapGO;

							}

						}

					}

					if (tap.phase == TouchPhase.Ended) {

						loliteButtons();

						tapGO = checktap2(tap.position);

						if (tapGO != null 

							&& (LayerMask.LayerToName(tapGO.layer) == "hud")

						    && tapPendingGO == tapGO)

						{

							// Dispatch uses the GameObject name, so HUD button objects must be
							// named to match the tapbutton cases.
							tapbutton(tapGO.name);	

						}	

						tapPendingGO = null;

					}

	            }

	        }

	    }

		else {

			// this bit is for the editor

			if (Input.GetMouseButtonDown(0)) {

				tapGO = checktap2(Input.mousePosition);

				if (tapGO != null)

				{

					if (LayerMask.LayerToName(tapGO.layer) == "hud")

					{

						hilite(tapGO);

						tapPendingGO = tapGO;

					}

					else {

						tapPendingGO = null;

					}

				}

			} // getMouseBtn0Down



			if (Input.GetMouseButtonUp(0)) {

				loliteButtons();

				tapGO = checktap2(Input.mousePosition);

				if (tapGO != null 

					&& (LayerMask.LayerToName(tapGO.layer) == "hud")

				    && tapPendingGO == tapGO)

				{

					tapbutton(tapGO.name);	

				}	

				tapPendingGO = null;

			} // mouse button 0 up

        }

    }



	/// <summary>
	/// Last step of the intro chain: it hides the loading screens, makes a first connection
	/// attempt, loads the saved name, and sets "start" so Update begins handling the menu.
	/// </summary>
	public void introTweenCompleted () {

		print ("intro animation complete");

		hudscreenLoading.active = false;

		hudscreenLoadingImg.active = false;

		tryToConnect ();

		playername = aa.instance.ppplayerName;

		menustate = "start";

	}



	/// <summary>
	/// Casts an unlimited ray from cameraHud and returns the first collider hit on any layer;
	/// callers keep only "hud"-layer hits.
	/// </summary>
	GameObject checktap2(Vector2 touchPosition) {

		touchRay = cameraHud.ScreenPointToRay(touchPosition);

		if (Physics.Raycast(touchRay, out hit)) {

			return hit.collider.gameObject;

		}

		return null;

	}

	

	//======================================================

	//  TAP BUTTON 

	//======================================================

	void tapbutton(string thebutton) {

		switch (thebutton)

		{

		case "hudbtnGoogle":

			GoogleManager.instance.authenticate();

			break;

		case "hudbtnSelectSub":

			// An owned sub fades the sounds out, stores currentSub in aa.instance.ppcurrentSub,
			// freezes Update with "loading level" and starts loading. A locked sub starts a
			// purchase instead.
			if (subIsAvailable())

			{

				LeanTween.value (gameObject, soundwindvolume, 0.2f, 0f, 5f);

				LeanTween.value (gameObject, soundenginevolume, 1f, 0f, 5f);

				LeanTween.value (gameObject, soundmorsevolume, 1f, 0f, 5f);

				btnFwd.active = false;

				btnBack.active = false;

				hudWeapons.active = false;

				aa.instance.ppcurrentSub = currentSub;

				fadeSubInfoScreen ();

				menustate = "loading level";

				

				// disconnect if singleplayer

				if (PhotonNetwork.connected) {

					PhotonNetwork.Disconnect();  // leave always...

				}

				

				loadLevel();

			}

			else

			{

				purchaseSub();

			}

			break;

		case "hudbtnSpecial":

			purchaseSpecial();

			break;

		case "hudbtnMultiEnabled":

			playmode = "multi";

			aa.instance.gameMode = "MultiPlayer";

			showMultiScreen ();

			menustate = "multi";

			break;

		case "hudbtnSolo":

			// Solo turns off connection retries and records offline intent before going straight
			// to sub selection.
			shouldTryToConnect = false;  // don't bother with network

			playmode = "single";

			aa.instance.gameMode = "SinglePlayer";

			aa.instance.photonIntent = "offline";

			aa.instance.photonRoomName = "Solo Explorer";

			menustate = "select sub";

			resetSubs ();

			showSub ("fwd");

			break;

		case "hudbtnBack":

			goBack ();

			break;

		case "hudbtnFwd":

			goFwd ();

			break;

		case "hudbtnNewGame":

			aa.instance.gameMode = "MultiPlayer";

			showNewGameScreen ();

			break;

		case "hudbtnJoinGame":

			print ("join...");

			aa.instance.gameMode = "MultiPlayer";

			joinRandomRoom ();

			break;

		case "hudbtnViewGames":

			showViewGamesScreen();

			break;

		case "hudBtnResume":

			break;

		case "hudBtnExit":

			print ("APPLICATION QUIT!");

			exitGame();

			break;

		}

	}

	

	/// <summary>
	/// Timeline: the fader clears and the sub rises over four seconds, and the titles fade in after
	/// three. When the txtKamchatka fade-in ends, about five seconds in, introTween2 starts. Its
	/// fade-out ends about five seconds later, which calls introTween3 and makes the menu
	/// interactive.
	/// </summary>
	void introTween1() {

		LeanTween.alpha (blackFader, 0, 4).setEase(LeanTweenType.easeInQuad);

		LeanTween.moveY (sub, .3f, 4).setEase(LeanTweenType.easeOutQuad);

		LeanTween.alpha (txtSubZone, 1, 2).setDelay(3);

		LeanTween.moveZ (txtSubZone, 23, 30).setEase(LeanTweenType.easeOutQuad).setDelay(2);

		LeanTween.moveY (txtKamchatka, .8f, 2).setDelay(3).setEase(LeanTweenType.easeOutQuad);

		LeanTween.alpha (txtKamchatka, .8f, 2).setDelay(3).setOnComplete(introTween2);

		LeanTween.alpha (txtCyclops, 1, .2f).setDelay(5);

	}

	

	void introTween2() {

		LeanTween.moveY (txtKamchatka, .7f, 2).setDelay(3).setEase(LeanTweenType.easeInQuad);

		LeanTween.alpha (txtKamchatka, 0, 2).setDelay(3).setOnComplete(introTween3);

		LeanTween.moveY (txtCyclops, .4f, 2).setDelay(2.5f).setEase(LeanTweenType.easeInQuad);

		LeanTween.alpha (txtCyclops, 0, 2).setDelay(2.5f);

	}

	

	void introTween3() {

		introTweenCompleted();

	}

	

	/// <summary>
	/// Connection success is reported later through OnJoinedLobby; if Photon is already connected,
	/// the state is marked connected immediately.
	/// </summary>
	void connectToPhoton() {

		if (!PhotonNetwork.connected)

		{					

			print ("trying to connect to photon...");

			PhotonNetwork.ConnectUsingSettings(aa.instance.PUNgameVersion);

			if (!aa.instance.connectedToInternet)

			{

				print ("not connected to internet?");

			}

		}

		else

		{

			networkstate = "connected";

		}

	}

	

	/// <summary>
	/// Starts an asynchronous scene load and a coroutine that waits on it.
	/// </summary>
	void SyncLoadLevel(String levelName) {

		async = Application.LoadLevelAsync(levelName);

		StartCoroutine(Load());

	}



	IEnumerator Load() {

		yield return async;

	}

	

	/// <summary>
	/// Only objects tagged "hudbtn" are highlighted; an enabled renderer is the highlighted look.
	/// </summary>
	void hilite(GameObject btn) {

		if (btn.tag == "hudbtn")

		{

			btn.GetComponent<Renderer>().enabled = true;

		}

	}



	void lolite(GameObject btn) {

		btn.GetComponent<Renderer>().enabled = false;

	}



	void loliteButtons() {

	    foreach (GameObject ho in hudButtons) {

	    	ho.GetComponent<Renderer>().enabled = false;

	    }

	}

	

	/// <summary>
	/// Called every frame after the early returns in Update.
	/// </summary>
	void showButtons() {

		hideAll ();

		switch (menustate)

		{

		case "start":

			txtSubZone.active = true;

			btnSolo.active = true;

			sub.active = true;

			hudWeapons.active = false;

			

			if (networkstate != "connected")

			{

				btnMultiEnabled.active = false;

				btnMultiDisabled.active = true;

				hudnetworkspinner.active = true;

			}

			else

			{

				if (networkstate == "connected")

				{

					btnMultiEnabled.active = true;

					btnMultiDisabled.active = false;

					hudnetworkspinner.active = false;

				}

			}

			break;

		case "multi":

			txtSubZone.active = true;

			btnBack.active = true;

			sub.active = true;

			hudWeapons.active = false;

			if (numroomsavailable > 0)

			{

				hudscreenMultiButtons.active = true;

			}

			else {

				// no rooms..

				hudscreenMultiButtons.active = false;

				print ("no rooms");

				// With no joinable rooms, the state switches so the next frame shows the
				// create-game screen.
				menustate = "create new room";

			}

			break;

		case "viewing games":

			sub.active = true;

			txtSubZone.active = true;

			btnBack.active = true;

			hudWeapons.active = false;

			break;

		case "create new room":

			hudWeapons.active = false;

			txtSubZone.active = true;

			btnBack.active = true;

			btnFwd.active = true;

			break;

		case "player name":

			hudWeapons.active = false;

			txtSubZone.active = true;

			btnBack.active = true;

			btnFwd.active = true;

			break;

		

		case "select sub":

			hudscreenSelectSub.active = true;

			btnBack.active = true;

			btnFwd.active = true;

			btnSelectSub.active = true;

			// Sub 6 is the last one, so Fwd is hidden there.
			if (currentSub == 6)

			{

				btnFwd.active = false;

			}



			showPurchasedSubs ();

			break;

		}

	}// show buttons

	

	/// <summary>
	/// With tryConnectTime = 3, a call at Time.time 10.2 connects and sets the next allowed time to
	/// 13.2; calls before then do nothing.
	/// </summary>
	void tryToConnect() {

		if (Time.time > tryConnectTimeCount) {

			print ("trytoconnect()");

			tryConnectTimeCount = Time.time + tryConnectTime;

			connectToPhoton();

		}

		else {

			///do nothing

		}

	}

	

	/// <summary>
	/// When the sub changes, the old sub slides to x = 32 going back or to -60 going forward, and
	/// its info screen fades out. The new sub slides to 0 after 0.1 s over 0.5 s. If currentSub
	/// equals prevSub (Fwd at sub 6 clamps 7 back to 6), nothing animates and subTweening stays
	/// false.
	/// </summary>
	void showSub(string dir) {

		if (prevSub != currentSub)

		{

			hudWeapons.active = false;

			if (prevSub != -1)

			{

				if (dir == "back") {

					LeanTween.moveX (subs[prevSub - 1], 32, .5f);

				}

				else {

					LeanTween.moveX (subs[prevSub - 1], -60, .5f);

				}

				LeanTween.alpha(subScreens[prevSub - 1], 0, .2f);

			}

			// Set just before the tween whose completion callback clears it.
			subTweening = true;

			LeanTween.moveX (subs[currentSub - 1], 0, .5f)

				.setDelay(0.1f)

				.setEase(LeanTweenType.easeOutQuint)

				.setOnComplete(nextSubTweenComplete);

			LeanTween.alpha(subScreens[currentSub - 1], 1, .5f).setDelay(0.1f);

			prevSub = currentSub;

		}

		else

		{

			print ("cursub=prev...");

		}

	}

	

	void nextSubTweenComplete() {

		subTweening = false;

		showSubData(currentSub);

	}

	

	/// <summary>
	/// Pending tweens are cancelled first so an in-flight slide cannot undo the parking; exactly
	/// six entries are processed.
	/// </summary>
	void resetSubs() {

		for (int i = 0; i < 6; i++)

		{

			LeanTween.cancel(subs[i]);

			LeanTween.cancel(subScreens[i]);

			LeanTween.moveX (subs[i], 32, 0.001f);

			LeanTween.alpha(subScreens[i], 0, 0.001f);

		}

		subTweening = false;

		currentSub = 1;

		prevSub = -1;

	}

	

	/// <summary>
	/// Subs 1 to 3 show the free badge; subs 4 to 6 show a buy badge while their digit is missing
	/// from ppsubsUnlocked. The special offer is hidden only when 4, 5 and 6 are all unlocked.
	/// </summary>
	void showPurchasedSubs() {

		if (currentSub < 4)

		{

			hudFree123.active = true;

		}

		if (currentSub == 4)

		{

			hudSub4Buy.active = !aa.instance.ppsubsUnlocked.Contains("4");

		}

		if (currentSub == 5)

		{

			hudSub5Buy.active = !aa.instance.ppsubsUnlocked.Contains("5");

		}

		if (currentSub == 6)

		{

			hudSub6Buy.active = !aa.instance.ppsubsUnlocked.Contains("6");

		}

		// show special only if one or more subs left to buy...

		if (aa.instance.ppsubsUnlocked.Contains("4") && aa.instance.ppsubsUnlocked.Contains("5") && aa.instance.ppsubsUnlocked.Contains("6"))

		{

			hudSpecialOffer.active = false;

		}

		else {

			hudSpecialOffer.active = true;

		}

	}

	

	/// <summary>
	/// Subs 1 to 3 always pass; 4 to 6 need their digit in the unlocked string. For example, with
	/// "1235", sub 5 is true and sub 4 is false.
	/// </summary>
	bool subIsAvailable() {

		if (currentSub < 4)

		{

			return true;

		}

		if (currentSub == 4 && aa.instance.ppsubsUnlocked.Contains("4"))

		{

			return true;

		}

		if (currentSub == 5 && aa.instance.ppsubsUnlocked.Contains("5"))

		{

			return true;

		}

		if (currentSub == 6 && aa.instance.ppsubsUnlocked.Contains("6"))

		{

			return true;

		}

		return false;

	}

	

	// buyin

	void purchaseSub() {

		

		// The state check stops a second purchase from starting; "purchasing" also freezes Update
		// until a success or failure callback restores "select sub".
		if (menustate != "purchasing")

		{

			menustate = "purchasing";

			string thesku = string.Empty;

			if (currentSub == 4)

			{

				thesku = "subtyphoon";

			}

			if (currentSub == 5)

			{

				thesku = "subseawolf";

			}

			if (currentSub == 6)

			{

				thesku = "subborei";

			}

			pendingSubPurchase = currentSub;

			OpenIABManager.instance.purchase(thesku, "mainmenu");  

		}

	}

	

	public void successPurchaseSub(string msg) {

		// Rebuilds the string in a fixed order: "123" plus each of 4 to 6 that is already unlocked
		// or was just bought. For example, "1236" after buying 5 becomes "12356".
		string unlocked = "123";

		for (int s = 4; s <= 6; s++)

		{

			if (s == pendingSubPurchase || aa.instance.ppsubsUnlocked.Contains(s.ToString()))

			{

				unlocked = unlocked + s.ToString();

			}

		}

		aa.instance.ppsubsUnlocked = unlocked;



		print ("purchase success, subs unlocked=" + aa.instance.ppsubsUnlocked);

		// Grants the starting ammo and extras for the sub just bought, before the prefs are saved.
		switch (pendingSubPurchase)

		{

			case 4:

				aa.instance.ppsub4_torp1 = 1000;

				aa.instance.ppsub4_torp2 = 500;

				aa.instance.ppsub4_extr1 = 1;

				aa.instance.ppsub4_extr2 = 0;

				break;

			case 5:

				aa.instance.ppsub5_torp1 = 1000;

				aa.instance.ppsub5_torp2 = 500;

				aa.instance.ppsub5_extr1 = 1;

				aa.instance.ppsub5_extr2 = 0;

				break;

			case 6:

				aa.instance.ppsub6_torp1 = 2000;

				aa.instance.ppsub6_torp2 = 1000;

				aa.instance.ppsub6_extr1 = 1;

				aa.instance.ppsub6_extr2 = 1;

				break;

		}



		aa.instance.savePlayerPrefs();



		menustate = "select sub";

	}

	//===============================================

	//  PURCHASE fail for sub

	//===============================================	

	public void failPurchaseSub(string msg) {

		print ("purchase failure, subs unlocked=" + aa.instance.ppsubsUnlocked);

		print ("error=" + msg);

		menustate = "select sub";

	}	

	//===============================================

	//  PURCHASE SPECIALS

	//===============================================	

	void purchaseSpecial() {

		print ("mainmenu.purchaseSpecial()");

		if (menustate != "purchasingSpecial")

		{

			menustate = "purchasingSpecial";

			OpenIABManager.instance.purchase("allsubswithammo", "mainmenu");

		}

	}

	



	/// <summary>
	/// Unlocks all six subs at once; no per-sub ammo values are changed here.
	/// </summary>
	public void successPurchaseSpecial(string msg) {

		print ("purchase success special: allsubswithammo");

		aa.instance.ppsubsUnlocked = "123456";

		print ("purchase success all subs with ammo");

		aa.instance.savePlayerPrefs();



		menustate = "select sub";

	}

	//===============================================

	//  PURCHASE fail for special

	//===============================================	

	public void failPurchaseSpecial(string msg) {

		print ("purchase special failure=");

		print ("error=" + msg);

		menustate = "select sub";

	}	

	//===============================================



	void hideAll() {

		

		// Hides every element that showButtons manages; hudWeapons is left alone, so its
		// visibility stays as showSub and showSubData set it.
		hudscreenLoading.active = false;

		hudscreenLoadingImg.active = false;

		

		hudnetworkspinner.active = false;

		btnMultiDisabled.active = false;

		btnMultiEnabled.active = false;

		btnSolo.active = false;

		btnSelectSub.active = false;

		hudscreenMultiButtons.active = false;

		txtSubZone.active = false;



		hudscreenSelectSub.active = false;

		

		hudSub4Buy.active = false;

		hudSub5Buy.active = false;

		hudSub6Buy.active = false;

		hudFree123.active = false;

		hudSpecialOffer.active = false;

		btnBack.active = false;

		btnFwd.active = false;

		

		sub.active = false;

	}

	

	/// <summary>
	/// Clears the counts, copies currentSub's ammo and extras from aa.instance, then shows the
	/// weapons panel with those counts and the gold total.
	/// </summary>
	void showSubData(int thesub) {

		torp1 = 0;

		torp2 = 0;

		extr1 = 0;

		extr2 = 0;

		switch (currentSub)

		{

		case 1:

			torp1 = aa.instance.ppsub1_torp1;

			torp2 = aa.instance.ppsub1_torp2;

			extr1 =	aa.instance.ppsub1_extr1;

			extr2 = aa.instance.ppsub1_extr2;

			break;

		case 2:

			torp1 = aa.instance.ppsub2_torp1;

			torp2 = aa.instance.ppsub2_torp2;

			extr1 =	aa.instance.ppsub2_extr1;

			extr2 = aa.instance.ppsub2_extr2;

			break;

		case 3:

			torp1 = aa.instance.ppsub3_torp1;

			torp2 = aa.instance.ppsub3_torp2;

			extr1 =	aa.instance.ppsub3_extr1;

			extr2 = aa.instance.ppsub3_extr2;

			break;

		case 4:

			torp1 = aa.instance.ppsub4_torp1;

			torp2 = aa.instance.ppsub4_torp2;

			extr1 =	aa.instance.ppsub4_extr1;

			extr2 = aa.instance.ppsub4_extr2;

			break;

		case 5:

			torp1 = aa.instance.ppsub5_torp1;

			torp2 = aa.instance.ppsub5_torp2;

			extr1 =	aa.instance.ppsub5_extr1;

			extr2 = aa.instance.ppsub5_extr2;

			break;

		case 6:

			torp1 = aa.instance.ppsub6_torp1;

			torp2 = aa.instance.ppsub6_torp2;

			extr1 =	aa.instance.ppsub6_extr1;

			extr2 = aa.instance.ppsub6_extr2;

			break;

		}

		print ("xxx mainmenu torp1=" + aa.instance.ppsub1_torp1);

		hudWeapons.active = true;

		hudTextTorpedo1.text = "x " + torp1.ToString();

		hudTextTorpedo2.text = "x " + torp2.ToString();

		hudTextGold.text = "$ " + aa.instance.ppgold.ToString();

		// Each extra-weapon icon is shown only when its count is nonzero.
		if (extr1 != 0)

		{

			hudWeaponExtra1.active = true;

		}

		else {

			hudWeaponExtra1.active = false;

		}

		if (extr2 != 0)

		{

			hudWeaponExtra2.active = true;

		}

		else {

			hudWeaponExtra2.active = false;

		}

	}

	//

	//	fadeScreen ()

	//

	void fadeSubInfoScreen() {

		// Fades the current sub's info screen out over one second.
		LeanTween.alpha (subScreens[currentSub - 1], 0, 1);

	}

	

	void playMorse() {

		if (!soundMorse.isPlaying)

		{

			// A random pitch between 0.9 and 1 varies each morse playback.
			soundMorse.pitch = UnityEngine.Random.Range(0.9f, 1f);

			soundMorse.Play();

		}

	}

	/// <summary>
	/// These setters are LeanTween.value callbacks; each frame they receive the interpolated
	/// volume.
	/// </summary>
	void soundwindvolume(float val) {

    	soundWind.volume = val;

	}

	void soundenginevolume(float val) {

    	soundEngine.volume = val;

	}

	void soundmorsevolume(float val) {

    	soundMorse.volume = val;

	}

	

	/// <summary>
	/// Cancels tweens on all six info screens and deactivates them before the loading screen
	/// appears.
	/// </summary>
	void clearSubScreens() { // clear out sub screen stuf for loading

		for (int i = 0; i < 6; i++)

		{

			LeanTween.cancel(subScreens[i]);

			subScreens[i].active = false;

		}

	}



	/// <summary>
	/// Swaps to the loading screen. In single play it leaves any room and switches Photon to
	/// offline mode, then starts the ad coroutine.
	/// </summary>
	void loadLevel() {

		print ("mainmenu.loadLevel");

		clearSubScreens();

		hudscreenSelectSub.active = false;

		hudscreenLoading.active = true;

		hudscreenLoadingImg.active = true;

		// disconnect if singleplayer

		print ("disconnect if singleplayer");

		if (aa.instance.gameMode == "SinglePlayer")

		{

			if (PhotonNetwork.inRoom) {

				PhotonNetwork.LeaveRoom();  // leave always...

			}

			PhotonNetwork.offlineMode = true;

		}

		print ("mainmenu showad coroutine");

		StartCoroutine( levelAd() );

	}

	

	private IEnumerator levelAd()

	{

		print ("coroutine....level ad");

		// A short wait before the ad is shown.
		yield return new WaitForSeconds(0.02f);

		showLevelAd();

	}

	void showLevelAd() {

		print ("show level ad");

		Input.ResetInputAxes();

		// StopAllCoroutines stops every coroutine on this component, including this one, before
		// the "menu" interstitial; loading resumes in OnAdComplete_menu.
		StopAllCoroutines();  

		AdManager.instance.showInterAd("menu", "AdMob");

	}



	/// <summary>
	/// Ad callback that continues the load started by tapbutton.
	/// </summary>
	public void OnAdComplete_menu() {

		dd ("OnAdComplete_menu Ad complete...loading level");

		loadMainLevel();

	}



	public void OnDisconnectedFromPhoton() {

		print ("OnDisconnectedFromPhoton");

	}



	public void OnFinishedWatchingAd() {

		print ("mainmenu back from showing Ad");

	}	

	

	/// <summary>
	/// Logs the intent held in aa.instance, disconnects, and loads "terrain2" synchronously.
	/// </summary>
	void loadMainLevel() {

		print ("loadMainLevel");

		print ("=============== main menu final intent ======================");

		print ("aa.instance.gameVersion=" + aa.instance.gameVersion);

		print ("aa.instance.gameMode=" + aa.instance.gameMode);

		print ("aa.instance.photonIntent=" + aa.instance.photonIntent);

		print ("aa.instance.photonRoomName=" + aa.instance.photonRoomName);

		print ("==================================================");



		PhotonNetwork.Disconnect();

		Application.LoadLevel("terrain2");



	}

	
	
	/// <summary>
	/// Logs Photon connection state and, when in a room, each player's name and ID.
	/// </summary>
	void checknetwork()
	{
		print ("mainmenu network check===============xxxxxxxxx network check:");
		print ("connected=" + PhotonNetwork.connected);
		print ("connectedandready=" + PhotonNetwork.connectedAndReady);
		print ("offlineMode=" + PhotonNetwork.offlineMode);
		print ("connectedandready=" + PhotonNetwork.connectedAndReady);

		if (PhotonNetwork.inRoom)
		{
			print (" we are in room :" + PhotonNetwork.inRoom + " room name=" + PhotonNetwork.room.name);
			foreach (PhotonPlayer pp in PhotonNetwork.playerList)
			{
				print ("  -->  player " + pp.name + ", ID=" + pp.ID);
			}
		}
		print ("isMasterClient=" + PhotonNetwork.isMasterClient);
		print ("isMessageQueueRunning=" + PhotonNetwork.isMessageQueueRunning);
		print ("countOfPlayers=" + PhotonNetwork.countOfPlayers);
		print ("countOfPlayerinRooms=" + PhotonNetwork.countOfPlayersInRooms);
		print ("xxxxxxxxxxx end network check=====");
	}



	/// <summary>
	/// The state check lets the exit ad be requested once; "exiting" also freezes Update until the
	/// ad callback quits the app.
	/// </summary>
	void exitGame() {

		// exitting game

		print ("Exit game...");

		if (menustate != "exiting")

		{

			menustate = "exiting";

			print ("Show Ad...");

			AdManager.instance.showInterAd("menuExit", "AdMob");  // show exit ad

		}

	}

	

	public void OnFinishedWatchingAd_MainmenuExit() {

		print ("OnFinishedWatchingAd_MainmenuExit..");

		print (">>>>>>>>>>>>>>>>> END OF GAME FROM MAIN MENU <<<<<<<<<<<<<<<<<<<<");

		// Quits only after the exit ad has finished.
		Application.Quit();

	}

	

	/// <summary>
	/// Prints the message through print.
	/// </summary>
	void dd(string msg) {

		print (msg);

	}

}
