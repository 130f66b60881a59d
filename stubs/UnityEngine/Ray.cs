// Stand-in for the Unity engine (UnityEngine): Ray.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;
		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
		public Vector3 origin => o;
		public Vector3 direction => d;
		public override string ToString() => "Origin: " + o + ", Dir: " + d;
	}
}
