/*
 * At Start, moves this object to a random point in spawnBoxTransform's local cube from -0.5 to
 * 0.5, so the box's position, rotation and scale set the spawn area.
 */
using UnityEngine;

public class crateSpawn : MonoBehaviour {
	public Transform spawnBoxTransform;

	// Use this for initialization
	void Start () {
		Vector3 randomPosition = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
		randomPosition = spawnBoxTransform.TransformPoint(randomPosition * .5f);
		transform.position = randomPosition;
	}
}
