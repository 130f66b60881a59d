// Stand-in for the Unity engine (UnityEngine): Collider and SphereCollider (the only shape: radius × largest scale).
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool isTrigger;

		static long serials;
		internal readonly long serial = ++serials;

		// the Rigidbody on this object or the nearest parent
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent<Rigidbody>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal Vector3 WorldCenter => transform.position;
		internal virtual float WorldRadius => 0.5f * MaxScale();

		internal float MaxScale()
		{
			Vector3 s = transform.lossyScale;
			return System.Math.Max(System.Math.Abs(s.x), System.Math.Max(System.Math.Abs(s.y), System.Math.Abs(s.z)));
		}

		internal bool Live => !destroyed && gameObject != null && gameObject.activeInHierarchy;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float WorldRadius => radius * MaxScale();
	}
}
