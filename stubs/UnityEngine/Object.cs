// Stand-in for the Unity engine (UnityEngine): Object, the base of every engine object, with Unity's "fake null"
// (a destroyed object == null), Instantiate, Destroy, DontDestroyOnLoad and FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other);
		}
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => IsNull(this) ? "null" : (name + " (" + GetType().FullName + ")");

		// --- Instantiate ---
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Only a GameObject can be cloned here: any other Object, such as a Component, throws
			// InvalidCastException, while Unity clones the component's GameObject and returns the
			// copied component.
			var srcGo = (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Cloner.CloneHierarchy(srcGo, map);
			clone.name = srcGo.name + "(Clone)";
			Transform t = clone.transform;
			t.localPosition = position ?? srcGo.transform.position;
			t.localRotation = rotation ?? srcGo.transform.rotation;
			Engine.WakeNew(clone);
			return clone;
		}

		// --- Destroy ---
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		// --- Find ---
		public static Object FindObjectOfType(Type type)
		{
			foreach (var c in Engine.ActiveComponents(type)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var c in Engine.ActiveComponents(type)) list.Add(c);
			var arr = (Object[])Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++) arr[i] = list[i];
			return arr;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var c in Engine.ActiveComponents(typeof(T))) list.Add((T)(Object)c);
			return list.ToArray();
		}
	}
}
