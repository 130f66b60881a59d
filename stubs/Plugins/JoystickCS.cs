// Stand-in for the on-screen joystick script (JoystickCS): only the stick position the game reads, set by whoever drives it.
using UnityEngine;

public class JoystickCS : MonoBehaviour
{
	public Vector2 position;
}
