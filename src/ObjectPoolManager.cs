using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses instances of effect, wreck and salvage prefabs. DestroyPooled parks an instance
/// inactive, and CreatePooled hands out a parked instance of that prefab (or a new one), placed
/// and active. Parked and handed-out instances die with their scene; such entries are dropped.
/// </summary>
public static class ObjectPoolManager
{
	// parked (inactive) instances, per prefab
	private static Dictionary<GameObject, List<GameObject>> parked = new Dictionary<GameObject, List<GameObject>>();
	// the prefab each pooled instance was made from
	private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public static GameObject CreatePooled(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		if (prefab == null) {
			Debug.Log("ObjectPoolManager.CreatePooled: no prefab given");
			return null;
		}

		dropDestroyed();

		List<GameObject> list;
		if (parked.TryGetValue(prefab, out list) && list.Count > 0) {
			GameObject go = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);

			// handed out at the top of the scene like a new instance, since a fire may have been
			// parked while riding on a ship
			go.transform.parent = null;
			go.transform.position = pos;
			go.transform.rotation = rot;
			go.SetActive(true);

			// Start only runs once, so an effect handed out again is started here
			PSobjectpool ps = go.GetComponent<PSobjectpool>();
			if (ps != null) ps.activate();

			return go;
		}

		GameObject obj = Object.Instantiate(prefab, pos, rot) as GameObject;
		prefabOf[obj] = prefab;
		return obj;
	}

	/// <summary>
	/// An object that did not come from CreatePooled is only set inactive.
	/// </summary>
	public static void DestroyPooled(GameObject go)
	{
		if (go == null) return;

		go.SetActive(false);

		GameObject prefab;
		if (!prefabOf.TryGetValue(go, out prefab)) return;

		List<GameObject> list;
		if (!parked.TryGetValue(prefab, out list)) {
			list = new List<GameObject>();
			parked[prefab] = list;
		}
		if (!list.Contains(go)) list.Add(go);
	}

	// drops instances destroyed with a scene (Unity's destroyed objects compare equal to null)
	private static void dropDestroyed()
	{
		List<GameObject> dead = new List<GameObject>();
		foreach (KeyValuePair<GameObject, GameObject> entry in prefabOf) {
			if (entry.Key == null || entry.Value == null) dead.Add(entry.Key);
		}
		foreach (GameObject go in dead) {
			prefabOf.Remove(go);
		}

		List<GameObject> deadPrefabs = new List<GameObject>();
		foreach (KeyValuePair<GameObject, List<GameObject>> entry in parked) {
			if (entry.Key == null) {
				deadPrefabs.Add(entry.Key);
			} else {
				entry.Value.RemoveAll(go => go == null);
			}
		}
		foreach (GameObject prefab in deadPrefabs) {
			parked.Remove(prefab);
		}
	}
}
