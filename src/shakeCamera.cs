using UnityEngine;

/// <summary>
/// Sits on the main camera, where ExplosionManager looks it up. The blast push itself is done by
/// ExplosionMan and ExplosionManager on the local sub.
/// </summary>
public class shakeCamera : MonoBehaviour {

}
