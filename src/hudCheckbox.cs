/*
 * Two-image checkbox: click flips isChecked and shows the matching image, and setChecked checks
 * for 1 and unchecks for any other int. Start calls click once without flipping, so the value set
 * in the Inspector is shown as is.
 */
using UnityEngine;

public class hudCheckbox : MonoBehaviour {
	public GameObject checkedImage;
	public GameObject unCheckedImage;
	public bool isChecked;
	private bool firstTime = true;

	// Use this for initialization
	void Start () {
	


		click ();


	}
	
	//-----------------
	public void click()
	{
		if(!firstTime)
		{
			isChecked = !isChecked;
		}
		else
		{
			firstTime = false;
		}
		if(isChecked)
		{
			checkedImage.SetActive(true);
			unCheckedImage.SetActive(false);
		}
		else
		{
			checkedImage.SetActive(false);
			unCheckedImage.SetActive(true);
		}
	}
	//---------------
	public void setChecked(int checkit)
	{
		if(checkit == 1)
		{
			checkedImage.SetActive(true);
			unCheckedImage.SetActive(false);
			isChecked = true;
		}
		else
		{
			checkedImage.SetActive(false);
			unCheckedImage.SetActive(true);
			isChecked = false;
		
		}




	}


}
