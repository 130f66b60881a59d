// Stand-in for the ad services (AdManager, AdController, AdMob, AdBuddiz): no ad is shown; a place's "ad finished" callback runs at once.
using UnityEngine;

public class AdManager
{
	static AdManager s_instance;
	public static AdManager instance { get { return s_instance ?? (s_instance = new AdManager()); } }

	public void setupAds() { Debug.Log("AdManager: setupAds (no ad network)"); }

	// No ad is shown: the place's caller is told at once that the ad finished.
	public void showInterAd(string place, string network)
	{
		Debug.Log("AdManager: interstitial ad asked for place '" + place + "' on " + network + ", none shown");
		mainMenu menu = Object.FindObjectOfType(typeof(mainMenu)) as mainMenu;
		switch (place) {
			case "menu":
				if (menu != null) menu.OnAdComplete_menu(); else Debug.Log("AdManager: no mainMenu to tell");
				break;
			case "menuExit":
				if (menu != null) menu.OnFinishedWatchingAd_MainmenuExit(); else Debug.Log("AdManager: no mainMenu to tell");
				break;
			default:
				Debug.Log("AdManager: no callback for place '" + place + "'");
				break;
		}
	}
}

public static class AdController
{
	public static void showAds() { }   // none shown (GameManager asks every frame while dead)
}

public class AdMobScript : MonoBehaviour { }

public class AdBuddizScript : MonoBehaviour { }
