/*
 * Tracks what a sunk sub can yield as a ten-character string, one digit per slot, where "0" means
 * empty. Start picks a limit from 0 to 4, and a limit of 0 makes every request return "0".
 * getSalvageItemAt returns a slot's digit and clears that slot. Once all ten slots are empty,
 * later requests may refill them after salvageTimer seconds.
 */
using UnityEngine;
using System;

public class deadSubScript : MonoBehaviour {

	private Transform tr;
	private ExplosionManager explosionManager;
	public string state = "start";
	public bool salvageable = false;
	public float salvageTimer;
	private float salvageTimerCount;
	private string salvageItems = "0123456789";
	private bool firstSalvage = true;
	private int salvageTimes;
	private int salvageTimesMax;
	private bool noSalvage;
	// Use this for initialization
	void Start () {
		tr= transform;
		explosionManager = FindObjectOfType<ExplosionManager>();
		salvageTimerCount = Time.time + salvageTimer;
		salvageTimesMax = UnityEngine.Random.Range(0,5);
		if(salvageTimesMax == 0)
		{
			noSalvage = true;
		}
		else
		{
			salvageItems = "0123456789";
		}


	}
	
	//---------------------
	void OnCollisionEnter(Collision c) {
		
	}
	//--------------------------
	void OnTriggerEnter(Collider c) {
		
	}
	//----------------------------
	public string getSalvageItemAt(int salvageSlot)
	{
		if(noSalvage)
		{
			print("no salvage...");
			return "0";
		}
		// The first time all slots are found empty the timer restarts, so a refill waits a full
		// salvageTimer from then. Each timed-out check raises salvageTimes, and a refill happens
		// only while salvageTimes stays below the limit. With a limit of 4 that allows at most
		// three refills.
		if(salvageItems == "0000000000")
		{
			if(firstSalvage)
			{
				firstSalvage = false;
				salvageTimerCount = Time.time + salvageTimer;
			}
			resetSalvageItems();

			return "0";
		}

		// salvageSlot must be 0 to 9, since the rebuild takes 9-salvageSlot characters after it.
		// For example, slot 3 on "0123456789" returns "3" and leaves "0120456789".
		string salvageItem = salvageItems.Substring(salvageSlot,1);
		print ("salvitem="+salvageItem);
		salvageItems = salvageItems.Substring(0,salvageSlot) + "0" + salvageItems.Substring(salvageSlot+1, 9-salvageSlot);
		print ("salvitems is now:" + salvageItems);
		return salvageItem;
		
	}
	//---------------------
	private void resetSalvageItems()
	{

		if(Time.time > salvageTimerCount)
		{
			salvageTimes++;
			if(salvageTimes < salvageTimesMax)
			{
				salvageTimerCount = Time.time + salvageTimer;
				setSalvageItems(90f);
			}
		}

	}
	//-----------------------
	private void setSalvageItems(float chance)
	{

		// A slot is filled when Range(0,100) exceeds chance. With chance 90 that is 9 draws in 100
		// (91 to 99). The filled digit comes from Range(0,9), which gives 0 to 8, and a 0 still
		// reads as empty.
		string tmpStr = string.Empty;
		
		for(int i = 0; i < 10; i++)
		{

			if(UnityEngine.Random.Range(0,100)  > chance)
				{
					tmpStr += UnityEngine.Random.Range(0,9).ToString();
				}
			else
				{
					tmpStr += "0";
				}
		}
		print ("new salvage="+tmpStr);
		salvageItems = tmpStr;
	}
}
