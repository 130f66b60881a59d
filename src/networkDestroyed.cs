using UnityEngine;

/// <summary>
/// Wreck of a sunk player sub, handed out by the object pool. It holds one wreck model per sub as
/// children named "wreck1" to "wreck6" (the sub's model number).
/// </summary>
public class networkDestroyed : MonoBehaviour {

	/// <summary>
	/// Shows the wreck of sub modelNum and hides the others. A reused wreck starts with its
	/// salvage cleared, ready for the new salvage.
	/// </summary>
	public void activate(int modelNum) {
		foreach (Transform child in transform) {
			if (child.name.StartsWith("wreck")) {
				child.gameObject.SetActive(child.name == "wreck" + modelNum);
			}
		}

		salvage s = GetComponent<salvage>();
		if (s != null) s.resetSalvage();
	}
}
