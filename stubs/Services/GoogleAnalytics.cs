// Stand-in for the Google Analytics plug-in: logs each screen name; its instance lives on a DontDestroyOnLoad object made on first use.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	static GoogleAnalytics s_instance;

	public static GoogleAnalytics instance {
		get {
			if (s_instance == null) s_instance = FindObjectOfType(typeof(GoogleAnalytics)) as GoogleAnalytics;
			if (s_instance == null) {
				GameObject holder = new GameObject("GoogleAnalytics");
				DontDestroyOnLoad(holder);
				s_instance = holder.AddComponent<GoogleAnalytics>();
			}
			return s_instance;
		}
	}

	public void LogScreen(string title) { Debug.Log("GoogleAnalytics: screen '" + title + "'"); }
}
