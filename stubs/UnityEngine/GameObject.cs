// Stand-in for the Unity engine (UnityEngine): GameObject (components, tag, layer, active state, Find, SendMessage)
// and SendMessageOptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool keepOnLoad;      // DontDestroyOnLoad (on the root)
		internal bool assetFlag;       // a prefab root: outside the scene
		Transform tr;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			tr = new Transform();
			tr.Attach(this);
			this.components.Add(tr);
			Engine.Register(this);
			if (components != null) foreach (var t in components) AddComponent(t);
		}

		// created by Cloner: bare object, no Transform yet
		internal GameObject(bool bare) { Engine.Register(this); }
		internal void SetTransform(Transform t) { tr = t; }

		public Transform transform => tr;
		public GameObject gameObject => this;

		// --- active state ---
		public bool activeSelf => activeFlag;
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = tr; t != null; t = t.parentTr)
					if (!t.gameObject.activeFlag) return false;
				return true;
			}
		}
		[Obsolete("use SetActive / activeSelf / activeInHierarchy")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}
		public void SetActive(bool value)
		{
			if (destroyed || activeFlag == value) return;
			var before = Engine.ActiveStates(this);
			activeFlag = value;
			Engine.ApplyActivation(before);
		}

		internal bool isAsset => tr.root.gameObject.assetFlag;
		internal bool inScene => !destroyed && !isAsset;

		// --- components ---
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			// An abstract or non-component type throws ArgumentException here, while Unity logs an
			// error and returns null.
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: not a component type: " + type);
			if (type == typeof(Transform)) return tr;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var need in rc.types)
					if (need != null && GetComponent(need) == null) AddComponent(need);
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Engine.WakeAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>()
		{
			var l = new List<T>();
			foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<Component>();
			Collect(tr, typeof(T), includeInactive, l);
			var r = new T[l.Count];
			for (int i = 0; i < r.Length; i++) r[i] = (T)(object)l[i];
			return r;
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> into)
		{
			GameObject go = t.gameObject;
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
			foreach (var ch in t.children.ToArray()) Collect(ch, type, includeInactive, into);
		}

		// --- messages ---
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			if (activeInHierarchy)
				foreach (var c in components.ToArray())
					if (c is MonoBehaviour mb && !c.destroyed && Engine.Call(mb, methodName, value, true)) got = true;
			if (!got && options == SendMessageOptions.RequireReceiver)
				Engine.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// --- finding ---
		public static GameObject Find(string name)
		{
			// Only an exact name matches, unlike Unity, where a name containing '/' is looked up
			// as a path through the hierarchy.
			foreach (var go in Engine.LiveSceneObjects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var l = new List<GameObject>();
			foreach (var go in Engine.LiveSceneObjects()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
