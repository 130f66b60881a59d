// Stand-in for the Unity engine (UnityEngine): Physics, plain: spheres only, bodies pass through each other; each step
// integrates the Rigidbodies, then sends OnCollision*/OnTrigger* for overlapping pairs and moves particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Collider hitCollider;
		public float distance;
		public Collider collider => hitCollider;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		internal Collider other;
		internal ContactPoint[] contactList = new ContactPoint[0];

		internal Rigidbody rigidbody => other != null ? other.attachedRigidbody : null;
		// the other body's object when it has a Rigidbody, else the other collider's object
		public GameObject gameObject { get { Rigidbody rb = rigidbody; return rb != null ? rb.gameObject : other?.gameObject; } }
		public ContactPoint[] contacts => contactList;
	}

	public static class Physics
	{
		internal const int DefaultRaycastLayers = ~(1 << 2);   // all but "Ignore Raycast"
		static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
		public static Vector3 gravity = DefaultGravity;

		// ---------- queries (triggers are hit, as Unity's default) ----------
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float t;
				if (!RaySphere(origin, dir, c.WorldCenter, c.WorldRadius, out t) || t > maxDistance) continue;
				if (found && t >= hitInfo.distance) continue;
				found = true;
				hitInfo = new RaycastHit { hitCollider = c, distance = t };
			}
			return found;
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, DefaultRaycastLayers);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var l = new List<Collider>();
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(position, c.WorldCenter) <= radius + c.WorldRadius) l.Add(c);
			return l.ToArray();
		}

		// live colliders: on active scene objects
		internal static List<Collider> Colliders() => Engine.Active<Collider>().ToList();

		// distance along a unit ray to where it enters the sphere; a ray starting inside the sphere does not hit it (as Unity)
		internal static bool RaySphere(Vector3 o, Vector3 dir, Vector3 center, float r, out float t)
		{
			t = 0f;
			Vector3 m = o - center;
			float c = Vector3.Dot(m, m) - r * r;
			if (c < 0f) return false;
			float b = Vector3.Dot(m, dir);
			if (b > 0f) return false;
			float disc = b * b - c;
			if (disc < 0f) return false;
			t = -b - (float)Math.Sqrt(disc);
			if (t < 0f) t = 0f;
			return true;
		}

		// ---------- the step ----------
		struct PairKey : IEquatable<PairKey>
		{
			public Collider a, b; public bool trigger;
			public bool Equals(PairKey o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) && trigger == o.trigger;
			public override bool Equals(object o) => o is PairKey k && Equals(k);
			public override int GetHashCode() => HashCode.Combine(a.serial, b.serial, trigger);
		}

		static Dictionary<PairKey, Vector3> touching = new Dictionary<PairKey, Vector3>();

		internal static void Reset()
		{
			touching = new Dictionary<PairKey, Vector3>();
			gravity = DefaultGravity;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.Active<Rigidbody>().ToList())
				if (!rb.destroyed) rb.Integrate(dt);

			List<Collider> cols = Colliders();
			int n = cols.Count;
			var center = new Vector3[n];
			var radius = new float[n];
			var body = new Rigidbody[n];
			for (int i = 0; i < n; i++) { center[i] = cols[i].WorldCenter; radius[i] = cols[i].WorldRadius; body[i] = cols[i].attachedRigidbody; }

			var now = new Dictionary<PairKey, Vector3>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Rigidbody ra = body[i], rb = body[j];
					if (ra == null && rb == null) continue;
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					float dist = Vector3.Distance(center[i], center[j]);
					if (dist > radius[i] + radius[j]) continue;
					bool trigger = cols[i].isTrigger || cols[j].isTrigger;
					if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
					bool ord = cols[i].serial < cols[j].serial;
					var key = new PairKey { a = ord ? cols[i] : cols[j], b = ord ? cols[j] : cols[i], trigger = trigger };
					Vector3 ab = dist > 1e-6f ? (center[j] - center[i]) / dist : Vector3.up;
					// The single contact point is the midpoint between the two sphere surfaces on
					// the line through their centres, not a solver contact as Unity reports; for
					// centres 4 apart and radii 1 and 2 it lies 1.5 from the first centre.
					Vector3 p = ((center[i] + ab * radius[i]) + (center[j] - ab * radius[j])) * 0.5f;
					now[key] = p;
				}

			var before = touching;
			touching = now;
			foreach (var kv in now)
				Notify(kv.Key, before.ContainsKey(kv.Key) ? "Stay" : "Enter", kv.Value, true);
			foreach (var kv in before)
				if (!now.ContainsKey(kv.Key) && kv.Key.a.Live && kv.Key.b.Live)   // a destroyed or deactivated side gets no Exit, as in Unity
					Notify(kv.Key, "Exit", kv.Value, false);

			ParticleSystem.StepAll(dt);
		}

		static void Notify(PairKey k, string phase, Vector3 point, bool withContact)
		{
			Deliver(k.a, k.b, phase, point, withContact, k.trigger);
			Deliver(k.b, k.a, phase, point, withContact, k.trigger);
		}

		// to the collider's object and to its body's object when that is another one
		static void Deliver(Collider self, Collider other, string phase, Vector3 point, bool withContact, bool trigger)
		{
			if (self.destroyed || self.gameObject == null) return;
			object arg;
			if (trigger) arg = other;
			else
			{
				var c = new Collision { other = other };
				if (withContact) c.contactList = new[] { new ContactPoint { point = point } };
				arg = c;
			}
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			GameObject go = self.gameObject;
			Send(go, msg, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && !ReferenceEquals(body.gameObject, go)) Send(body.gameObject, msg, arg);
		}

		// physics messages reach disabled scripts too, as in Unity
		internal static void Send(GameObject go, string method, object arg)
		{
			if (go == null || go.destroyed) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb) Engine.Call(mb, method, arg, true);
		}
	}
}
