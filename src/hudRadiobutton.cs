/*
 * Radio group over the direct children, where each child's first child holds a Renderer that is
 * enabled only for the selected index. Start shows selectedButton. click finds the passed button
 * among the children and records its index. A button that is not a child turns all of them off and
 * leaves selectedButton unchanged.
 */
using UnityEngine;

public class hudRadiobutton : MonoBehaviour {
	public int selectedButton;

	// Use this for initialization
	void Start () {

		int c = 0;
		foreach (Transform child in transform)
		{
			//child is your child transform
			if(c == selectedButton)
			{
				child.GetChild(0).GetComponent<Renderer>().enabled = true;
			}
			else
			{
				child.GetChild(0).GetComponent<Renderer>().enabled = false;
			}
		    c++;

		}

	}

	public void click(GameObject btn)
	{
		
		int c = 0;
		foreach (Transform child in transform)
		{
			//child is your child transform
			if(btn.transform == child)
			{
				child.GetChild(0).GetComponent<Renderer>().enabled = true;

				selectedButton = c;
			}
			else
			{
				child.GetChild(0).GetComponent<Renderer>().enabled = false;
			}
		    c++;
		}

	}
}
