using UnityEngine;

/// <summary>
/// A derived class passes itself as Instance, so the static field is typed to that class.
/// </summary>
public class Singleton<Instance> : MonoBehaviour
	where Instance : Singleton<Instance>
{
	// static reference to the class type
	public static Instance instance;
	
	public bool isPersistant = false;
	
	public virtual void Awake()
	{
		// When persistent, the first instance is kept across scene loads and later copies are
		// destroyed. Otherwise the most recent Awake replaces the instance.
		if(isPersistant)
		{		
			// set the instance equal to this 
			if(!instance)  // same as instanc == null
			{
				instance = this as Instance;
			}
			else
			{
				DestroyObject(gameObject);
			}
					
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// set the instance equal to this 
			instance = this as Instance;
		}
	}
}
