/*
 * Runs in both edit mode and play mode. On Start it fills any unset reflection or waterBase
 * reference from the parent's components, or from its own if it has no parent. Each time a camera
 * is about to render the tile, it passes the tile's transform and that camera to whichever of the
 * two it holds.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WaterTile : MonoBehaviour
{
    public PlanarReflection reflection;
    public WaterBase waterBase;

    public void Start()
    {
        AcquireComponents();
    }

    private void AcquireComponents()
    {
        if (!reflection)
        {
            if (transform.parent)
            {
                reflection = transform.parent.GetComponent<PlanarReflection>();
            }
            else
            {
                reflection = transform.GetComponent<PlanarReflection>();
            }
        }

        if (!waterBase)
        {
            if (transform.parent)
            {
                waterBase = transform.parent.GetComponent<WaterBase>();
            }
            else
            {
                waterBase = transform.GetComponent<WaterBase>();
            }
        }
    }

    public void OnWillRenderObject()
    {
        // Either reference may still be missing if neither the parent nor this object had that
        // component, so each is checked on its own.
        if (reflection)
        {
            reflection.WaterTileBeingRendered(transform, Camera.current);
        }

        if (waterBase)
        {
            waterBase.WaterTileBeingRendered(transform, Camera.current);
        }
    }
}
