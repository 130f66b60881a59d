// Stand-in for the Unity engine (UnityEngine): Rigidbody, integrated plainly by Physics.Step (no collision response).
using System;

namespace UnityEngine
{
	/// <summary>
	/// VelocityChange is absent here, though Unity's ForceMode has it.
	/// </summary>
	public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag = 0f;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;

		const float MaxAngularVelocity = 7f;   // Unity's default limit, rad/s

		[NonSerialized] Vector3 vel, angVel;
		[NonSerialized] Vector3 accel, deltaV, angAccel, deltaW;   // gathered until the next step
		[NonSerialized] bool sleeping;

		public Vector3 velocity { get { return vel; } set { vel = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return angVel; } set { angVel = value; sleeping = false; } }
		/// <summary>
		/// Writes the transform at once; in Unity, setting Rigidbody.position reaches the transform
		/// only after the next physics step.
		/// </summary>
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void Sleep() { sleeping = true; vel = angVel = Vector3.zero; accel = deltaV = angAccel = deltaW = Vector3.zero; }

		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: accel += force / m; break;
				case ForceMode.Acceleration: accel += force; break;
				case ForceMode.Impulse: deltaV += force / m; break;
			}
		}
		public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force, ForceMode.Force);
		public void AddRelativeForce(Vector3 force, ForceMode mode) => AddForce(transform.rotation * force, mode);

		public void AddTorque(Vector3 torque) => AddTorque(torque, ForceMode.Force);
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			sleeping = false;
			float inertia = Inertia();
			switch (mode)
			{
				case ForceMode.Force: angAccel += torque / inertia; break;
				case ForceMode.Acceleration: angAccel += torque; break;
				case ForceMode.Impulse: deltaW += torque / inertia; break;
			}
		}
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(transform.rotation * torque, mode);
		public void AddRelativeTorque(float x, float y, float z) => AddRelativeTorque(new Vector3(x, y, z), ForceMode.Force);
		public void AddRelativeTorque(float x, float y, float z, ForceMode mode) => AddRelativeTorque(new Vector3(x, y, z), mode);

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		// push away from the blast, falling off linearly to nothing at the radius; the blast point is lowered by upwardsModifier
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float f = explosionRadius > 0f ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
			Vector3 dir = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(dir * f, mode);
		}

		// a solid sphere of the largest attached solid collider (triggers have no mass); 1 with none
		float Inertia()
		{
			// One scalar for all axes, where Unity derives a per-axis inertia tensor from the
			// colliders' shapes.
			float r = 0f;
			foreach (var c in GetComponentsInChildren<Collider>())
				if (c != null && !c.isTrigger && c.attachedRigidbody == this) r = Math.Max(r, c.WorldRadius);
			float m = mass > 0f ? mass : 1f;
			float i = 0.4f * m * r * r;
			return i > 1e-6f ? i : 1f;
		}

		internal void Integrate(float dt)
		{
			if (isKinematic || sleeping)
			{
				accel = deltaV = angAccel = deltaW = Vector3.zero;
				return;
			}
			Vector3 a = accel + (useGravity ? Physics.gravity : Vector3.zero);
			vel += a * dt + deltaV;
			vel *= Math.Max(0f, 1f - drag * dt);
			angVel += angAccel * dt + deltaW;
			angVel *= Math.Max(0f, 1f - angularDrag * dt);
			if (angVel.magnitude > MaxAngularVelocity) angVel = angVel.normalized * MaxAngularVelocity;
			accel = deltaV = angAccel = deltaW = Vector3.zero;

			Transform t = transform;
			if (vel.sqrMagnitude > 0f) t.position = t.position + vel * dt;
			float w = angVel.magnitude;
			if (w > 0f) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angVel / w) * t.rotation;
		}
	}
}
