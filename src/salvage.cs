/*
 * Holds randomized salvage counts for one object and hands them out over time while it is being
 * salvaged. Static objects roll their counts in Start through setRandomSalvage, other callers
 * supply them with setSalvage, and resetSalvage clears them for reuse. salvageStuff switches
 * salvaging on, and Update then calls salvageItems whenever the timer passes. Each non-empty item
 * shown through showSalvage switches salvaging off again, so salvageStuff must be called again for
 * the next item. A booby-trapped gold crate destroys itself once the item counter reaches
 * boobyNumber.
 */
using UnityEngine;

public class salvage : MonoBehaviour {


	public bool isStatic;

	public string shipType;
	/// <summary>
	/// Set only in Start for a static goldcrate; boobyNumber is then the salvageCount value at
	/// which blowUp runs.
	/// </summary>
	private bool boobyTrap=false;
	private int boobyNumber=3;
	
	private bool blowingup=false;
	
	public float salvageTime=2;
	private float salvageTimeStart=4;
	public bool salvagable=false;
	private bool salvaging=false;
	private float salvageTimeCount;
	private int salvageCount=0;
	
	private int torpedo1=0;
	private int torpedo2=0;
	private int extra1=0;
	private int extra2=0;
	private int extra3=0;
	private int extra4=0;
	private int gold=0;
	
	/// <summary>
	/// Makes the first salvageStuff call clear the HUD and wait salvageTimeStart instead of
	/// salvageTime; resetSalvage sets it back.
	/// </summary>
	private bool firsttime=true;





	
	// Use this for initialization
	void Start () {
		if (isStatic) {
			setRandomSalvage();
			salvagable=true;
			
			if (shipType=="goldcrate") {
				// Random.Range(0,100) returns 0 to 99, so 71 to 99 traps about 29 percent of gold
				// crates; a trap drops the gold rolled above and picks 2 to 6 for boobyNumber.
				if ((Random.Range(0,100))>70) {
					boobyTrap=true;
					gold=0;
					boobyNumber=Random.Range(2,7);
				}
			}
		}
		
	}

	/// <summary>
	/// Clears counts and progress so setSalvage can refill the object; boobyTrap, boobyNumber and
	/// the timer keep their values.
	/// </summary>
	public void resetSalvage(){
		salvagable=false;
		salvaging=false;
		torpedo1=0;
		torpedo2=0;
		extra1=0;
		extra2=0;
		extra3=0;
		extra4=0;
		gold=0;
		firsttime=true;
		salvageCount=0;
	}
	
	public void setSalvage(int t1, int t2 , int e1, int e2) {
		salvagable=true;
		torpedo1=t1;
		torpedo2=t2;
		extra1=e1;
		extra2=e2;
		// Each roll is independent, and later gold rolls overwrite earlier ones, so a final roll
		// above 96 gives 50000 whatever was set before. Range(1,10)*100 gives 100 to 900.
		if ((Random.Range(0,100))>50) {
			extra3=(Random.Range(1,10))*100;
		}
		if ((Random.Range(0,100))>50) {
			extra4=(Random.Range(10,100));
		}
		
		if ((Random.Range(0,100))>70) {
			gold=(Random.Range(1,5))*1000;
		}
		if ((Random.Range(0,100))>90) {
			gold=10000;
		}
		if ((Random.Range(0,100))>96) {
			gold=50000;
		}					
		salvageTimeCount=Time.time+salvageTime;
	}

	// Update is called once per frame
	void Update () {
		if (salvagable&&salvaging) {
			if (Time.time>salvageTimeCount) {
				salvageTimeCount=Time.time+salvageTime;
				salvageItems();
			}
		}
	}
	
	public void salvageStuff() {
		if (!salvagable) {
		} else  {

			
			if (firsttime) { 
				PlayerManager.instance.clearHudSalvage();
				salvageTimeCount=Time.time+salvageTimeStart;
				firsttime=false;
			}
			PlayerManager.instance.showHudSalvaging();
			salvaging=true;
			
			
			

		}
	}
	
	private void salvageItems(){
		// salvageCount walks the items in this fixed order and stops at 7, so every later call
		// shows complete again.
		switch (salvageCount) {
		case 0:
			showSalvage("torpedo1",torpedo1);
			break;
		case 1:
			showSalvage("torpedo2",torpedo2);
			break;		
		case 2:
			showSalvage("extra1",extra1);
			break;
		case 3:
			showSalvage("extra2",extra2);
			break;
		case 4:
			showSalvage("extra3",extra3);
			break;
		case 5:
			showSalvage("extra4",extra4);
			break;
		case 6:
			showSalvage("gold",gold);
			break;
		case 7:
			showSalvage("complete",0);
			break;
		default:
			break;
		}
		if (salvageCount!=7) {
			salvageCount+=1;
		}
	    // Checked after the increment: with boobyNumber 3, showing extra1 at index 2 moves the
	    // count to 3 and the object blows up.
	    if (boobyTrap) {
			if (salvageCount==boobyNumber) {
				blowUp();
			}
		}
	}
	
	/// <summary>
	/// Zeroes every count except gold, then rolls by shipType; an unknown type leaves those counts
	/// at zero.
	/// </summary>
	public void setRandomSalvage() {
		torpedo1=0;
		torpedo2=0;
		extra1=0;
		extra2=0;
		extra3=0;
		extra4=0;
		switch (shipType) {
		case "cruiser":
			torpedo1=(Random.Range(5,20));
			torpedo2=(Random.Range(5,10));
			if ((Random.Range(0,100))>85) {
				extra1=1;
			}
			if ((Random.Range(0,100))>85) {
				extra2=1;
			}
			if ((Random.Range(0,100))>50) {
				extra3=(Random.Range(1,4)*100);
			}
			if ((Random.Range(0,100))>50) {
				extra4=(Random.Range(200,400));
			}			

			if ((Random.Range(0,100))>70) {
				gold=(Random.Range(5,11))*1000;
			}
			if ((Random.Range(0,100))>90) {
				gold=25000;
			}
			break;
		case "antisub":
			torpedo1=(Random.Range(3,15));
			torpedo2=(Random.Range(2,5));
			if ((Random.Range(0,100))>96) {
				extra1=1;
			}
			if ((Random.Range(0,100))>96) {
				extra2=1;
			}
			if ((Random.Range(0,100))>50) {
				extra3=(Random.Range(1,4)*100);
			}
			if ((Random.Range(0,100))>60) {
				extra4=(Random.Range(200,400));
			}			
			if ((Random.Range(0,100))>70) {
				gold=(Random.Range(2,5))*1000;
			}
			break;
		case "wreck":
			torpedo1=(Random.Range(0,15));
			torpedo2=(Random.Range(0,5));
			if ((Random.Range(0,100))>96) {
				extra1=1;
			}
			if ((Random.Range(0,100))>96) {
				extra2=1;
			}
			if ((Random.Range(0,100))>60) {
				extra3=(Random.Range(1,3)*100);
			}
			if ((Random.Range(0,100))>60) {
				extra4=(Random.Range(200,300));
			}			

			if ((Random.Range(0,100))>60) {
				gold=(Random.Range(3,5))*1000;
			}
			if ((Random.Range(0,100))>98) {
				gold=50000;
			}
			break;
		case "cargo":
			if ((Random.Range(0,100))>95) {
				extra1=1;
			}
			if ((Random.Range(0,100))>90) {
				extra2=1;
			}
			if ((Random.Range(0,100))>30) {
				extra3=(Random.Range(4,8)*100);
			}
			if ((Random.Range(0,100))>30) {
				extra4=(Random.Range(200,300));
			}			
			if ((Random.Range(0,100))>70) {
				gold=(Random.Range(5,11))*1000;
			}
			if ((Random.Range(0,100))>90) {
				gold=25000;
			}
			if ((Random.Range(0,100))>95) {
				gold=50000;
			}
			break;
		case "fishboat":
			if ((Random.Range(0,100))>90) {
				extra1=1;
			}
			if ((Random.Range(0,100))>90) {
				extra2=1;
			}
			if ((Random.Range(0,100))>30) {
				extra3=(Random.Range(2,5)*100);
			}
			if ((Random.Range(0,100))>70) {
				// Random.Range(1,2) always returns 1, so this roll gives 1000.
				gold=(Random.Range(1,2))*1000;
			}
			if ((Random.Range(0,100))>95) {
				gold=25000;
			}
			break;			
		case "crate":
			// crateprize is 1 to 9: 6 to 9 gives torpedo1 20 to 39, 4 or 5 gives torpedo2 10 to
			// 19, and 1 to 3 gives extra3 400 to 700.
			int crateprize=Random.Range(1,10);
			if (crateprize>5) {
				torpedo1=Random.Range(20,40);
			} else if (crateprize>3) {
				torpedo2=Random.Range(10,20);
			} else  {			
				extra3=Random.Range(4,8)*100;
			}
			break;
		case "goldcrate":
			gold=(Random.Range(50,100))*1000;
			break;
		default:
			break;
		}
	
	}
	
	
	private void blowUp() {
		// The blowingup flag keeps the HUD, sound and damage calls from running twice before the
		// object is destroyed.
		if (!blowingup) {
			blowingup=true;
			salvagable=false;
			print("MMMMMMM booby blowup");

			PlayerManager.instance.hideHudSalvaging();
			SoundManager.instance.stopSoundEffects("salvaging");
			DamageMan.instance.boobyTrapHit(transform.position);
			
			Destroy(this.gameObject);
		}
	}	
	
	private void showSalvage(string item, int num) {
		// An empty item returns before salvaging is cleared, so it is skipped without another
		// salvageStuff call and the next item follows one salvageTime later.
		if (num <=0 && item!="complete") {return;}
		if (item!="complete")
			SoundManager.instance.playSound("gotSalvageItem",transform.position, Random.Range(0.8f,1.1f), 1f, false, null);
		print("salvage.showSalvage="+item+" x "+num);
		PlayerManager.instance.showHudSalvageItem(item,num);
		salvaging=false;
	}
	
	
	



}
