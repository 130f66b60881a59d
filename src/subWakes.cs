/*
 * Drives a submarine's wakes, propeller spin and propeller wash from how it moves. Start finds the
 * child props and wake emitters and hides them. Update keeps the subWake object at y 0 under the
 * sub, turned along or against its heading, and holds each wash on its prop. FixedUpdate turns
 * position change into speed, spins the props, shows wash when deep enough, and picks the normal
 * or ice wake from waterSurface, which the trigger callbacks set from colliders tagged
 * surfaceIceBroken. twinProps adds the second prop and its wash.
 */
using UnityEngine;

public class subWakes : Photon.MonoBehaviour {
	
	public GameObject subWake;
	
	private GameObject prop1Wash;
	private GameObject prop2Wash;
	private GameObject leftWake;
	private GameObject rightWake;
	private GameObject mainWake;
	private GameObject iceWake;
	private GameObject prop1;
	private GameObject prop2;
	
	private Vector3 lastPos;
	
	private float speed;
	
	public Vector3 previous;
	
	public Vector3 prevPos;
	
	public Vector3 lastPosition;
	
	public float velocity;
	
	private Transform tr;
	
	private ParticleSystem mainWakePS;
	private ParticleSystem iceWakePS;
	private ParticleSystem leftWakePS;
	private ParticleSystem rightWakePS;
	private ParticleSystem prop1WashPS;
	private ParticleSystem prop2WashPS;
	
	private AudioSource iceBreaking;
	
	private float reducer=0.5f;
	
	private float prop1rot=1;
	private float prop2rot=1;
	public float prop1RotationSpeed=3;
	public float prop2RotationSpeed=3;
	
	private string waterSurface="water";

	private Vector3 localVel = Vector3.zero;
	
	private Vector3 tempPos = Vector3.zero;
	private Vector3 currVel = Vector3.zero;
	public bool twinProps;
	
	private bool freeWheelprop1=true;
	
	private Vector3 LastPOS;
	private Vector3 NextPOS;
	private string moveDirection="stationairy";
	// Use this for initialization
	void Start () {
		print ("started wake........................");
		tr=transform;
		
		iceBreaking=tr.GetComponent<AudioSource>();
		
		// Only the object named localPlayer keeps its ice-breaking audio enabled.
		if (gameObject.name=="localPlayer") {
			iceBreaking.enabled=true;
		}else{
			iceBreaking.enabled=false;
		}
		
		
		// These child paths must exist; with twinProps set, the prop2 paths are needed as well.
		prop1 = tr.Find ("subModel/prop1").gameObject;
		prop1Wash = tr.Find ("subWake/prop1Wash").gameObject;
		if (twinProps) {
			prop2 = tr.Find ("subModel/prop2").gameObject;
			prop2Wash = tr.Find ("subWake/prop2Wash").gameObject;
		}
		
		mainWake = tr.Find ("subWake/wakeMain").gameObject;
		iceWake = tr.Find ("subWake/wakeMainIce").gameObject;
		
		mainWakePS=mainWake.GetComponent<ParticleSystem>();
		iceWakePS=iceWake.GetComponent<ParticleSystem>();
		
		prop1WashPS=prop1Wash.GetComponent<ParticleSystem>();
		prop1Wash.SetActive(false);
		if (twinProps) {
			prop2WashPS=prop2Wash.GetComponent<ParticleSystem>();
			prop2Wash.SetActive(false);
		}		
		mainWake.SetActive(false);
		iceWake.SetActive(false);
		
		mainWakePS.startSize=0.003f;
		iceWakePS.startSize=0.003f;
		
		prop1WashPS.startSize=1f;
		if (twinProps) {
			prop2WashPS.startSize=1f;
		}		
		
		lastPos=tr.position;
		
		prevPos=tr.position;
		lastPosition=tr.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		localVel = tr.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		
		velocity=(tr.position - previous).magnitude / Time.deltaTime;
		
		previous = tr.position;
		
		// A positive local z velocity means moving forward; otherwise, stationary included, the
		// wake is turned 180 degrees.
		if (localVel.z > 0) {
			subWake.transform.rotation = Quaternion.Euler(0, tr.rotation.eulerAngles.y, 0);
			if (freeWheelprop1) {
				
			}
		} else {
			subWake.transform.rotation = Quaternion.Euler(0, tr.rotation.eulerAngles.y+180, 0);
			if (freeWheelprop1) {
				
			}
		}
		subWake.transform.position=new Vector3 (tr.position.x, 0, tr.position.z);
		prop1Wash.transform.position=prop1.transform.position;
		
		if (twinProps) {
			prop2Wash.transform.position=prop2.transform.position;		
		}

		if (lastPos!=transform.position) {
			lastPos=transform.position;
		}

	}
	
	void FixedUpdate() {
		// Example: 0.1 units moved in a 0.02 second step is 5 per second, or 18 km/h.
		speed=((tr.position - lastPosition).magnitude / Time.fixedDeltaTime)*3.6f;//m per sec to km/h conversion
		lastPosition=transform.position;
		
		// Speed times 3 is clamped to 0..20 and negated, so at 18 km/h each prop turns 20 degrees
		// per step.
		prop1rot=-Mathf.Clamp(speed*prop1RotationSpeed,0,20);
		prop1.transform.Rotate(0,0,prop1rot);
		if (twinProps) {
			prop2rot=-Mathf.Clamp(speed*prop2RotationSpeed,0,20);
			prop2.transform.Rotate(0,0,prop2rot);
		}

		// Below y -0.5 the wash scales with speed: at 18 km/h particles clamp to 333, size to
		// 0.40, and start speed is 1.8.
		if (tr.position.y < (-0.5f)) {
			prop1Wash.SetActive(true);
			prop1WashPS.maxParticles=Mathf.Clamp( (int)(speed*20), 10, 333)  ;
			prop1WashPS.startSize=Mathf.Clamp( speed/10f, 0.01f, 0.40f)  ;
			prop1WashPS.startSpeed=Mathf.Clamp( speed/10f, 0.1f, 3f);
			if (twinProps) {
				prop2Wash.SetActive(true);
				prop2WashPS.maxParticles=Mathf.Clamp( (int)(speed*20), 10, 333)  ;
				prop2WashPS.startSize=Mathf.Clamp( speed/10f, 0.01f, 0.40f)  ;
				prop2WashPS.startSpeed=Mathf.Clamp( speed/10f, 0.1f, 3f);
			}
		} else  {
			prop1Wash.SetActive(false);
			if (twinProps) {
				prop2Wash.SetActive(false);
			}
		}
		// Deeper than -1.5 no surface wake shows; between -1.5 and -0.5 the wash and the surface
		// wake both run.
		if (tr.position.y < (-1.5f)) {
			mainWake.SetActive(false);
			iceWake.SetActive(false);
		} else {
			if (waterSurface=="water") {
				if (speed>0) {
					
					
				}
				// Leaving ice, the ice wake shrinks by 0.05 per step, the main wake returns under
				// 0.01 and the ice wake turns off under 0.001, so starting from 1.5 this takes
				// about 30 steps.
				if (iceWake.activeInHierarchy) {
					if (iceWakePS.startSize<0.001f) {
						iceWake.SetActive(false);
						mainWake.SetActive(true);
					} else {
						iceWakePS.startSize=iceWakePS.startSize-0.05f;
						if (iceWakePS.startSize<0.01f) {
							mainWake.SetActive(true);
						} else {
							mainWake.SetActive(false);
						}
						
					}
				}
				else
				{
					mainWake.SetActive(true);
					// Speed times 3, clamped to 3..8; 18 km/h gives 8.
					mainWakePS.startSize=Mathf.Clamp(speed*reducer*6, 3, 8);
				}
				
			} else {
				
				// In ice the main wake shrinks by 0.1 per step until hidden, while the ice wake is
				// sized at half the speed, clamped to 1.5..3.
				if (mainWakePS.startSize<0.001f) {
					mainWake.SetActive(false);
				} else {
					mainWakePS.startSize-=0.1f;
				}
				iceWake.SetActive(true);
				iceWakePS.startSize=Mathf.Clamp(speed*reducer, 1.5f, 3f);
			}
			lastPos=tr.position;
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if (collider.gameObject.tag=="surfaceIceBroken") {
			waterSurface="surfaceIceBroken";
			if (gameObject.name=="localPlayer") {
				iceBreaking.Play();
			}
		}		
	}
	
	/// <summary>
	/// Reasserts ice while inside, so leaving one tagged collider while still inside another
	/// restores ice on the next callback.
	/// </summary>
	void OnTriggerStay(Collider collider) {
		if (collider.gameObject.tag=="surfaceIceBroken") {
			waterSurface="surfaceIceBroken";
		}		
	}
	
	void OnTriggerExit(Collider collider) {
		if (collider.gameObject.tag=="surfaceIceBroken") {
			waterSurface="water";
			if (gameObject.name=="localPlayer") {
				if (iceBreaking.isPlaying) {
					iceBreaking.Stop();
				}
				
			}
		}		
	}
	
	void LateUpdate(){
		NextPOS.x=tr.position.x;
		// Compares world x with the previous frame; equal values leave moveDirection as it was.
		if(LastPOS.x < NextPOS.x){
			moveDirection="forward";
		}else if(LastPOS.x > NextPOS.x){
			moveDirection="backward";
		}else if(LastPOS.x == NextPOS.x){
			
		}
		LastPOS.x = NextPOS.x;
		
	
	}
}
