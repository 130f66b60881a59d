/*
 * The master client runs a shared cycle of day/night and fog changes and broadcasts each change by
 * Photon RPC. Every client applies it through setFogStyle, which switches the mist and fog objects
 * on or off and starts LeanTween alpha loops on them. Update does nothing until StartUp has run,
 * because StartUp sets the first deadlines and isActive. dayTime and fogStyle are the shared
 * state; setNight and setDay both re-enter setFogStyle so the current style is re-applied in the
 * matching day or night variant.
 */
using UnityEngine;

public class WeatherManager : Photon.MonoBehaviour {



	//weather changes
	public bool dayTime=true;//daytime is on by default
	public string fogStyle="lightMist";
	/// <summary>
	/// lastFogStyle and lastDayTime record what setFogStyle last applied. Because lastDayTime
	/// starts false while dayTime starts true, the first setFogStyle call always reconfigures the
	/// objects.
	/// </summary>
	private string lastFogStyle="lightMist";
	public bool isFogOn=false;
	public bool isMistOn=false;
	private bool lastDayTime=false;
	private float dayNightTime=150;//times in seconds to switch back and forth
	public float mistAlpha=0;
	public float fogAlpha=0;
	public GameObject camFogDay;//these are objects that are turned on/off with daynight changes
	public GameObject mistFar;//big texture far away on all sides- not depending on height!
	public GameObject mistNear;//surface level mist depending on water surface height
	public GameObject mistNearNight;
	public GameObject lightHouse1;//lighthouse halos 
	public GameObject lightHouse2;
	/// <summary>
	/// Both counters hold absolute Time.time deadlines, not elapsed time.
	/// </summary>
	private float dayNightTimeCount=0;
	private float fogTime=50;//the fog is constant but changes over times based on this
	private float fogTimeCount=0;
	private bool changedWarned=false;
	private bool isActive=false;
	static WeatherManager s_Instance = null;
	
	public void StartUp()
	{
		dayTime=true;
		camFogDay.active=false;
		mistFar.active=false;
		mistNear.active=false;
		mistNearNight.active=false;
		lightHouse1.active=false;
		lightHouse2.active=false;
		setFogStyle("mediumMist");
		dayNightTimeCount=Time.time+dayNightTime;//set daynight timer to increment
		changedWarned=false;
		fogTimeCount=Time.time+fogTime;
		
		isActive=true;
	}
	
	
	/// <summary>
	/// Caches the first WeatherManager found in the scene. If there is none, it adds one to a new
	/// GameObject, and that new instance has none of its GameObject fields assigned.
	/// </summary>
	public static WeatherManager instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof (WeatherManager)) as WeatherManager;
			}
			
			
			if (s_Instance == null)
			{
				GameObject go = new GameObject("WeatherManager");
				s_Instance = go.AddComponent(typeof (WeatherManager)) as WeatherManager;
				Debug.Log("Could not locate an WeatherManager object. WeatherManager was Generated Automaticly.");
			}
			
			
			return s_Instance;
		}
	}
	
	


	// Update is called once per frame
	void Update () {
		
		if(isActive==false)
		{
			return;
		}
		
		// Only the master client checks the deadlines and broadcasts changes; other clients change
		// state only through the RPCs below.
		if(PhotonNetwork.isMasterClient==true)
		{
			//time weather change daynight
			if(Time.time>dayNightTimeCount)
			{
				dayTime=!dayTime;
				int dt=1;
				if(dayTime==false)
				{
					dt=0;
				}
				changedWarned=false;
				photonView.RPC ("rpc_changeDayNight", PhotonTargets.All, dt);
				// The next flip comes 130 to 170 seconds later: dayNightTime 150, plus or minus up
				// to 20.
				dayNightTimeCount=Time.time+(dayNightTime+Random.Range(-20f,20f));
				
			}
			else//if dayTime is almost done, show a warning that it's changing soon!
			{
				// Warns once per cycle when fewer than 6 seconds remain. changedWarned is cleared
				// at each flip so the next cycle can warn again.
				if(dayNightTimeCount-Time.time<6 && changedWarned==false)
				{
					changedWarned=true;
					photonView.RPC ("rpc_aboutToChange", PhotonTargets.All, 0);
				}
			}
			
			
			//time fog style change
			if(Time.time>fogTimeCount)
			{
				// Rescheduled every 30 to 70 seconds whether or not a change happens.
				fogTimeCount=Time.time+fogTime+Random.Range(-20f,20f);
				
				// The integer Random.Range(0,100) gives 0 to 99, so this passes for 69 of 100
				// values, and only in daytime.
				if(Random.Range (0,100)>30 && dayTime==true)
				{
					print("CCC 1 mast changing fog style...");
					changeFogStyle();
					// fogStyle was already updated locally by changeFogStyle; the RPC to All
					// carries that value to every client.
					photonView.RPC ("rpc_changeFog", PhotonTargets.All, fogStyle);
				}
			}
		}
	}
	
	
	
	
	[RPC]
	private void rpc_changeDayNight(int dayt)//do daynight thing
	{
		print ("weather rpc dayt="+dayt);
		// Clients with health 0 or below skip both the switch and resetWeather, so their dayTime
		// keeps its old value until a later RPC arrives.
		if(PlayerManager.instance.health>0)
		{
			if(dayt==1)
			{
				setDay();
			}
			else
			{
				setNight();
			}
			GameManager.instance.resetWeather();
		}
		else
		{
			print ("weather health<0???????????t="+dayt);
		}
	}
	
	
	[RPC]
	private void rpc_aboutToChange(int dummy)
	{
		if(PlayerManager.instance.health>0)
		{
			SoundManager.instance.playSound("bellboy",Vector3.zero,1,1,false,null);
		}
	}
	
	[RPC]
	private void rpc_changeFog(string thefogstyle)
	{
		print ("RPC change fog to style="+thefogstyle);
		setFogStyle(thefogstyle);
	}
	

	public void setFogStyle(string theFogStyle)
	{
		fogStyle=theFogStyle;
		// When neither the style nor the time of day has changed, it returns without touching
		// objects or tweens, so loops that are already running carry on undisturbed.
		if(fogStyle!=lastFogStyle || dayTime!=lastDayTime)
		{
			lastFogStyle=fogStyle;
			lastDayTime=dayTime;
			
			// Cancelling first stops a previous loop's completion callback from chaining on after
			// the style changes.
			if(LeanTween.isTweening(mistNear))LeanTween.cancel(mistNear);//stop any tweens in & out
			if(LeanTween.isTweening(mistNearNight))LeanTween.cancel(mistNearNight);//stop any tweens in & out
			if(LeanTween.isTweening(camFogDay))LeanTween.cancel(camFogDay);//stop any tweens in & out
			switch (fogStyle)
			{
			case "heavyFog":
				SoundManager.instance.playSound("foghorn",Vector3.zero,Random.Range(0.7f,1f),Random.Range(0.2f,0.5f),false,null);
			
				mistFar.active=true;
				if(dayTime==false)
				{
					camFogDay.active=false;
					mistNear.active=false;
					mistNearNight.active=true;
				}
				else
				{
					camFogDay.active=true;
					mistNear.active=true;
					mistNearNight.active=false;
					animateFogHeavy1();//start the in&out animation thing
				}
				animateHeavyMist1();//start the in&out animation thing
				break;
			case "lightMist":
				mistFar.active=true;
				LeanTween.cancel (camFogDay);
				camFogDay.active=false;
				if(LeanTween.isTweening(mistNear))LeanTween.cancel(mistNear);
				if(LeanTween.isTweening(mistNearNight))LeanTween.cancel(mistNearNight);
				if(dayTime==false)
				{
					mistNear.active=false;
					mistNearNight.active=true;
				}
				else
				{
					animateLightMist1();//start the in&out animation thing
					mistNear.active=true;
					mistNearNight.active=false;
				}
				break;
			case "mediumMist":
				mistFar.active=true;
				if(LeanTween.isTweening(mistNear))LeanTween.cancel(mistNear);
				if(LeanTween.isTweening(mistNearNight))LeanTween.cancel(mistNearNight);
				if(LeanTween.isTweening(camFogDay))LeanTween.cancel(camFogDay);
				if(dayTime==false)
				{
					animateMediumMistNight1();
					mistNear.active=false;
					mistNearNight.active=true;
				}
				else
				{
					animateLightMist1();//start the in&out animation thing
					mistNear.active=true;
					mistNearNight.active=false;
				}
				// In medium mist, camFogDay is faded to 0 over 2 seconds rather than deactivated.
				LeanTween.alpha(camFogDay,0,2);
				animateHeavyMist1();//start the in&out animation thing
				break;
			// These two styles leave mistFar as it was, and the tweens cancelled above stay
			// stopped.
			case "noMist":
				mistNear.active=false;
				mistNearNight.active=false;
				break;
			case "noMistNoFog":
				mistNear.active=false;
				mistNearNight.active=false;
				camFogDay.active=false;
				break;
			}
		}
	}
	
	
	
	/// <summary>
	/// Each pair of methods forms an endless loop: each tween's completion starts its partner. It
	/// runs until LeanTween.cancel is called on that object. For example, the heavy fog loop rises
	/// to an alpha of 0.5 to 0.7, then waits 1 to 10 seconds before falling to 0.3 to 0.5.
	/// </summary>
	private void animateFogHeavy1()
	{
		LeanTween.alpha(camFogDay,Random.Range(0.5f,0.7f),Random.Range(6f,15f)).setOnComplete(animateFogHeavy2);
	}
	private void animateFogHeavy2()
	{
		LeanTween.alpha(camFogDay,Random.Range(0.3f,0.5f),Random.Range(6f,10f)).setOnComplete(animateFogHeavy1).setDelay(Random.Range (1f,10f));
	}
	private void animateLightMist1()
	{
		LeanTween.alpha(mistNear,Random.Range(0.3f,0.5f),Random.Range(3f,8f)).setOnComplete(animateLightMist2);
	}
	private void animateLightMist2()
	{
		// The int 0 and float 0.1f resolve to the float overload, giving an alpha between 0 and
		// 0.1.
		LeanTween.alpha(mistNear,Random.Range(0,0.1f),Random.Range(3f,8f)).setOnComplete(animateLightMist1);
	}
	private void animateHeavyMist1()
	{
		LeanTween.alpha(mistNear,Random.Range(0.6f,0.8f),Random.Range(5f,11f)).setOnComplete(animateHeavyMist2);
	}
	private void animateHeavyMist2()
	{
		LeanTween.alpha(mistNear,Random.Range(0.4f,0.5f),Random.Range(4f,8f)).setOnComplete(animateHeavyMist1);
	}
	private void animateMediumMistNight1()
	{
		LeanTween.alpha(mistNearNight,Random.Range(0.3f,0.5f),Random.Range(3f,8f)).setOnComplete(animateMediumMistNight2);
	}
	private void animateMediumMistNight2()
	{
		LeanTween.alpha(mistNearNight,Random.Range(0,0.1f),Random.Range(3f,8f)).setOnComplete(animateMediumMistNight1);
	}
	

	/// <summary>
	/// dayTime is set before setFogStyle, so the unchanged style passes the lastDayTime check and
	/// is re-applied in its night form.
	/// </summary>
	public void setNight()
	{
		dayTime=false;
		setFogStyle(fogStyle);
		lightHouse1.active=true;//the lighthouses
		lightHouse2.active=true;
		ShipMan.instance.setVis("night");
	}
	
	public void setDay()
	{
		dayTime=true;
		setFogStyle(fogStyle);
		lightHouse1.active=false;//the lighthouses
		lightHouse2.active=false;
		// Ship visibility follows the fog only in daytime; at night it is always "night".
		if(fogStyle=="heavyFog")
		{
			ShipMan.instance.setVis("fog");
		}
		else
		{
			ShipMan.instance.setVis("normal");
		}
	}
	
	
	/// <summary>
	/// Random.Range(0,100) gives 0 to 99. lightMist becomes mediumMist for 59 of 100 values.
	/// mediumMist becomes lightMist for 69 of them and heavyFog otherwise. heavyFog becomes
	/// mediumMist for 69 and otherwise stays. Any other style is left unchanged.
	/// </summary>
	private void changeFogStyle()
	{
		if(fogStyle=="lightMist")
		{
			if(Random.Range(0,100)>40)
			{
				fogStyle="mediumMist";
			}
		}
		else if(fogStyle=="mediumMist")
		{
			if(Random.Range(0,100)>30)
			{
				fogStyle="lightMist";
			}
			else
			{
				fogStyle="heavyFog";
			}
		}
		else if(fogStyle=="heavyFog")
		{
			if(Random.Range(0,100)>30)
			{
				fogStyle="mediumMist";
			}
		}
	}
	
	/// <summary>
	/// Rebroadcasts this client's dayTime and fogStyle to everyone. Receivers whose state already
	/// matches skip the reconfiguration in setFogStyle, but setDay or setNight still updates the
	/// lighthouses and ship visibility, and resetWeather still runs.
	/// </summary>
	public void refreshWeather()
	{
		int dt=1;
		if(dayTime==false)
		{
			dt=0;
		}
		photonView.RPC ("rpc_changeDayNight", PhotonTargets.All, dt);
		photonView.RPC ("rpc_changeFog", PhotonTargets.All, fogStyle);
	}
}
