/*
 * Plays the game's audio from one scene object. One-shot and positional sounds go through
 * playSound, which builds a temporary GameObject with its own AudioSource, picks a clip by name,
 * and destroys the object once a non-looping clip ends. Continuous effects use the AudioSources
 * already on this object, which Start maps by index. playSoundEffects and stopSoundEffects fade
 * those sources in and out with LeanTween tweens that call the private fade methods by name, so
 * Start must have run before either is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour 
{
	private List<string> registeredSounds;
	private List<int> registeredSoundsState;
	private List<Transform> registeredSoundsPosition;
	public AudioClip testsound;
	public AudioClip mediumFire;
	public AudioClip torpedoExplode;
	public AudioClip torpedoExplodeUnderwater;
	public AudioClip torpedo1Fire;
	public AudioClip torpedo2Fire;
	public AudioClip torpedo3Fire;
	public AudioClip mineTimerFire;
	public AudioClip underwaterBubble;
	public AudioClip waterSurfaceExplode;
	public AudioClip shipCruiserCannon;
	public AudioClip deadMusic;
	public AudioClip buttonClick;
	public AudioClip salvaging;
	public AudioClip gotSalvageItem;
	public AudioClip shootFireBall;
	public AudioClip fireOut;
	public AudioClip bellboy;
	public AudioClip foghorn;
	public AudioClip aimOnTarget;
	public AudioClip ping;
	public AudioClip playerArrive;
	public AudioClip playerLeave;
	public AudioClip zoomPeriscope;
	public AudioClip purchaseSucceed;
	public AudioClip purchaseFail;
	
	public float nearDistance = 50.0f;  // from center of vehicle
	
	public float maxUnderwaterVolume = 0.03f;
	public float maxSurfaceVolume = 0.03f;
	
	/// <summary>
	/// These fixed slots are filled in Start from this object's own AudioSources, and each plays
	/// one effect that is faded in and out rather than created per call.
	/// </summary>
	private AudioSource  soundWind;
	private AudioSource  soundUnderwater;
	private AudioSource  soundPing;
	private AudioSource  soundTorpedo;
	private AudioSource  soundDepthWarning;
	private AudioSource  soundSubDamageAlarm;
	private AudioSource  soundSubDead;
	private AudioSource  soundSalvage;
	private AudioSource  soundSalvaging;
	private AudioSource  soundSpeedBoost;
	
	public AudioSource[] soundSources;
	
	
	
	// single instance of this class that is available everywhere
	
	public static SoundManager instance
	{
		// The lookup order is the cached field, then a scene search, then a new object named
		// SoundManager. An object created here carries no AudioSources, while Start needs at least
		// nine.
		get
		{
			//If _instance has not been assigned yet, find an instance within the scene.s
			if(s_Instance == null)
				s_Instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			//If an instance can not be found within the scene, generate one.
			if(s_Instance == null)
			{
				GameObject go = new GameObject("SoundManager");
				s_Instance = go.AddComponent(typeof(SoundManager)) as SoundManager;
				Debug.Log("Could not locate an SoundManaer object.  SoundManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	public void Awake()
	{
	}
	
	public void Start()
	{
		// GetComponents returns the sources in their component order on this object, so the
		// inspector order sets the mapping: 0 wind, 1 underwater, 2 ping, 3 torpedo, 4 depth
		// warning, 5 damage alarm, 6 dead, 7 salvage, 8 speed boost.
		soundSources = GetComponents<AudioSource>();
		soundWind = soundSources[0];
		soundUnderwater = soundSources[1];
		soundPing = soundSources[2];
		soundTorpedo = soundSources[3];
		soundDepthWarning = soundSources[4];
		soundSubDamageAlarm = soundSources[5];
		soundSubDead = soundSources[6];
		soundSalvage = soundSources[7];
		soundSpeedBoost = soundSources[8];
	}
	
	private static SoundManager s_Instance = null;
	
	public void playSound(string soundname, Vector3 pos, float newpitch, float newvolume, bool loop, Transform theParent  )
	{
		// to enable a time out, I notice that we need to create a container instead of only an audio source
			GameObject go = null;
			// With a parent there is at most one TempAudio child at a time, so a second request
			// while one still exists returns without sound. A new child follows the parent as it
			// moves.
			if(theParent != null)
			{
				if(theParent.transform.Find("TempAudio")) 
					{
					return; 
					}
				go = new GameObject("TempAudio");
				go.transform.position = pos;
				go.transform.parent = theParent;
			}
			else
			{
				go = new GameObject("TempAudio");
				// Vector3.zero counts as no position here, and the sound then plays at the
				// manager's own position.
				if(pos == Vector3.zero)
					{go.transform.position = transform.position;	}
				else
					{go.transform.position = pos;}
			}
			
			AudioSource aSource = go.AddComponent<AudioSource>();
			// Logarithmic rolloff makes the sound fade with distance from the listener.
			aSource.rolloffMode = AudioRolloffMode.Logarithmic;
		
			if (loop)
				{
				aSource.loop = true;
				}
			
			// Names with no clip here, among them jump, projectileexplode, mineexplode and any
			// unknown string, leave clip null. The source then has nothing to play, and the object
			// is destroyed at once.
			switch(soundname)
			{ 
				case "buttonClick": aSource.clip = buttonClick;
					break;
				case "jump":
					break;
				case "projectileexplode":
					break;
				case "mineexplode":
					break;
				case "test1": 	aSource.clip = testsound;
					break;
				case "mediumFire": 	aSource.clip = mediumFire;
					break;
				case "torpedoExplode": 	aSource.clip = torpedoExplode;
					break;
				case "torpedoExplodeUnderwater": 	aSource.clip = torpedoExplodeUnderwater;
					break;
				case "torpedo1Fire": 	aSource.clip = torpedo1Fire;
					break;
				case "torpedo2Fire": 	aSource.clip = torpedo2Fire;
					break;
				case "underwaterBubble": 	aSource.clip = underwaterBubble;
					break;
				case "waterSurfaceExplode": 	aSource.clip = waterSurfaceExplode;
					break;
				case "shipCruiserCannon": 	aSource.clip = shipCruiserCannon;
					break;
				case "deadMusic": 	aSource.clip = deadMusic;
					break;
				case "salvaging": 	aSource.clip = salvaging;
					break;
				case "gotSalvageItem": 	aSource.clip = gotSalvageItem;
					break;
				case "shootFireBall": 	aSource.clip = shootFireBall;
					break;
				case "fireOut": 	aSource.clip = fireOut;
					break;
				case "bellboy": 	aSource.clip = bellboy;
					break;
				case "foghorn": 	aSource.clip = foghorn;
					break;		
				case "purchaseSucceed": 	aSource.clip = purchaseSucceed;
					break;		
				case "purchaseFail": 	aSource.clip = purchaseFail;
					break;		
				case "aimOnTarget": 	aSource.clip = aimOnTarget;
					break;		
				case "ping": 	aSource.clip = ping;
					break;		
				case "playerArrive": 	aSource.clip = playerArrive;
					break;
				case "playerLeave": 	aSource.clip = playerLeave;
					break;
				case "zoomPeriscope": 	aSource.clip = zoomPeriscope;
					break;
			}
			
			aSource.Stop();
			aSource.pitch = newpitch;
			aSource.volume = newvolume;
			
			aSource.Play(); 
		
			// Non-looping sounds are destroyed after the clip's length in seconds, so a 1.5 s clip
			// gets a 1.5 s delay; looping ones are not destroyed here.
			if(!loop) {
				Destroy(go, aSource.clip != null ? aSource.clip.length : 0f);
				}
	}
	
	
	/// <summary>
	/// Each faded effect starts only if its source is silent: volume drops to 0, the source plays,
	/// and a one-second tween raises it to vol. A call while the effect is already playing changes
	/// nothing.
	/// </summary>
	public void playSoundEffects(string sound, float vol, float pitch)
	{
		switch(sound)
		{
			case "surface":
				if(!soundWind.isPlaying)
				{
					soundWind.volume = 0;
					soundWind.Play();
					LeanTween.value(gameObject, "fadeWind" , 0f,vol, 1f);
				}
				
				break;
			case "underwater":
				if(!soundUnderwater.isPlaying)
				{
					soundUnderwater.volume = 0;
					soundUnderwater.Play();
					LeanTween.value(gameObject, "fadeUnderwater" , 0f,vol, 1f);
				}
				break;
			case "salvaging":
				if(!soundSalvage.isPlaying)
				{
					soundSalvage.volume = 0;
					soundSalvage.Play();
					LeanTween.value(gameObject, "fadeSalvage" , 0f, vol, 1f);
				}
				break;
			case "SubDead":
				if(!soundSubDead.isPlaying)
				{
					soundSubDead.volume = 0;
					soundSubDead.Play();
					LeanTween.value(gameObject, "fadeSubDead" , 0f, vol, 1f);
				}
				break;
			case "depthWarning":
				// The depth warning is the exception: its volume follows vol on every call, and it
				// starts at once with no fade.
				soundDepthWarning.volume = vol;
				if(!soundDepthWarning.isPlaying)
				{
					soundDepthWarning.Play();
				}
				break;
			case "SubDamageAlarm":
				if(!soundSubDamageAlarm.isPlaying)
				{
					soundSubDamageAlarm.volume = 0;
					soundSubDamageAlarm.Play();
					LeanTween.value(gameObject, "fadeSubDamageAlarm" , 0f, vol, 1f);
				}
				break;
				
			case "speedBoost":
				if(!soundSpeedBoost.isPlaying)
				{
					soundSpeedBoost.volume = 0;
					soundSpeedBoost.Play();
					LeanTween.value(gameObject, "fadeSpeedBoost" , 0f, vol, 1f);
				}
				break;
		}
	}
	
	/// <summary>
	/// Underwater and wind fade from their current volume to 0 over half a second before stopping,
	/// and stop at once if already silent; the other sources stop straight away.
	/// </summary>
	public void stopSoundEffects(string sound)
	{
		float theVol = 0;
		switch(sound)
		{
			case "underwater":
				// The fade lowers the volume to 0 and stops the source when it ends.
				if(soundUnderwater.volume > 0)
				{
					theVol = soundUnderwater.volume;
					LeanTween.value(gameObject, "fadeUnderwater" , theVol , 0, 0.5f).setOnComplete(soundUnderwater.Stop);
				}
				else
				{
				soundUnderwater.Stop();
				}
				break;
			case "surface":
				if(soundWind.volume > 0)
				{
					theVol = soundWind.volume;
					LeanTween.value(gameObject, "fadeWind" , theVol,0, 0.5f).setOnComplete(soundWind.Stop);
				}
				else
				{
					soundWind.Stop();
				}
				break;
			case "salvaging":
				if(soundSalvage.volume > 0)
				{
					// The salvage fade runs from 1 to 0 over two seconds whatever the current
					// volume, so a source at 0.4 is set close to 1 when the tween begins.
					LeanTween.value(gameObject, "fadeSalvage" , 1, 0, 2f).setOnComplete(soundSalvage.Stop);
				}
				else
				{
					soundSalvage.Stop();
				}
				break;
			case "depthWarning":
				if(soundDepthWarning.isPlaying)
				{
					soundDepthWarning.Stop();
				}
				break;
			case "SubDead":
				if(soundSubDead.isPlaying)
				{
					soundSubDead.Stop();
				}
				break;
			case "SubDamageAlarm":
				if(soundSubDamageAlarm.isPlaying)
				{
					soundSubDamageAlarm.Stop();
				}
				break;
			case "speedBoost":
				if(soundSpeedBoost.isPlaying)
				{
					soundSpeedBoost.Stop();
				}
				break;
		}
	}
	
	/// <summary>
	/// These setters are the tween callbacks named by string in the two methods above, so renaming
	/// one means changing those strings too.
	/// </summary>
	private void fadeSalvage(float vol)
	{
		soundSalvage.volume = vol;
	}
	
	private void fadeUnderwater(float vol)
	{
		soundUnderwater.volume = vol;
	}
	
	private void fadeWind(float vol)
	{
		soundWind.volume = vol;
	}
	
	private void fadeSubDead(float vol)
	{
		soundSubDead.volume = vol;
	}
	
	private void fadeSubDamageAlarm(float vol)
	{
		soundSubDamageAlarm.volume = vol;
	}
	
	private void fadeSpeedBoost(float vol)
	{
		soundSpeedBoost.volume = vol;
	}
	
}
