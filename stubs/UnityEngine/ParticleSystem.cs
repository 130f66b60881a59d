// Stand-in for the Unity engine (UnityEngine): ParticleSystem, plain: Play sends one particle along the system's forward
// at startSpeed; when it touches a collider, OnParticleCollision goes out and GetCollisionEvents reports the hit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct ParticleCollisionEvent
	{
		internal GameObject target;
		public Vector3 intersection;
		public Vector3 velocity;
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		public float startSpeed = 5f;
		public int maxParticles = 1000;

		const float Lifetime = 5f;   // Unity's default start lifetime

		sealed class Particle { public Vector3 pos, vel; public float age; }
		readonly List<Particle> particles = new List<Particle>();
		readonly List<ParticleCollisionEvent> events = new List<ParticleCollisionEvent>();
		[System.NonSerialized] bool playing;

		public bool isPlaying => playing;

		// with its child systems, as Unity's default
		IEnumerable<ParticleSystem> WithChildren() => GetComponentsInChildren<ParticleSystem>(true);

		public void Play()
		{
			foreach (var ps in WithChildren())
			{
				if (ps.playing) continue;
				ps.playing = true;
				if (ps.maxParticles > 0)
					ps.particles.Add(new Particle { pos = ps.transform.position, vel = ps.transform.forward * ps.startSpeed });
			}
		}
		public void Stop() { foreach (var ps in WithChildren()) ps.playing = false; }
		public void Clear() { foreach (var ps in WithChildren()) ps.particles.Clear(); }

		public int GetSafeCollisionEventSize() => events.Count;
		public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents)
		{
			int n = 0;
			foreach (var e in events)
			{
				if (n >= collisionEvents.Length) break;
				if (ReferenceEquals(e.target, go)) collisionEvents[n++] = e;
			}
			return n;
		}

		internal static void StepAll(float dt)
		{
			List<ParticleSystem> systems = Engine.Active<ParticleSystem>().Where(p => p.particles.Count > 0 || p.events.Count > 0).ToList();
			if (systems.Count == 0) return;
			List<Collider> cols = Physics.Colliders().Where(c => !c.isTrigger).ToList();
			foreach (var ps in systems) if (!ps.destroyed) ps.Step(dt, cols);
		}

		void Step(float dt, List<Collider> cols)
		{
			events.Clear();
			var hits = new List<KeyValuePair<GameObject, Collider>>();
			foreach (var p in particles.ToArray())
			{
				p.age += dt;
				if (p.age > Lifetime) { particles.Remove(p); continue; }
				Vector3 move = p.vel * dt;
				float len = move.magnitude;
				if (len <= 0f) continue;
				Vector3 dir = move / len;
				Collider best = null; float bestT = float.MaxValue;
				// Each particle tests every non-trigger collider with no Collision module needed,
				// whereas in Unity a system collides only when its Collision module is enabled,
				// which it is not by default, and sends OnParticleCollision only with Send
				// Collision Messages on.
				foreach (var c in cols)
				{
					if (c.destroyed || IsOwn(c)) continue;
					float t;
					if (Physics.RaySphere(p.pos, dir, c.WorldCenter, c.WorldRadius, out t) && t <= len && t < bestT) { best = c; bestT = t; }
				}
				if (best == null) { p.pos += move; continue; }
				Vector3 at = p.pos + dir * bestT;
				Rigidbody rb = best.attachedRigidbody;
				GameObject other = rb != null ? rb.gameObject : best.gameObject;
				events.Add(new ParticleCollisionEvent { target = other, intersection = at, velocity = p.vel });
				hits.Add(new KeyValuePair<GameObject, Collider>(other, best));
				particles.Remove(p);
			}
			foreach (var h in hits)
			{
				Physics.Send(gameObject, "OnParticleCollision", h.Key);
				Physics.Send(h.Key, "OnParticleCollision", gameObject);
			}
		}

		// colliders on this system's object or the objects above it do not stop its particles
		bool IsOwn(Collider c)
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (ReferenceEquals(t.gameObject, c.gameObject)) return true;
			return false;
		}
	}
}
