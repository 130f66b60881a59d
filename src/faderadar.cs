/*
 * Fades a radar blip's material while isActive is set. Entering a trigger named "radarCenter"
 * plays a ping and tweens alpha to 0 over 3 s. Leaving it tweens alpha back to 1 over 2 s. Each
 * new tween first cancels any tween running on this object.
 */
using UnityEngine;

public class faderadar : MonoBehaviour {
	public bool isActive;

	private Color matColor;

	// Use this for initialization
	void Start () {
	
		matColor = GetComponent<Renderer>().material.color;
		matColor.a = 1.0f;
		GetComponent<Renderer>().material.color = matColor;
	}


	void OnTriggerEnter(Collider coll) 
	{
		if(isActive)
		{
			if((coll.gameObject).name == "radarCenter")
			{	
				SoundManager.instance.playSound("ping", Vector3.zero, UnityEngine.Random.Range(.7f, 1.0f), 1.0f, false, null);
				if (LeanTween.isTweening(gameObject))
				{
					LeanTween.cancel(gameObject);
				}
				LeanTween.alpha(gameObject, 0.0f, 3.0f);
			}
		}
	}
	
	void OnTriggerExit(Collider coll) 
	{
		if(isActive)
		{
			if((coll.gameObject).name == "radarCenter")
			{
				if (LeanTween.isTweening(gameObject))
				{
					LeanTween.cancel(gameObject);
				}
				LeanTween.alpha(gameObject, 1.0f, 2.0f);
			}
		}
		
	}
	
	/// <summary>
	/// While inside and no tween runs, alpha is held at 0 using the colour cached in Start, so the
	/// blip stays hidden after its fade ends.
	/// </summary>
	void OnTriggerStay(Collider coll) 
	{
		if(isActive)
		{
			if(!LeanTween.isTweening(gameObject))
			{
				if((coll.gameObject).name == "radarCenter")
				{	
					matColor.a = 0.0f;
					GetComponent<Renderer>().material.color = matColor;
				}
			}
		}
		
	}
}
