/*
 * Turns vertex displacement on or off for every water shader by switching a pair of global shader
 * keywords to match whether the component is enabled, also in the editor.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class Displace : MonoBehaviour
    {
        public void Awake()
        {
            // Awake sets the keywords for a component that starts disabled too, because Unity only
            // calls OnDisable after an enable.
            if (enabled)
                OnEnable();
            else OnDisable();
        }

        public void OnEnable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
        }

        public void OnDisable()
        {
            Shader.EnableKeyword("WATER_VERTEX_DISPLACEMENT_OFF");
            Shader.DisableKeyword("WATER_VERTEX_DISPLACEMENT_ON");
        }
    }

    [ExecuteInEditMode]
    [RequireComponent(typeof(WaterBase))]
    public class GerstnerDisplace : Displace
    {

    }

} // namespace UnityStandardAssets.Water
