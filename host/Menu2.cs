// Host: scene "menu2" (the main menu) built from code: the real aa and mainMenu components, blank art, the HUD buttons
// with the names, tag and layer that mainMenu looks for, each with a collider at its own spot in front of the HUD camera.
using UnityEngine;

namespace Host
{
	public static class Menu2
	{
		public static void Build()
		{
			new GameObject("aa").AddComponent<aa>();

			GameObject mainCam = new GameObject("Main Camera");
			mainCam.tag = "MainCamera";
			mainCam.AddComponent<Camera>();
			mainCam.transform.position = new Vector3(0, 1, -30);

			GameObject hudCam = new GameObject("HUDcamera");
			hudCam.AddComponent<Camera>();
			hudCam.transform.position = new Vector3(0, 2000, -1000);   // far from the world: its rays meet only HUD colliders

			GameObject go = new GameObject("mainMenu");
			mainMenu m = go.AddComponent<mainMenu>();
			foreach (string s in new[] { "wind", "engine", "morse" })   // StartUp takes soundSources[0..2] from this object
			{
				AudioSource a = go.AddComponent<AudioSource>();
				a.clip = AudioClip.Create(s, 44100 * 4, 1, 44100, false);
				a.loop = s != "morse";
			}
			m.cameraHud = m.HUDcamera = hudCam.GetComponent<Camera>();
			m.cameraMain = mainCam.GetComponent<Camera>();
			m.cameraMainGO = mainCam;

			// the intro's world objects (tweened: each has a renderer)
			m.blackFader = World("blackFader", new Vector3(0, 1, -29), null);
			m.txtSubZone = World("txtSubZone", new Vector3(0, 2, -10), "Sub Zone");
			m.txtKamchatka = World("txtKamchatka", new Vector3(0, 0.3f, -20), "Kamchatka");
			m.txtCyclops = World("txtCyclops", new Vector3(0, 0.2f, -20), "Cyclops");
			m.sub = World("menuSub", new Vector3(0, -3, -16), null);
			m.subs = new GameObject[6];
			for (int i = 0; i < 6; i++) m.subs[i] = World("menuSub" + (i + 1), new Vector3(32, 0, -10), null);

			// HUD: (name, parent, screen fraction x, y); "hudbtn…" names are buttons
			GameObject root = hudCam;
			m.btnSolo = H("hudbtnSolo", root, .30f, .20f);
			m.btnMultiEnabled = H("hudbtnMultiEnabled", root, .70f, .20f);
			m.btnMultiDisabled = H("hudbtnMultiDisabled", root, .70f, .20f);
			m.hudnetworkspinner = H("hudnetworkspinner", root, .70f, .32f);
			m.btnBack = H("hudbtnBack", root, .08f, .10f);
			m.btnFwd = H("hudbtnFwd", root, .92f, .10f);
			m.btnSelectSub = H("hudbtnSelectSub", root, .50f, .10f);
			H("hudBtnExit", root, .95f, .92f);
			H("hudbtnGoogle", root, .05f, .92f);
			m.hudscreenMultiButtons = H("hudscreenMultiButtons", root, .50f, .50f);
			H("hudbtnNewGame", m.hudscreenMultiButtons, .50f, .66f);
			H("hudbtnJoinGame", m.hudscreenMultiButtons, .50f, .50f);
			H("hudbtnViewGames", m.hudscreenMultiButtons, .50f, .34f);
			m.hudscreenSelectSub = H("hudscreenSelectSub", root, .50f, .55f);
			m.subScreens = new GameObject[6];
			for (int i = 0; i < 6; i++) m.subScreens[i] = H("subScreen" + (i + 1), m.hudscreenSelectSub, .50f, .55f);
			m.hudFree123 = H("hudFree123", root, .50f, .80f, "Free");
			m.hudSub4Buy = H("hudSub4Buy", root, .50f, .80f, "Buy");
			m.hudSub5Buy = H("hudSub5Buy", root, .50f, .80f, "Buy");
			m.hudSub6Buy = H("hudSub6Buy", root, .50f, .80f, "Buy");
			m.hudSpecialOffer = H("hudSpecialOffer", root, .85f, .60f);
			H("hudbtnSpecial", m.hudSpecialOffer, .85f, .60f);
			m.hudWeapons = H("hudWeapons", root, .20f, .75f);
			m.hudTextTorpedo1 = H("hudTextTorpedo1", m.hudWeapons, .15f, .80f, "").GetComponent<TextMesh>();
			m.hudTextTorpedo2 = H("hudTextTorpedo2", m.hudWeapons, .15f, .74f, "").GetComponent<TextMesh>();
			m.hudTextGold = H("hudTextGold", m.hudWeapons, .15f, .68f, "").GetComponent<TextMesh>();
			m.hudWeaponExtra1 = H("hudWeaponExtra1", m.hudWeapons, .28f, .80f);
			m.hudWeaponExtra2 = H("hudWeaponExtra2", m.hudWeapons, .28f, .74f);
			m.hudscreenLoading = H("hudscreenLoading", root, .50f, .50f, "Loading");
			m.hudscreenLoadingImg = H("hudscreenLoadingImg", root, .50f, .45f);

			Placeholders.Fill(m);   // mySkin, subsUnlocked
		}

		// A world object with a renderer (and a TextMesh when it shows text).
		static GameObject World(string name, Vector3 pos, string text)
		{
			GameObject go = new GameObject(name);
			go.transform.position = pos;
			go.AddComponent<MeshRenderer>();
			if (text != null) go.AddComponent<TextMesh>().text = text;
			return go;
		}

		// A HUD object at screen fraction (fx, fy), 100 units in front of the HUD camera, layer hud, with a renderer.
		// Buttons (hudbtn…/hudBtn…) are tagged hudbtn and get a collider there, so a ray from the camera through their spot hits them.
		static GameObject H(string name, GameObject parent, float fx, float fy, string text = null)
		{
			Transform cam = parent.transform;
			while (cam.GetComponent<Camera>() == null) cam = cam.parent;
			GameObject go = new GameObject(name);
			go.layer = Kit.Hud;
			go.transform.position = cam.position + cam.rotation * new Vector3((fx - .5f) * Screen.width, (fy - .5f) * Screen.height, 100);
			go.transform.parent = parent.transform;
			go.AddComponent<MeshRenderer>();
			if (text != null) go.AddComponent<TextMesh>().text = text;
			if (name.StartsWith("hudbtn") || name.StartsWith("hudBtn"))
			{
				go.tag = "hudbtn";
				go.AddComponent<SphereCollider>().radius = 0.04f * Screen.height;
			}
			return go;
		}
	}
}
