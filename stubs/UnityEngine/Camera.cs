// Stand-in for the Unity engine (UnityEngine): Camera with a plain orthographic mapping, one screen pixel to one world unit.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

		// the first enabled camera tagged MainCamera on an active object
		public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		// the camera rendering now (the engine sets it around OnWillRenderObject), else null
		public static Camera current { get; internal set; }

		static Vector3 Half => new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * (p - Half);
		public Vector3 WorldToScreenPoint(Vector3 w) => Quaternion.Inverse(transform.rotation) * (w - transform.position) + Half;
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
	}
}
