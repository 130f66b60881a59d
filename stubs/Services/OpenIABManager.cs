// Stand-in for the in-app billing service (OpenIAB): every purchase answers unpaid through the caller's fail method; only a test may set testPaid.
using UnityEngine;

public class OpenIABManager
{
	public static bool testPaid = false;   // tests only; the game and host never set it

	static OpenIABManager s_instance;
	public static OpenIABManager instance { get { return s_instance ?? (s_instance = new OpenIABManager()); } }

	// caller "mainmenu" (mainMenu) or "gamemanager" (GameManager); answers at once
	public void purchase(string sku, string caller)
	{
		bool paid = testPaid;
		string msg = paid ? "test purchase of " + sku : "billing unavailable: " + sku + " not paid";
		Debug.Log("OpenIABManager: purchase '" + sku + "' for " + caller + " -> " + (paid ? "paid (test)" : "unpaid"));
		if (caller == "mainmenu") {
			mainMenu m = Object.FindObjectOfType(typeof(mainMenu)) as mainMenu;
			if (m == null) { Debug.Log("OpenIABManager: no mainMenu to answer"); return; }
			if (sku == "allsubswithammo") { if (paid) m.successPurchaseSpecial(msg); else m.failPurchaseSpecial(msg); }
			else { if (paid) m.successPurchaseSub(msg); else m.failPurchaseSub(msg); }
		} else if (caller == "gamemanager") {
			GameManager g = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
			if (g == null) { Debug.Log("OpenIABManager: no GameManager to answer"); return; }
			switch (sku) {
				case "allsubswithammo": if (paid) g.successPurchaseSpecial(msg); else g.failPurchaseSpecial(msg); break;
				case "torpedo_standard_2000": if (paid) g.successPurchase2000(msg); else g.failPurchase2000(msg); break;
				case "torpedo_homing_1000": if (paid) g.successPurchase1000(msg); else g.failPurchase1000(msg); break;
				default: Debug.Log("OpenIABManager: unknown sku '" + sku + "'"); break;
			}
		} else {
			Debug.Log("OpenIABManager: unknown caller '" + caller + "'");
		}
	}
}
