/*
 * SalvageData pairs a name with a salvage string. SalvageMan gives a scene-wide instance, found in
 * the scene or created on first access, and holds a Hashtable field; its Awake and Start are
 * empty.
 */
using UnityEngine;
using System.Collections;

public class SalvageData
{
	public string name=string.Empty;
	public string salvage=string.Empty;
}

public class SalvageMan : Photon.MonoBehaviour
{
	Hashtable asalvage = new Hashtable(); 
	private static SalvageMan s_Instance = null;
	public static SalvageMan instance {
		get {
			if(s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(SalvageMan)) as SalvageMan;
			}
			
			// Auto generate a SalvageMan object if none exist
			if (s_Instance == null)
			{
				GameObject obj = new GameObject("SalvageMan");
				s_Instance = obj.AddComponent(typeof(SalvageMan)) as SalvageMan;
				Debug.Log ("Could not locate an SalvageMan object.  SalvageManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	public void Awake()
	{
	}
	
	public void Start()
	{
	}
}
