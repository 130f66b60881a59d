/*
 * Pooled pickup whose contents are a ten-digit string, one digit per slot. activate rolls the
 * string and starts a countdown that returns the object to the pool, and getSalvageItem takes a
 * slot's digit and leaves 0 in its place.
 */
using UnityEngine;

public class salvageScript : MonoBehaviour {


	public string sname="";
	public string salvage="";
	public int viewID;
	
	private float selfDestructTimeCount;
	
	public float selfDestructTime=25;
	
	private bool isActive=false;
	
	// Use this for initialization
	void Start () {

	}
	
	public void activate(){
		salvage=getRandomSalvage();
		selfDestructTimeCount=Time.time+selfDestructTime;
		isActive=true;
	
	} 
	
	// Update is called once per frame
	void Update () {
		if (isActive) {
			if (Time.time>selfDestructTimeCount) {
				print ("destroyed sAlvage item self destruct...");
				destroyMe();
			}
		}
	}
	
	void destroyMe() {
		isActive=false;
		ObjectPoolManager.DestroyPooled(this.gameObject);
	}
	
	public string getSalvageItem(int theSlot) {
		string ret = salvage.Substring(theSlot,1);
		// Needs a ten-character string and a slot from 0 to 9; taking slot 1 of 5200100000 returns
		// 2 and leaves 5000100000.
		salvage=salvage.Substring(0,theSlot)+"0"+salvage.Substring(theSlot+1,9-theSlot);
		print ("salvage now="+salvage);
		return ret;		
	}
	
	private string getRandomSalvage() {
		string ret=string.Empty;
		string salvages="0123456789";
		// Slot 0 is any digit; slot 1 is 0 to 3 with a 49 percent chance, slots 2 and 3 are 0 to 2
		// with 29 percent, and slots 4 to 9 are 0 or 1 with 4 percent, otherwise 0.
		for (int i=0;i<10;i++) {
			if (i==0) {
				ret=ret+(salvages.Substring (Random.Range(0,10),1));
			}	
			if (i==1) {
				if ((Random.Range(0,100))>50) {
					ret=ret+(salvages.Substring (Random.Range(0,4),1));
				} else {
					ret=ret+"0";
				}
			}
			if (i>1&&i<4) {
				if ((Random.Range(0,100))>70) {
					ret=ret+(salvages.Substring (Random.Range(0,3),1));
				} else {
					ret=ret+"0";
				}
			}
			if (i>=4) {
				if ((Random.Range(0,100))>95) {
					ret=ret+(salvages.Substring (Random.Range(0,2),1));
				} else {
					ret=ret+"0";
				}
			}

		}
		
		print ("get rand salvage ="+ret);
		return ret;
	}
	
}
