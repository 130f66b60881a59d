// Host: scene "terrain2" (the game) built from code: the real managers, ships, world objects and HUD, with blank art.
// Names, tags, layers and child paths are the ones the scripts look up. HUD buttons each have their own spot in the top
// part of the screen (the lower part is left free for the steering drags), in front of the HUD camera, far above the world
// so that a tap ray meets only HUD colliders.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Everything is built by Build in one pass, from SoundManager first to the managers last.
	/// Button and Ship are helpers that Build calls, and they read the static fields Build fills
	/// in, so they only work during or after a Build.
	/// </summary>
	public static class Terrain2
	{
		/// <summary>
		/// The screen size in pixels, read at the start of Build. Button uses it both for its grid
		/// of spots and for the collider size.
		/// </summary>
		static float W, H;
		/// <summary>
		/// Set to the HUD camera in Build before the first Button call. Every spot is placed in
		/// this transform's frame, so a Button called before it is set has no camera to work from.
		/// </summary>
		static Transform hudCam;
		/// <summary>
		/// Maps a button name to its world position. Its Count is the index of the next free grid
		/// cell. It is replaced on each Build, so a second Build starts again from cell 0.
		/// </summary>
		static Dictionary<string, Vector3> spots;

		public static void Build()
		{
			W = Screen.width;
			H = Screen.height;
			// Since the dictionary is new here, spot numbering follows the order of Button calls
			// below. Reordering those calls moves buttons on screen.
			spots = new Dictionary<string, Vector3>();

			// first in the scene, so its Start (which takes its sources) runs before GameManager's
			GameObject soundGo = Kit.Make(null, "SoundManager");
			// Nine sources are added to the SoundManager object before the component, so they
			// already exist when its Start collects them. The last argument is false for ping and
			// torpedo only, and true for the other seven.
			foreach (string s in new[] { "wind", "underwater", "ping", "torpedo", "depthWarning", "subDamageAlarm", "subDead", "salvage", "speedBoost" })
				Kit.Sound(soundGo, s, s != "ping" && s != "torpedo");
			Placeholders.Fill(soundGo.AddComponent<SoundManager>());   // the clips

			RenderSettings.fog = true;
			RenderSettings.fogMode = FogMode.Linear;
			// Linear fog runs from 11 to 444. That is inside the main camera's far clip of 500, so
			// distant objects are fully fogged before they are clipped.
			RenderSettings.fogStartDistance = 11;
			RenderSettings.fogEndDistance = 444;
			RenderSettings.fogColor = Sky;
			RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f, 1f);

			// ---------------- cameras and lights
			GameObject camMain = Kit.Make(null, "cameraMain", typeof(Camera), typeof(shakeCamera)).Tag("MainCamera").At(0, 2, -410);
			camMain.GetComponent<Camera>().farClipPlane = 500;
			camMain.AddComponent<SmoothFollowCS>();   // its target is the local sub, set by GameManager
			GameObject camFogGo = Kit.Make(camMain, "cameraFog", typeof(Camera));
			GameObject outsideFogMainCamera = Kit.Make(camMain, "outsideFogMainCamera").Look();
			GameObject camFog = Kit.Make(camMain, "camFog").Look();
			// The coast spheres reach at most 3000 above the sea (radius 3000 at y 0), so at y
			// 10000 the HUD camera's view of the HUD does not take in world geometry.
			GameObject camHud = Kit.Make(null, "cameraHud", typeof(Camera)).Layer(Kit.Hud).At(0, 10000, 0);
			hudCam = camHud.transform;
			// The radar camera sits 1500 above the first spawn area and is pitched 90 degrees, so
			// it looks straight down.
			GameObject camRadar = Kit.Make(null, "cameraRadar", typeof(Camera)).At(0, 1500, -400).Euler(90, 0);
			GameObject periscope = Kit.Make(null, "periscope").At(0, 1.2f, -400);
			GameObject camPeri = Kit.Make(null, "cameraPeriscope", typeof(Camera));
			camPeri.AddComponent<SmoothFollow2>().target = periscope.transform;

			GameObject lightMain = Kit.Make(null, "lightMain", typeof(Light)).At(0, 100, 0).Euler(50, -30);
			GameObject lightUnder = Kit.Make(null, "lightUnderwater", typeof(Light)).At(0, -20, 0).Euler(90, 0);
			GameObject lightHouse1 = Kit.Make(null, "lightHouse1", typeof(Light)).At(-520, 25, -520);
			GameObject lightHouse2 = Kit.Make(null, "lightHouse2", typeof(Light)).At(520, 25, 520);

			// ---------------- sea, sea floor, weather objects
			GameObject terrain = Kit.Make(null, "terrain", typeof(Terrain)).Layer(Kit.Terrain).At(0, -20100, 0).Sphere(20000f);   // the floor: 100 under the surface at the middle
			GameObject waterHQ = Kit.Make(null, "waterHQ", typeof(UnityStandardAssets.Water.GerstnerDisplace), typeof(PlanarReflection));
			// The four tiles sit at ±500 on x and z. An even i gives x -500, and i below 2 gives z
			// -500, so tile 1 is at (-500, -500) and tile 4 at (500, 500).
			for (int i = 0; i < 4; i++)
				Kit.Make(waterHQ, "waterTile" + (i + 1), typeof(MeshRenderer), typeof(MeshFilter), typeof(WaterTile)).At(i % 2 == 0 ? -500 : 500, 0, i < 2 ? -500 : 500);
			GameObject waterLQ = Kit.Make(null, "waterLQ").Look();
			GameObject waterLQday = Kit.Make(null, "waterLQday").Look();
			GameObject waterLQnight = Kit.Make(null, "waterLQnight").Look();
			GameObject waterUnderDay = Kit.Make(null, "waterUnderDayTime").Look().At(0, -1, 0);
			GameObject waterUnderNight = Kit.Make(null, "waterUnderNightTime").Look().At(0, -1, 0);
			GameObject waterTesting = Kit.Make(null, "waterTesting").Look();
			GameObject mistFar = Kit.Make(null, "mistFar").Look();
			GameObject mistNear = Kit.Make(null, "mistNear").Look();
			GameObject mistNearNight = Kit.Make(null, "mistNearNight").Look();
			GameObject outsideFog = Kit.Make(null, "outsideFog").Look();
			GameObject waterParticles = Kit.Particles(null, "waterParticles").gameObject;
			GameObject waterRays = Kit.Make(null, "waterRays").Look();

			// ---------------- the map: four spawn points on a ring (GameManager turns a new sub to face +z), a destroyer
			// 220 ahead of each, cruisers between them, a crate field 60 ahead of each spawn point, a cargo ship circling the middle,
			// a coast all round (four hills that overlap, 1000 from the middle on the axes) that the roaming patrol sub meets
			GameObject[] spawn = new GameObject[4];
			networkShip[] destroyers = new networkShip[4], cruisers = new networkShip[4];
			for (int k = 0; k < 4; k++)
			{
				// For k = 0 to 3 the angle is 180, 270, 360 and 450. Through Ring at radius 400
				// that gives spawn points (0,0,-400), (-400,0,0), (0,0,400) and (400,0,0).
				float a = 180f + 90f * k;
				Vector3 sp = Ring(a, 400);
				spawn[k] = Kit.Make(null, "spawnSphere" + (k + 1)).At(sp.x, 0, sp.z);
				// Each coast sphere sits at ten times its spawn point, for example (0,0,-4000)
				// with radius 3000. Its near edge is therefore 1000 from the middle.
				Kit.Make(null, "coast" + (k + 1)).Layer(Kit.Terrain).At(sp.x * 10, 0, sp.z * 10).Sphere(3000f);
				// The destroyer's circle centre is always the spawn point plus 220 on z, whatever
				// k is. For k = 0 that is (0,0,-180), and the ship runs on a radius-20 circle
				// around it. View IDs for the destroyers are 11 to 14.
				destroyers[k] = Ship("destroyer" + (k + 1), false, sp + new Vector3(0, 0, 220), 20f, a, 11 + k);
				// Cruiser centres sit 45 degrees past each spawn point, on the radius-250 ring.
				// For k = 0, 225 degrees gives about (-176.8, 0, -176.8), between the first two
				// spawn points. The cruisers take view IDs 15 to 18.
				cruisers[k] = Ship("shipCruiser" + (k + 1), true, Ring(a + 45f, 250), 30f, a, 15 + k);
				// Each spawn point has a 60 by 10 by 60 box whose centre is 60 ahead of it and 15
				// down. All three of that spawn's crates get this box as their spawnBoxTransform.
				GameObject box = Kit.Make(null, "crateSpawnBox" + (k + 1)).At(sp.x, -15, sp.z + 60).Scale(60, 10, 60);
				for (int j = 0; j < 3; j++)
				{
					// Per spawn point, j = 0 and 1 make ordinary crates and j = 2 makes the gold
					// one. The names come out as crate1_1, crate1_2 and goldcrate1_3.
					GameObject c = Kit.Make(null, (j < 2 ? "crate" : "goldcrate") + (k + 1) + "_" + (j + 1)).Look().Sphere(4f, true);
					salvage sv = c.AddComponent<salvage>();
					sv.isStatic = true;
					sv.shipType = j < 2 ? "crate" : "goldcrate";
					c.AddComponent<crateSpawn>().spawnBoxTransform = box.transform;
				}
			}

			GameObject cargoCenter = Kit.Make(null, "cargoCenter");
			GameObject cargo = Kit.Make(null, "shipCargo1").Layer(Kit.Ship).At(100, 0, 0).Body(true).Sphere(15f);
			ship_Cargo sc = cargo.AddComponent<ship_Cargo>();
			sc.center = cargoCenter.transform;
			sc.speed = 3f;
			sc.isMoving = true;
			sc.model = Kit.Make(cargo, "model").Look();
			sc.chimneySmoke = Kit.Particles(cargo, "chimneySmoke", 1f);
			Kit.Make(cargo, "cargoLight", typeof(Light));
			Kit.Sound(Kit.Make(cargo, "cargoAudio"), "cargoEngine", true);
			Placeholders.Fill(sc);   // destroyedTexture
			Kit.Blip(cargo, 2, 2, true);

			GameObject patrol = Kit.Make(null, "patrolSub1").Layer(Kit.Ship).At(-300, -10, 300).Body(true, true).Sphere(2f);   // gravity sinks it once dead
			Kit.Make(patrol, "model").Look();
			patrolSub ps = patrol.AddComponent<patrolSub>();
			ps.subFirePointLeft = Kit.Make(patrol, "subFirePointLeft").At(-0.8f, 0, 3f);
			ps.patrolSubDestroyed = Prefabs.patrolSubWreck;
			ps.roamSpeed = 0.1f;   // 5 a second: our sub (7.4 at full ahead) can catch it
			ps.chaseSpeed = 0.3f;
			ps.roamRotateSpeed = 0.5f;
			ps.chaseRotateSpeed = 1f;
			ps.timeCheckOb = 1f;
			ps.timeAvoid = 3f;
			ps.timeCoolDown = 3f;
			ps.timeDead = 5f;
			ps.torpedoForce = 5000f;

			// The floor sphere's surface under (-120, -260) lies about 102 down: the point is 286
			// from the axis, which drops the floor about 2 below its depth of 100 at the middle.
			// So the dead sub rests about 7 above the floor.
			Kit.Make(null, "deadSub1").Look().At(-120, -95, -260).AddComponent<deadSubScript>().salvageTimer = 20f;
			GameObject salvageItem = Kit.Make(null, "salvageItem1").Tag("salvage").Look().At(40, -5, -360).Sphere(3f, true);
			salvageItem.AddComponent<salvageScript>();

			GameObject iceField = Kit.Make(null, "iceField1").Tag("surfaceIceBroken").At(300, 0, 300).Sphere(50f, true);
			Kit.Particles(iceField, "iceChunks");
			// The ice cap sits on the Ice layer, 20 along x and z from the broken-ice field's
			// centre and 4 up.
			Kit.Make(null, "iceCap1").Layer(Kit.Ice).Look().At(320, 4, 320).Sphere(15f);

			GameObject buoyCenter = Kit.Make(null, "buoyCenter").At(40, 0, -330);
			GameObject buoy = Kit.Make(null, "networkBuoy1").Look().At(60, 0, -330).Body(true);
			// The buoy starts 20 along x from buoyCenter, which is the centre its NetworkRB gets.
			buoy.AddComponent<NetworkRB>().center = buoyCenter.transform;
			// View ID 21 is kept clear of the managers' 1 to 4 and the warships' 11 to 18.
			View(buoy, 21);

			// a test range far from the play area: a test missile on its path and a homing torpedo turning after it
			GameObject range = Kit.Make(null, "testRange").At(900, 20, 900);
			GameObject testMissile = Kit.Make(range, "testMissile", typeof(testmissile)).Look();
			// The homing torpedo starts 30 behind the test missile along the range's z and is
			// given the missile as its target.
			GameObject homing = Kit.Make(range, "testHomingTorpedo").Look().At(0, 0, -30).Body(false, false, 1f, 1f);
			homing.AddComponent<torpedoHoming>().target = testMissile.transform;

			GameObject deadMarker = Kit.Make(null, "deadMarker");
			GameObject listener = Kit.Make(null, "SoundManagerListener");
			GameObject radarObject = Kit.Make(null, "radarObject").Look();

			// ---------------- HUD
			GameObject hud = Kit.Make(camHud, "hud").At(0, 0, 100);
			GameObject controls = Kit.Make(hud, "hudControls");
			// Spots are handed out in call order. The two fire buttons take cells 0 and 1, and
			// periscope through players take 2 to 6. Daytime to DayNight take 7 to 9, and Fog
			// starts the second row at 10.
			GameObject fireLeft = Kit.Make(controls, "hudFireLeft");   // the two fire buttons head the top row
			Button(fireLeft, "hudbtnFireLeft");
			GameObject fireRight = Kit.Make(controls, "hudFireRight");
			Button(fireRight, "hudbtnFireRight");
			foreach (string b in new[] { "hudbtnPeriscope", "hudbtnRadar", "hudbtnOptions", "hudbtnInventory", "hudbtnPlayers" }) Button(controls, b);
			GameObject nonPeri = Kit.Make(controls, "hudNonPeriscopeButtons");
			foreach (string b in new[] { "hudbtnDaytime", "hudbtnNighttime", "hudbtnDayNight", "hudbtnFog", "hudbtnMessaging" }) Button(nonPeri, b);
			GameObject hudPeri = Kit.Make(controls, "hudPeriscope").Look();
			// Messaging took cell 11, so the zoom button gets 12.
			Button(hudPeri, "hudbtnZoomPeriscope");
			GameObject aimer = Kit.Make(hudPeri, "periscopeAimer").Look();
			TextMesh periText = Kit.Text(hudPeri, "periscopeText");
			GameObject periSub = Kit.Make(hudPeri, "periscopeSub").Look();
			GameObject steerLO = Kit.Make(controls, "steerLeftOutline").Look(), steerLP = Kit.Make(controls, "steerLeftPad").Look();
			GameObject steerRO = Kit.Make(controls, "steerRightOutline").Look(), steerRP = Kit.Make(controls, "steerRightPad").Look();

			GameObject gui = Kit.Make(hud, "hudGui");
			TextMesh tTorp1 = Kit.Text(gui, "hudguitextTorpedo1"), tTorp2 = Kit.Text(gui, "hudguitextTorpedo2");
			TextMesh tKills = Kit.Text(gui, "hudguitextKills"), tRoom = Kit.Text(gui, "hudguitextRoom");
			GameObject healthBar = Kit.Make(gui, "hudHealthBar").Look();

			GameObject salvageHud = Kit.Make(hud, "hudSalvage");
			GameObject salvageBar = Kit.Make(salvageHud, "hudSalvageBar").Look();
			string[] items = { "hudSalvageTorpedo1", "hudSalvageTorpedo2", "hudSalvageExtra1", "hudSalvageExtra2", "hudSalvageExtra3", "hudSalvageExtra4", "hudSalvageGold", "hudSalvageComplete" };
			foreach (string s in items) Kit.Make(salvageHud, s).Look();
			Kit.Text(salvageHud, "hudSalvageQty");

			GameObject newToast = Kit.Make(hud, "hudNewPlayerToast").Look(), oldToast = Kit.Make(hud, "hudOldPlayerToast").Look();
			TextMesh newName = Kit.Text(newToast, "hudguitextNewPlayerName"), oldName = Kit.Text(oldToast, "hudguitextOldPlayerName");

			GameObject pause = Kit.Make(hud, "hudscreenPause").Look();
			TextMesh roomName = Kit.Text(pause, "hudtextRoomName"), playerName = Kit.Text(pause, "hudtextPlayerName");
			// These six take cells 13 to 18, with hudbtnMainMenu at 16. The dead and disconnected
			// screens reuse cell 16 for their own hudbtnMainMenu.
			foreach (string b in new[] { "hudbtnContinueGame", "hudbtnResumeGame", "hudbtnRestartMission", "hudbtnMainMenu", "hudbtnExitGame", "hudbtnCloseScreenPause" }) Button(pause, b);

			GameObject options = Kit.Make(hud, "hudscreenOptions").Look();
			foreach (string b in new[] { "hudbtnChangeSettings", "hudbtnChangeInventory", "hudbtnPurchase2000", "hudbtnPurchase1000", "hudbtnPurchaseSpecial", "hudbtnCloseScreenOptions" }) Button(options, b);

			GameObject settings = Kit.Make(hud, "hudscreenSettings").Look();
			// Every checkbox takes its own spot, cells 25 to 29 after the options screen's 19 to
			// 24. Each starts checked, with both a checked and an unchecked image made under it.
			foreach (string cb in new[] { "cbGraphicsQuality", "cbGuagesOn", "cbHudOn", "cbWeaponsOn", "cbSoundOn" })
			{
				GameObject box = Button(settings, cb, "hudcheckbox");
				hudCheckbox c = box.AddComponent<hudCheckbox>();
				c.checkedImage = Kit.Make(box, "checked").Look();
				c.unCheckedImage = Kit.Make(box, "unchecked").Look();
				c.isChecked = true;
			}
			GameObject radio = Kit.Make(settings, "rbControls", typeof(hudRadiobutton));
			// Each radio button, rbControls1 and rbControls2, gets a spot (30 and 31) plus a child
			// named marker.
			for (int i = 1; i <= 2; i++) Kit.Make(Button(radio, "rbControls" + i, "hudradiobutton"), "marker").Look();
			Button(settings, "hudbtnCloseScreenSettings");

			GameObject inventory = Kit.Make(hud, "hudscreenInventory").Look();
			TextMesh gameName = Kit.Text(inventory, "hudtextGameName", "Sub Zone");
			Button(inventory, "hudbtnCloseScreenInventory");

			GameObject dead = Kit.Make(hud, "hudscreenDead");
			GameObject bDead = Kit.Make(dead, "hudbDead").Look();
			GameObject kCruiser = Kit.Make(dead, "hudKilledByCruiser").Look();
			GameObject kAnti = Kit.Make(dead, "hudKilledByAntiSub").Look();
			GameObject kSub = Kit.Make(dead, "hudKilledBySub").Look();
			TextMesh killedByName = Kit.Text(dead, "hudKilledByName");
			Button(dead, "hudbtnReplayMission");
			Button(dead, "hudbtnMainMenu");

			GameObject players = Kit.Make(hud, "hudscreenPlayers").Look();
			GameObject pNames = Kit.Make(players, "hudtextPlayerNames"), pSubs = Kit.Make(players, "hudtextPlayerSubs");
			// Ten name rows and ten sub rows are made under the two columns: playerName1 to
			// playerName10 and playerSub1 to playerSub10.
			for (int i = 1; i <= 10; i++) { Kit.Text(pNames, "playerName" + i); Kit.Text(pSubs, "playerSub" + i); }
			// This is the last new spot, cell 35. The 36 spots fill rows 0 to 3, so the lowest
			// row's centre is at 0.65 of the screen height.
			Button(players, "hudbtnCloseScreenPlayers");

			GameObject disconnected = Kit.Make(hud, "hudscreenDisconnected").Look();
			Kit.Text(disconnected, "hudtextReconnecting", "Connection lost, reconnecting...");
			Button(disconnected, "hudbtnMainMenu");

			GameObject subzone = Kit.Make(hud, "hudsubzone").Look();
			GameObject fader = Kit.Make(hud, "blackFader").Look();
			GameObject frame = Kit.Make(hud, "hudFrame").Look();

			// ---------------- managers
			GameObject gmGo = Kit.Make(null, "GameManager");
			GameManager gm = gmGo.AddComponent<GameManager>();
			gm.fastTest = false;
			// This mask has the bits for the Player and Ship layers set and all others clear.
			gm.periscopeAimAtLayers = (1 << Kit.Player) | (1 << Kit.Ship);
			gm.depthCheckTime = 1f;
			gm.timeRadar = 0.5f;
			gm.speedBoostTime = 20f;
			gm.deadTime = 5f;
			gm.timeConnect = 3f;
			gm.seacolor = Sea;
			gm.skycolor = Sky;
			gm.nightSeacolor = new Color(0.02f, 0.06f, 0.1f, 1f);
			gm.nightSkycolor = new Color(0.05f, 0.05f, 0.15f, 1f);
			gm.lightUnderwaterColorAbove = Sky;
			gm.lightUnderwaterColorUnder = Sea;
			gm.fogColorAboveWater = Sky;
			gm.loliteButtonColor = new Color(1f, 1f, 1f, 0.3f);
			gm.SoundManagerListener = listener;
			gm.waterTesting = waterTesting;
			gm.waterLQday = waterLQday;
			gm.waterLQnight = waterLQnight;
			gm.waterUnderDayTime = waterUnderDay;
			gm.waterUnderNightTime = waterUnderNight;
			gm.waterLQ = waterLQ;
			gm.waterHQ = waterHQ;
			gm.camFog = camFog;
			gm.mistFar = mistFar;
			gm.outsideFog = outsideFog;
			gm.outsideFogMainCamera = outsideFogMainCamera;
			gm.waterParticles = waterParticles; gm.waterRays = waterRays;
			gm.steerLeftOutline = steerLO;
			gm.steerLeftPad = steerLP;
			gm.steerRightOutline = steerRO;
			gm.steerRightPad = steerRP;
			gm.spawnSphere1 = spawn[0];
			gm.spawnSphere2 = spawn[1];
			gm.spawnSphere3 = spawn[2];
			gm.spawnSphere4 = spawn[3];
			gm.cameraHud = camHud.GetComponent<Camera>(); gm.cameraMain = camMain.GetComponent<Camera>();
			gm.cameraPeriscope = camPeri.GetComponent<Camera>();
			gm.cameraFog = camFogGo.GetComponent<Camera>();
			gm.cameraRadar = camRadar;
			gm.radarObject = radarObject;
			gm.periscope = periscope;
			// goFollow and periscope get the same object, the one cameraPeriscope follows.
			gm.goFollow = periscope;
			gm.lightUnderwater = lightUnder.GetComponent<Light>(); gm.lightMain = lightMain.GetComponent<Light>();
			gm.hudscreenPause = pause;
			gm.hudscreenDisconnected = disconnected;
			gm.hudscreenOptions = options;
			gm.hudscreenSettings = settings;
			gm.hudscreenInventory = inventory;
			gm.hudscreenDead = dead;
			gm.hudscreenPlayers = players;
			gm.hudbDead = bDead;
			gm.hudFireLeft = fireLeft;
			gm.hudFireRight = fireRight;
			gm.hudtextPlayerName = playerName;
			gm.hudtextGameName = gameName;
			gm.hudSalvage = salvageHud;
			gm.hudSalvageBar = salvageBar;
			gm.hudControls = controls;
			gm.hudPeriscope = hudPeri;
			gm.periscopeAimer = aimer;
			gm.hudNonPeriscopeButtons = nonPeri;
			gm.periscopeText = periText;
			gm.periscopeSub = periSub;
			gm.hudGui = gui;
			gm.hudsubzone = subzone;
			gm.blackFader = fader;
			gm.hudFrame = frame;
			gm.sub1_Shang = Prefabs.subs[0];
			gm.sub2_Astute = Prefabs.subs[1];
			gm.sub3_U212 = Prefabs.subs[2];
			gm.sub4_Typhoon = Prefabs.subs[3];
			gm.sub5_Seawolf = Prefabs.subs[4];
			gm.sub6_Borei = Prefabs.subs[5];
			// subShang gets the same prefab as sub1_Shang.
			gm.subShang = Prefabs.subs[0];
			Placeholders.Fill(gm);   // art: ice wake materials, snow, fish, prop wash, joysticks, sounds
			// This is assigned after Fill, so the field is null here whatever Fill did.
			gm.player = null;        // the sub GameManager creates

			GameObject pmGo = Kit.Make(null, "PlayerManager");
			PlayerManager pm = pmGo.AddComponent<PlayerManager>();
			// The PhotonView IDs for the managers are 1 for PlayerManager, 2 for WeatherManager, 3
			// for DamageMan and 4 for MissileMan.
			View(pmGo, 1);
			pm.deadMarker = deadMarker;
			pm.cameraMain = camMain;
			pm.hudHealthBar = healthBar;
			pm.hudSalvage = salvageHud;
			pm.hudtextPlayerNames = pNames; pm.hudtextPlayerSubs = pSubs;
			pm.hudNewPlayerToast = newToast;
			pm.hudguitextNewPlayerName = newName;
			pm.hudOldPlayerToast = oldToast;
			pm.hudguitextOldPlayerName = oldName;
			pm.hudguitextTorpedo1 = tTorp1;
			pm.hudguitextTorpedo2 = tTorp2;
			pm.hudguitextKills = tKills;
			pm.hudguitextRoom = tRoom;
			pm.hudtextRoomName = roomName; pm.hudtextPlayerName = playerName;
			// Child looks up objects by the names made under salvageHud above. items[0] to
			// items[7] map in order to Torpedo1, Torpedo2, Extra1 to Extra4, Gold and Complete.
			// Renaming one without the other makes Find return null, and taking .gameObject of
			// that throws.
			pm.hudSalvageTorpedo1 = Child(salvageHud, items[0]); pm.hudSalvageTorpedo2 = Child(salvageHud, items[1]);
			pm.hudSalvageExtra1 = Child(salvageHud, items[2]); pm.hudSalvageExtra2 = Child(salvageHud, items[3]);
			pm.hudSalvageExtra3 = Child(salvageHud, items[4]); pm.hudSalvageExtra4 = Child(salvageHud, items[5]);
			pm.hudSalvageGold = Child(salvageHud, items[6]); pm.hudSalvageComplete = Child(salvageHud, items[7]);
			pm.hudSalvageQty = Child(salvageHud, "hudSalvageQty");
			pm.hudKilledByCruiser = kCruiser;
			pm.hudKilledByAntiSub = kAnti;
			pm.hudKilledBySub = kSub;
			pm.hudKilledByName = killedByName;
			pm.torpedoHudColor = Color.white;
			Placeholders.Fill(pm);   // GUITexts, vehicle
			pm.player = null;        // set by GameManager to the local sub

			GameObject wmGo = Kit.Make(null, "WeatherManager");
			WeatherManager wm = wmGo.AddComponent<WeatherManager>();
			View(wmGo, 2);
			wm.camFogDay = camFog;
			wm.mistFar = mistFar;
			wm.mistNear = mistNear;
			wm.mistNearNight = mistNearNight;
			wm.lightHouse1 = lightHouse1; wm.lightHouse2 = lightHouse2;

			GameObject dmGo = Kit.Make(null, "DamageMan");
			dmGo.AddComponent<DamageMan>();
			View(dmGo, 3);

			GameObject mmGo = Kit.Make(null, "MissileMan");
			MissileMan mm = mmGo.AddComponent<MissileMan>();
			View(mmGo, 4);
			mm.torpedo = Prefabs.torpedo;
			mm.fireball = Prefabs.fireball;

			ShipMan sm = Kit.Make(null, "ShipMan").AddComponent<ShipMan>();
			// The cargo ship is the only entry in the shipCargo array.
			sm.shipCargo = new[] { cargo };
			// The cruisers go in both as an array and one by one in the fields below, in the same
			// order as ring index k.
			sm.shipCruiser = new[] { cruisers[0].gameObject, cruisers[1].gameObject, cruisers[2].gameObject, cruisers[3].gameObject };
			sm.subDestroyed = Prefabs.wreck;
			sm.cameraMain = camMain;
			sm.shipDestroyer1 = destroyers[0].gameObject; sm.shipDestroyer2 = destroyers[1].gameObject;
			sm.shipDestroyer3 = destroyers[2].gameObject; sm.shipDestroyer4 = destroyers[3].gameObject;
			sm.shipCruiser1 = cruisers[0].gameObject; sm.shipCruiser2 = cruisers[1].gameObject;
			sm.shipCruiser3 = cruisers[2].gameObject; sm.shipCruiser4 = cruisers[3].gameObject;
			Placeholders.Fill(sm);   // the unused per-model wreck fields

			ExplosionMan em = Kit.Make(null, "ExplosionMan").AddComponent<ExplosionMan>();
			ExplosionManager em2 = Kit.Make(null, "ExplosionManager").AddComponent<ExplosionManager>();
			// Each effect's key is looked up as a public field name on both explosion managers. A
			// key that matches neither is skipped, and one that matches both is set on both.
			// SetValue throws if the field cannot hold a GameObject.
			foreach (KeyValuePair<string, GameObject> e in Prefabs.effects)
			{
				var f1 = typeof(ExplosionMan).GetField(e.Key);
				var f2 = typeof(ExplosionManager).GetField(e.Key);
				if (f1 != null) f1.SetValue(em, e.Value);
				if (f2 != null) f2.SetValue(em2, e.Value);
			}


			Kit.Make(null, "SalvageMan").AddComponent<SalvageMan>();
			Kit.Make(null, "MasterManager").AddComponent<MasterManager>();
			// The Utilities component goes on an object named AManager.
			Kit.Make(null, "AManager").AddComponent<Utilities>();
		}

		/// <summary>
		/// Sky serves as the fog colour, the day sky, the underwater light above water and the fog
		/// above water. Sea serves as the day sea and the underwater light below water.
		/// </summary>
		static readonly Color Sea = new Color(0.1f, 0.3f, 0.4f, 1f), Sky = new Color(0.6f, 0.75f, 0.9f, 1f);

		/// <summary>
		/// The angle runs from +z toward +x: sin goes on x and cos on z. So 0 gives (0,0,r), 90
		/// gives (r,0,0) and 180 gives (0,0,-r). The result always has y 0.
		/// </summary>
		static Vector3 Ring(float degrees, float radius)
		{
			float r = degrees * Mathf.Deg2Rad;
			return new Vector3(Mathf.Sin(r) * radius, 0f, Mathf.Cos(r) * radius);
		}

		/// <summary>
		/// Finds a direct child by name and throws if there is none.
		/// </summary>
		static GameObject Child(GameObject parent, string name) { return parent.transform.Find(name).gameObject; }

		/// <summary>
		/// The IDs given here are 1 to 4, 11 to 18 and 21, and no two are the same.
		/// </summary>
		static void View(GameObject go, int id) { go.Get<PhotonView>().viewID = id; }

		// A HUD button (or checkbox/radio button): renderer for the highlight, tag, and a collider at its own screen spot.
		// Spots run in rows of ten from the top left; a name used on two screens gets the same spot.
		static GameObject Button(GameObject parent, string name, string tag = "hudbtn")
		{
			GameObject b = Kit.Make(parent, name).Look().Tag(tag);
			Vector3 p;
			// On a repeated name the stored spot is reused and no new cell is taken, though a new
			// object is still made.
			if (!spots.TryGetValue(name, out p))
			{
				int k = spots.Count;
				// Cell k sits in column k % 10 and row k / 10, measured at cell centres, with y
				// counted up from the bottom. For k = 10 on a 1920 by 1080 screen this gives sx =
				// 96 and sy = 918.
				float sx = (k % 10 + 0.5f) * W / 10f, sy = H - (k / 10 + 0.5f) * H / 10f;
				// The offset of the pixel from the screen centre is used as-is, in world units, in
				// the HUD camera's frame at depth 100.
				p = hudCam.position + hudCam.rotation * new Vector3(sx - W / 2f, sy - H / 2f, 100f);
				spots[name] = p;
			}
			b.transform.position = p;
			// The radius is 4% of the shorter screen side, so a diameter is at most 0.08 of either
			// side. Cells are 0.1 W wide and 0.1 H tall, so neighbouring colliders never overlap.
			// At 1080 high the radius is 43.2.
			b.Sphere(0.04f * System.Math.Min(W, H));
			return b;
		}

		// An enemy warship circling its center (a transform whose x scale is the circle's diameter, as ShipMan reads it):
		// tag shipNetwork, layer ship, a scene PhotonView, guns and fire points clear of the hull, three fires, two sounds.
		static networkShip Ship(string name, bool cruiser, Vector3 centerPos, float radius, float angle, int viewId)
		{
			// ShipMan reads this centre's x scale as the circle's diameter, for example 40 for a
			// radius of 20.
			GameObject c = Kit.Make(null, name + "Center").At(centerPos.x, 0, centerPos.z).Scale(radius * 2f, 1f, radius * 2f);
			// The ship starts a quarter turn past angle on its circle. For destroyer1 (angle 180,
			// radius 20) that is 270 degrees, an offset of (-20,0,0), which puts the ship at (-20,
			// 0, -180).
			Vector3 p = centerPos + Ring(angle + 90f, radius);
			GameObject s = Kit.Make(null, name).Tag("shipNetwork").Layer(Kit.Ship).At(p.x, 0, p.z).Body(true).Sphere(12f);
			// The cross product of the radius with up gives a tangent, and the extra 180-degree
			// yaw reverses it. For the (-20,0,0) offset the cross product is (0,0,-20), so the
			// ship ends up facing +z.
			s.transform.rotation = Quaternion.LookRotation(Vector3.Cross(p - centerPos, Vector3.up), Vector3.up) * Quaternion.Euler(0, 180, 0);
			// The salvage zone sits on the default layer with a radius of 13, just outside the
			// hull's 12.
			Kit.Make(s, "salvageZone").Layer(0).Sphere(13f, true);
			networkShip ns = s.AddComponent<networkShip>();
			ns.shipType = cruiser ? "shipCruiser" : "shipDestroyer";
			ns.missileType = "shipMissile";
			ns.missileModelBow = cruiser ? "fireball" : "cannon";
			ns.missileModelStern = cruiser ? "cannon" : "homing";
			ns.deadTime = 30f;
			ns.speed = 2f;
			// Cruisers reach 200 against the destroyers' 150, and they wait 5 seconds between
			// shots against 4.
			ns.maxFireDistance = cruiser ? 200f : 150f;
			ns.checkEnemiesTime = 2f;
			ns.coolDownTime = cruiser ? 5f : 4f;
			ns.aimError = 0.05f;
			ns.center = c.transform;
			ns.healthyModel = Kit.Make(s, "healthyModel").Look();
			// The damaged model starts switched off, so only the healthy one shows at first.
			ns.damagedModel = Kit.Make(s, "damagedModel").Look().Off();
			ns.lights = Kit.Make(s, "lights", typeof(Light)).At(0, 8, 0);
			ns.fire1 = Kit.Particles(s, "fire1").gameObject;
			ns.fire2 = Kit.Particles(s, "fire2").gameObject;
			ns.fire3 = Kit.Particles(s, "fire3").gameObject;
			GameObject gunBow = Kit.Make(s, "gunBow").Look().At(0, 4, 16);
			// The guns sit 16 fore and aft, and the stern gun is turned 180. Each fire point is 2
			// along its gun's facing, so both point away from the ship's middle.
			GameObject gunStern = Kit.Make(s, "gunStern").Look().At(0, 4, -16).Euler(0, 180);
			ns.gunBow = gunBow.transform;
			ns.gunStern = gunStern.transform;
			ns.firePointBow = Kit.Make(gunBow, "firePointBow").At(0, 0, 2).transform;
			ns.firePointStern = Kit.Make(gunStern, "firePointStern").At(0, 0, 2).transform;
			// The underwater fire point is 4 below and 16 astern, turned to face backwards.
			ns.firePointUnderwater = Kit.Make(s, "firePointUnderwater").At(0, -4, -16).Euler(0, 180).transform;
			ns.barrelSmokeBow = Kit.Particles(gunBow, "barrelSmokeBow", 2f);
			Kit.Sound(s, "shipFire", true);     // networkShip: AudioSource 0 is the fire
			Kit.Sound(s, "shipEngine", true);   // and 1 the engine
			// The salvage type is cruiser or antisub here, while the networkShip's shipType is
			// shipCruiser or shipDestroyer.
			s.AddComponent<salvage>().shipType = cruiser ? "cruiser" : "antisub";
			View(s, viewId);
			Kit.Blip(s, cruiser ? 2 : 1, 1, true);
			return ns;
		}
	}
}
