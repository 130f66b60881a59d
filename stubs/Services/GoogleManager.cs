// Stand-in for Google Play sign-in: sign-in is always refused, and said so in the log.
using UnityEngine;

public class GoogleManager
{
	static GoogleManager s_instance;
	public static GoogleManager instance { get { return s_instance ?? (s_instance = new GoogleManager()); } }

	public void authenticate() { Debug.Log("GoogleManager: sign-in refused (no Google Play services)"); }
}
