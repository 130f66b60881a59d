// Stand-in for the Unity engine (UnityEngine): Transform (local pose, parent and children, world pose
// derived through the parents; re-parenting keeps the world pose).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		// --- local pose ---
		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = Norm(value); } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		// --- world pose ---
		public Vector3 position
		{
			get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
			set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? localRot : Norm(parentTr.rotation * localRot); }
			set { localRot = Norm(parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value); }
		}
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}
		/// <summary>
		/// Internal here; Unity's Transform.lossyScale is public.
		/// </summary>
		internal Vector3 lossyScale => parentTr == null ? localScl : Vector3.Scale(parentTr.lossyScale, localScl);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		/// <summary>
		/// Scales by the lossy scale before rotating, so under a rotated parent with non-uniform
		/// scale it leaves out the skew that Unity's full localToWorldMatrix applies.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		static float Div(float a, float b) => b == 0f ? 0f : a / b;
		static Quaternion Norm(Quaternion q)
		{
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n < 1e-12f ? Quaternion.identity : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		// --- moving ---
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		public void Translate(Vector3 translation) => position = position + rotation * translation;
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			Vector3 p = position;
			position = point + q * (p - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		// --- hierarchy ---
		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value); }
		}
		void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, parentTr)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			var before = Engine.ActiveStates(gameObject);
			parentTr?.children.Remove(this);
			parentTr = newParent;
			newParent?.children.Add(this);
			position = wp;
			rotation = wr;
			if (newParent != null) { Vector3 ps = newParent.lossyScale; localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
			else localScl = ws;
			Engine.ApplyActivation(before);
		}
		public Transform root
		{
			get { Transform t = this; while (t.parentTr != null) t = t.parentTr; return t; }
		}
		public int childCount => children.Count;
		/// <summary>
		/// Out of range this throws the list's ArgumentOutOfRangeException; Unity throws its own
		/// UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
