// Stand-in for the standard-asset water (PlanarReflection, WaterBase): nothing is drawn; each tile render call is counted (PlanarReflection keeps its camera).
using UnityEngine;

public class PlanarReflection : MonoBehaviour
{
	public int tilesRendered;
	public Camera lastCamera { get; private set; }

	public void WaterTileBeingRendered(Transform tile, Camera cam) { tilesRendered++; lastCamera = cam; }
}

public class WaterBase : MonoBehaviour
{
	public int tilesRendered;

	public void WaterTileBeingRendered(Transform tile, Camera cam) { tilesRendered++; }
}
