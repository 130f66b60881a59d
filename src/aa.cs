/*
 * Keeps one game-state object alive across scene loads and holds the session's saved settings.
 * Awake keeps the first instance and makes it persistent, and destroys any later copy. The static
 * instance property finds an aa in the scene, or creates one, when none is stored yet. Start
 * detects the platform, measures the Android display, reads the sleep timeout, then copies saved
 * values from EncryptedPlayerPrefs into the public pp fields: gold, totals, options and per-sub
 * torpedo and extra counts. savePlayerPrefs writes the same fields back under the same keys, so a
 * field persists only if its key appears in both methods.
 */
using UnityEngine;
using System.Security;
using System.Collections;
using System.Collections.Generic;

public class aa : MonoBehaviour
{
    /// <summary>
    /// When set, Start unlocks subs 1 to 6 and sets sub 6 torpedo counts after prefs are read,
    /// overriding the saved values for this session.
    /// </summary>
    public bool testMode;
	public string gameMode = "SinglePlayer";
	public string googleAnalyticsKey = "YOUR_GOOGLE_ANALYTICS_KEY";
	/// <summary>
	/// Counts Start calls on this component. Awake runs before Start, so Awake logs 0 for a new
	/// instance.
	/// </summary>
	public int loadCount;
	public bool dayTime;
	public int bootsequence;	
	public string gameLevel = "menu";

	public string gameVersion = "7";
	public string PUNgameVersion = "SubZoneRelease7";
	/// <summary>
	/// Width, height and diagonal are filled only by getDisplay on Android and stay 0 on other
	/// platforms.
	/// </summary>
	public float displayWidthInches;
	public float displayHeightInches;
	public float displaySize;
	/// <summary>
	/// Stays "unknown" unless getDisplay runs, which sets "tablet" or "phone".
	/// </summary>
	public string deviceType = "unknown";
	
	public int gameSession = 1;
	/// <summary>
	/// Copy of Screen.sleepTimeout taken in Start by getDeviceSettings.
	/// </summary>
	public int dSetSleepTimeout;	
	/// <summary>
	/// Set by getPlatform. Any platform besides the three it handles keeps "editor", which also
	/// means getDisplay and gaScreen do nothing there.
	/// </summary>
	public string platform = "editor";
	private mainMenu mainmenu;
	/// <summary>
	/// Written only by CheckConnectionToMasterServer.
	/// </summary>
	public bool connectedToInternet;
	public string photonIntent = "no photon";
	public string photonRoomName = string.Empty;

	public bool inappPurchasesReady;
	public string googlePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";


	public string ppplayerName = string.Empty;
	public string ppHudAnimationStyle = "scaleUp";
	public int ppIAPsubtyphoon;
	public int ppIAPsubseawolf;
	public int ppIAPsubborei;
	public int ppcurrentSub = 1;
	/// <summary>
	/// List of unlocked subs as digits, e.g. "123" by default and "123456" in test mode.
	/// </summary>
	public string ppsubsUnlocked = "123";
	public int ppgraphicsQuality = 1;
	public int ppguagesOn = 1;
	public int pphudOn = 1;
	public int ppweaponsOn = 1;
	public int ppsoundOn = 1;
	public int ppsubSpeed;
	public int ppgold;
	public int pptotsubssunk;
	public int pptotshipssunk;
	public float pptottimeplayed;
	/// <summary>
	/// These initial counts match the fallbacks in getPlayerPrefs, so they only matter before it
	/// runs.
	/// </summary>
	public int ppsub1_torp1 = 100;
	public int ppsub1_torp2 = 50;
	public int ppsub1_extr1;
	public int ppsub1_extr2;
	public int ppsub2_torp1 = 100;
	public int ppsub2_torp2 = 50;
	public int ppsub2_extr1;
	public int ppsub2_extr2;
	public int ppsub3_torp1 = 100;
	public int ppsub3_torp2 = 50;
	public int ppsub3_extr1;
	public int ppsub3_extr2;
	public int ppsub4_torp1 = 1000;
	public int ppsub4_torp2 = 500;
	public int ppsub4_extr1 = 1;
	public int ppsub4_extr2;
	public int ppsub5_torp1 = 1000;
	public int ppsub5_torp2 = 500;
	public int ppsub5_extr1 = 1;
	public int ppsub5_extr2;
	public int ppsub6_torp1 = 2000;
	public int ppsub6_torp2 = 1000;
	public int ppsub6_extr1 = 1;
	public int ppsub6_extr2 = 1;
	
	/// <summary>
	/// Shared by Awake and the instance property. Whichever of them runs first stores the first aa,
	/// and later copies compare against it.
	/// </summary>
	static aa s_Instance = null;
	/// <summary>
	/// Makes the first aa persistent across scenes. Any later one, such as a copy in a reloaded
	/// scene, destroys its whole GameObject so only one remains.
	/// </summary>
	void Awake()
	{
		Debug.Log(">>>>>> aa.Awake game SubZone...loadCount="+loadCount);
		if (s_Instance == null)
		{
			s_Instance = this;
			DontDestroyOnLoad(this);

		}
		else if (this != s_Instance)
		{
			Destroy(gameObject);
		}

	}
	/// <summary>
	/// Order matters: the platform and, on Android, the display are read before prefs, and the guest
	/// name is made only after prefs are loaded, so a saved name is never replaced. bootsequence is 0
	/// while this runs and 1 once it has finished.
	/// </summary>
	public void Start()
	{
		loadCount++;
		Debug.Log (">>>>>>...............................  aa.Start " + loadCount);
		bootsequence = 0;
		getPlatform();
		// getDisplay goes through Android Java classes, so it runs only after getPlatform has
		// reported android.
		if (platform == "android") getDisplay();
		getDeviceSettings();
		getPlayerPrefs();
		print ("ppplyaerNmae="+ppplayerName);
		// A missing saved name comes back as "Guest". Either way a name such as "Commander-QX42"
		// is built from two capital letters and a number from 11 to 98, because the int
		// Random.Range excludes its upper bound. The name lives only in the field until
		// savePlayerPrefs runs.
		if (ppplayerName == string.Empty || ppplayerName == "Guest") {
			string newUserName = randStringAlpha(2);
			newUserName = "Commander-"+ newUserName + UnityEngine.Random.Range(11,99).ToString();
			ppplayerName = newUserName;
		}

        // This runs after getPlayerPrefs, so test unlocks replace whatever was saved.
        if (testMode)
        {
            ppsubsUnlocked = "123456";
            ppsub6_torp1 = 2000;
            ppsub6_torp2 = 1000;
        }
		AdManager.instance.setupAds();

		bootsequence = 1;
		Debug.Log(">>>>>> aa.Start complete");
	}
	//-------------------
	public static aa instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(aa)) as aa;
			}

			if (s_Instance == null)
			{
				var obj = new GameObject("aa");
				s_Instance = obj.AddComponent(typeof(aa)) as aa;
				Debug.Log("Could not locate an aa object.  aa was Generated Automaticly.");
			}

			return s_Instance;
		}
	}
	//--------------------
	private IEnumerator CheckConnectionToMasterServer()
	{
		Ping pingMasterServer = new Ping("203.0.113.24");
		Debug.Log (pingMasterServer.ip);
		
		float startTime = Time.time;
		while (!pingMasterServer.isDone && Time.time < (startTime + 5))
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		if(pingMasterServer.isDone)
		{
			connectedToInternet = true;
			Debug.Log("OK internet connection detected");
		}
		else
		{
			connectedToInternet = false;
			Debug.Log("NO internet connection detected!");
			
		}
	}
	
	//--------------------
	private void getPlatform()
	{
		switch(Application.platform)
		{
		    case RuntimePlatform.WindowsPlayer:
			platform = "windows";
			break;
		    case RuntimePlatform.Android:
			platform = "android";
			break;
		    case RuntimePlatform.WindowsEditor:
			platform = "editor";
			break;

		}


		
	}
	//--------------------
	public void DoSomeThing()
    {
        Debug.Log("Doing something now", this); // Method to confirm the singleton is found.
    }
	//--------------------
	public string RandRoomName()
	{
		string[] Words = new string[] {
	"Kronotsky",
	"Polevskoy",
	"Vasilev",
	"Western",
	"Laptev",
	"Golovin",
	"Norilsk",
	"North",
	"Tumanskaya",
	"East",
	"West",
	"Karamazov",
	"Manchurian",
	"Black",
	"Sakhalin",
	"Keta",
	"Siberian",
	"Russian",
	"Okhotsk",
	"Pacific",
	"Rocky",
	"Ulyanovsk",
	"Dobryanka",
	"Igarka"
		

		 };
		string[] Words2 = new string[] {
			"Fathoms",
			"Divide",
			"Reach",
			"Deep",
			"Basin",
			"Bay",
			"Channel",
			"Fjord",
			"Gulf",
			"Harbor",
			"Inlet ",
			"Ocean",
			"Run",
			"Sea",
			"Sound",
			"Strait",
			"Tide",
			"Passage",
			"Range",
			"Trench",
			"Waters"


		};

		int length = Words.Length;
		int length2 = Words2.Length;
		string word = Words [Random.Range (0, length)] + " " + Words2 [Random.Range (0, length2)];
		return word;
	}
	//--------------------
	private void getPlayerPrefs()
	{
		
		Debug.Log (".....Getting player prefs");
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "PREFS_KEY_1";
		EncryptedPlayerPrefs.keys[1] = "PREFS_KEY_2";
		EncryptedPlayerPrefs.keys[2] = "PREFS_KEY_3";
		EncryptedPlayerPrefs.keys[3] = "PREFS_KEY_4";
		EncryptedPlayerPrefs.keys[4] = "PREFS_KEY_5";


		// Writes a default only when PlayerPrefs has no entry of that name, so existing saved
		// values are left alone.
		if(!PlayerPrefs.HasKey("HudAnimationStyle"))EncryptedPlayerPrefs.SetString("HudAnimationStyle", "scaleUp");
		if(!PlayerPrefs.HasKey("subSpeed"))EncryptedPlayerPrefs.SetInt("subSpeed",0);
		if(!PlayerPrefs.HasKey("totsubssunk"))EncryptedPlayerPrefs.SetInt("totsubssunk",0);
		if(!PlayerPrefs.HasKey("totshipssunk"))EncryptedPlayerPrefs.SetInt("totshipssunk",0);
		if(!PlayerPrefs.HasKey("tottimeplayed"))EncryptedPlayerPrefs.SetFloat("tottimeplayed",0.0f);
		
		
		
		// Each read gives a fallback for when nothing is saved. A first run gets "Guest", which
		// Start then replaces, and 5000 gold rather than the field's initial 0.
		ppplayerName = EncryptedPlayerPrefs.GetString("playerName","Guest");
		ppHudAnimationStyle = EncryptedPlayerPrefs.GetString("HudAnimationStyle","alphaFade");
		ppcurrentSub = EncryptedPlayerPrefs.GetInt("currentSub",1);
		ppsubsUnlocked = EncryptedPlayerPrefs.GetString("subsUnlocked","123");
		ppgraphicsQuality = EncryptedPlayerPrefs.GetInt("graphicsQuality",1);



		ppguagesOn = EncryptedPlayerPrefs.GetInt("guagesOn",1);
		pphudOn = EncryptedPlayerPrefs.GetInt("hudOn",1);


		ppweaponsOn = EncryptedPlayerPrefs.GetInt("weaponsOn",1);
		ppsoundOn = EncryptedPlayerPrefs.GetInt("soundOn",1);

		ppsubSpeed = EncryptedPlayerPrefs.GetInt("subSpeed",0);
		pptotsubssunk = EncryptedPlayerPrefs.GetInt("totsubssunk",0);
		pptotshipssunk = EncryptedPlayerPrefs.GetInt("totshipssunk",0);
		pptottimeplayed = EncryptedPlayerPrefs.GetFloat("tottimeplayed",0.0f);
		
		ppgold = EncryptedPlayerPrefs.GetInt("gold",5000);
		ppsub1_torp1 = EncryptedPlayerPrefs.GetInt("sub1_torp1",100);
		ppsub1_torp2 = EncryptedPlayerPrefs.GetInt("sub1_torp2",50);
		ppsub1_extr1 = EncryptedPlayerPrefs.GetInt("sub1_extr1",0);
		ppsub1_extr2 = EncryptedPlayerPrefs.GetInt("sub1_extr2",0);
		
		ppsub2_torp1 = EncryptedPlayerPrefs.GetInt("sub2_torp1",100);
		ppsub2_torp2 = EncryptedPlayerPrefs.GetInt("sub2_torp2",50);
		ppsub2_extr1 = EncryptedPlayerPrefs.GetInt("sub2_extr1",0);
		ppsub2_extr2 = EncryptedPlayerPrefs.GetInt("sub2_extr2",0);
		
		ppsub3_torp1 = EncryptedPlayerPrefs.GetInt("sub3_torp1",100);
		ppsub3_torp2 = EncryptedPlayerPrefs.GetInt("sub3_torp2",50);
		ppsub3_extr1 = EncryptedPlayerPrefs.GetInt("sub3_extr1",0);
		ppsub3_extr2 = EncryptedPlayerPrefs.GetInt("sub3_extr2",0);
		
		// Subs 4 to 6 fall back to larger torpedo stocks and one first extra, and sub 6 also to
		// one second extra.
		ppsub4_torp1 = EncryptedPlayerPrefs.GetInt("sub4_torp1",1000);
		ppsub4_torp2 = EncryptedPlayerPrefs.GetInt("sub4_torp2",500);
		ppsub4_extr1 = EncryptedPlayerPrefs.GetInt("sub4_extr1",1);
		ppsub4_extr2 = EncryptedPlayerPrefs.GetInt("sub4_extr2",0);
		
		ppsub5_torp1 = EncryptedPlayerPrefs.GetInt("sub5_torp1",1000);
		ppsub5_torp2 = EncryptedPlayerPrefs.GetInt("sub5_torp2",500);
		ppsub5_extr1 = EncryptedPlayerPrefs.GetInt("sub5_extr1",1);
		ppsub5_extr2 = EncryptedPlayerPrefs.GetInt("sub5_extr2",0);
		
		ppsub6_torp1 = EncryptedPlayerPrefs.GetInt("sub6_torp1",2000);
		ppsub6_torp2 = EncryptedPlayerPrefs.GetInt("sub6_torp2",1000);
		ppsub6_extr1 = EncryptedPlayerPrefs.GetInt("sub6_extr1",1);
		ppsub6_extr2 = EncryptedPlayerPrefs.GetInt("sub6_extr2",1);

		print ("xxx aa.instance.getplayerprefs topr1="+ppsub1_torp1);
	}
	//--------------------
	public void savePlayerPrefs()
	{
		Debug.Log (".....Saving player prefs");
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "PREFS_KEY_1";
		EncryptedPlayerPrefs.keys[1] = "PREFS_KEY_2";
		EncryptedPlayerPrefs.keys[2] = "PREFS_KEY_3";
		EncryptedPlayerPrefs.keys[3] = "PREFS_KEY_4";
		EncryptedPlayerPrefs.keys[4] = "PREFS_KEY_5";

		EncryptedPlayerPrefs.SetString("playerName", ppplayerName);
		EncryptedPlayerPrefs.SetString("HudAnimationStyle", ppHudAnimationStyle);
		EncryptedPlayerPrefs.SetInt("currentSub", ppcurrentSub);
		EncryptedPlayerPrefs.SetString("subsUnlocked", ppsubsUnlocked);
		EncryptedPlayerPrefs.SetInt("graphicsQuality", ppgraphicsQuality);
		EncryptedPlayerPrefs.SetInt("guagesOn", ppguagesOn);
		EncryptedPlayerPrefs.SetInt("hudOn", pphudOn);
		EncryptedPlayerPrefs.SetInt("weaponsOn", ppweaponsOn);
		EncryptedPlayerPrefs.SetInt("soundOn", ppsoundOn);
		EncryptedPlayerPrefs.SetInt("subSpeed", ppsubSpeed);

		EncryptedPlayerPrefs.SetInt("gold", ppgold);
		EncryptedPlayerPrefs.SetInt("totsubssunk", pptotsubssunk);
		EncryptedPlayerPrefs.SetInt("totshipssunk", pptotshipssunk);
		EncryptedPlayerPrefs.SetFloat("tottimeplayed", pptottimeplayed);
		EncryptedPlayerPrefs.SetInt("sub1_torp1", ppsub1_torp1);
		EncryptedPlayerPrefs.SetInt("sub1_torp2", ppsub1_torp2);
		EncryptedPlayerPrefs.SetInt("sub1_extr1", ppsub1_extr1);
		EncryptedPlayerPrefs.SetInt("sub1_extr2", ppsub1_extr2);
		

		EncryptedPlayerPrefs.SetInt("sub2_torp1", ppsub2_torp1);
		EncryptedPlayerPrefs.SetInt("sub2_torp2", ppsub2_torp2);
		EncryptedPlayerPrefs.SetInt("sub2_extr1", ppsub2_extr1);
		EncryptedPlayerPrefs.SetInt("sub2_extr2", ppsub2_extr2);

		EncryptedPlayerPrefs.SetInt("sub3_torp1", ppsub3_torp1);
		EncryptedPlayerPrefs.SetInt("sub3_torp2", ppsub3_torp2);
		EncryptedPlayerPrefs.SetInt("sub3_extr1", ppsub3_extr1);
		EncryptedPlayerPrefs.SetInt("sub3_extr2", ppsub3_extr2);
		


		EncryptedPlayerPrefs.SetInt("sub4_torp1", ppsub4_torp1);
		EncryptedPlayerPrefs.SetInt("sub4_torp2", ppsub4_torp2);
		EncryptedPlayerPrefs.SetInt("sub4_extr1", ppsub4_extr1);
		EncryptedPlayerPrefs.SetInt("sub4_extr2", ppsub4_extr2);

		EncryptedPlayerPrefs.SetInt("sub5_torp1", ppsub5_torp1);
		EncryptedPlayerPrefs.SetInt("sub5_torp2", ppsub5_torp2);
		EncryptedPlayerPrefs.SetInt("sub5_extr1", ppsub5_extr1);
		EncryptedPlayerPrefs.SetInt("sub5_extr2", ppsub5_extr2);

		EncryptedPlayerPrefs.SetInt("sub6_torp1", ppsub6_torp1);
		EncryptedPlayerPrefs.SetInt("sub6_torp2", ppsub6_torp2);
		EncryptedPlayerPrefs.SetInt("sub6_extr1", ppsub6_extr1);
		EncryptedPlayerPrefs.SetInt("sub6_extr2", ppsub6_extr2);
		
		print ("xxx aa.instance.SAVEPREFS torp1="+ppsub1_torp1);

	}
	//--------------------
	private void getDisplay()
	{
		AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaClass cls_DisplayMetrics = new AndroidJavaClass( "android.util.DisplayMetrics" );
		AndroidJavaObject objDisplayMetrics = new AndroidJavaObject( "android.util.DisplayMetrics" );

		AndroidJavaObject objActivity = jc.GetStatic< AndroidJavaObject >( "currentActivity" );
		AndroidJavaObject objWindowManager = objActivity.Call< AndroidJavaObject >( "getWindowManager" );
		AndroidJavaObject objDisplay = objWindowManager.Call< AndroidJavaObject >( "getDefaultDisplay" );
		
		objDisplay.Call( "getMetrics", objDisplayMetrics );
		
		float density = objDisplayMetrics.Get<float>( "density" );
		int densityDPI = objDisplayMetrics.Get<int>( "densityDpi" );
		int displayHeightPixels = objDisplayMetrics.Get<int>( "heightPixels" );
		int displayWidthPixels = objDisplayMetrics.Get<int>( "widthPixels" );
		float scaledDensity = objDisplayMetrics.Get<float>( "scaledDensity" );
		float xDPI = objDisplayMetrics.Get<float>( "xdpi" );
		float yDPI = objDisplayMetrics.Get<float>( "ydpi" );
		
	
		displayWidthInches	= displayWidthPixels / xDPI;
		displayHeightInches = displayHeightPixels / yDPI;
		
		// Diagonal by Pythagoras: sqrt(2.7² + 4.8²) = sqrt(30.33) ≈ 5.5 in for the example above.
		float screenDiagInchesSquared = (displayWidthInches) * (displayWidthInches) + (displayHeightInches) * (displayHeightInches);
		displaySize = Mathf.Sqrt(screenDiagInchesSquared);
		
		Debug.Log( "android.util.DisplayMetrics:" );
		Debug.Log( "nDensity: " + density );
		Debug.Log( "nDensityDPI: " + densityDPI );
		Debug.Log( "nHeightPixels: " + displayHeightPixels );
		Debug.Log( "nWidthPixels: " + displayWidthPixels );
		Debug.Log( "nScaledDensity: " + scaledDensity );
		Debug.Log( "nXDPI: " + xDPI );
		Debug.Log( "nYDPI: " + yDPI );
		Debug.Log ("width inches: " + displayWidthInches );
		Debug.Log ("height inches: " + displayHeightInches );
		Debug.Log ("size: " + displaySize);


		// A diagonal of 6 inches or more counts as a tablet, so the 5.5 in example is a phone.
		if(displaySize >= 6)
		{
			deviceType = "tablet";
		}
		else
		{
			deviceType = "phone";
		}
	}
	//-------------------
	private void setQuality()
	{
	
	}
	//----------------------
	public string randString(int len)
	{
		string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		string newRand = string.Empty;
		for(int i=0; i<len; i++)
		{
			newRand = newRand + chars[Random.Range(0,chars.Length)];
			
		}
		return newRand;
	}
	//--------------
	public string randStringAlpha(int len)
	{
		string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string newRand = string.Empty;
		for(int i=0; i<len; i++)
		{
			newRand = newRand + chars[Random.Range(0,chars.Length)];
			
		}
		return newRand;
	}
	//---------------------------
	private void getDeviceSettings()
	{
		dSetSleepTimeout = Screen.sleepTimeout;
	}
	//----------------------------
	public void gaScreen(string thescreen)
	{
		if(platform == "android" && GoogleAnalytics.instance) 
		{
			GoogleAnalytics.instance.LogScreen(thescreen);
		}

	}
}
