// Stand-in for the standard-asset water (PlanarReflection, WaterBase): nothing is drawn; each tile render call is counted and its tile/camera kept.
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
	public int tilesRendered;
	public Transform lastTile { get; private set; }
	public Camera lastCamera { get; private set; }

	public void WaterTileBeingRendered(Transform tile, Camera cam) { tilesRendered++; lastTile = tile; lastCamera = cam; }
}

public class WaterBase : MonoBehaviour
{
	public int tilesRendered;
	public Transform lastTile { get; private set; }
	public Camera lastCamera { get; private set; }

	public void WaterTileBeingRendered(Transform tile, Camera cam) { tilesRendered++; lastTile = tile; lastCamera = cam; }
}
