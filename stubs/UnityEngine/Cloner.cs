// Stand-in for the Unity engine (UnityEngine): the copying behind Object.Instantiate (not Unity API). A clone gets
// the serialized state of each component: for scripts their public and [SerializeField] fields, for the engine's
// own components every field not marked [NonSerialized]. References into the cloned hierarchy point at the clones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject CloneHierarchy(GameObject src, Dictionary<Object, Object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneObject(src, null, map, pairs);
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			return root;
		}

		static GameObject CloneObject(GameObject s, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(true);
			g.name = s.name;
			g.tag = s.tag;
			g.layer = s.layer;
			g.activeFlag = s.activeFlag;
			map[s] = g;
			Transform st = s.transform;
			var t = new Transform();
			t.Attach(g);
			g.SetTransform(t);
			g.components.Add(t);
			map[st] = t;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null) { t.parentTr = parent; parent.children.Add(t); }
			foreach (var c in s.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(g);
				g.components.Add(n);
				map[c] = n;
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var ch in st.children.ToArray())
				if (!ch.destroyed) CloneObject(ch.gameObject, t, map, pairs);
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] r;
			if (fieldCache.TryGetValue(type, out r)) return r;
			var l = new List<FieldInfo>();
			Assembly engine = typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) break;
				bool engineType = t.Assembly == engine;
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) l.Add(f);
				}
			}
			r = l.ToArray();
			fieldCache[type] = r;
			return r;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(from.GetType()))
			{
				object v;
				if (TryCopy(f.GetValue(from), f.FieldType, map, out v)) f.SetValue(to, v);
			}
		}

		static bool Serializable(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t);

		// false: a field Unity would not serialize (the clone keeps its own initial value)
		static bool TryCopy(object v, Type ft, Dictionary<Object, Object> map, out object result)
		{
			result = v;
			if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(ft))
			{
				if (v is Object o && map.TryGetValue(o, out Object m)) result = m;
				return true;
			}
			// Any struct is copied whole, and references inside it are not pointed at the clones;
			// Unity copies only its own value types and [Serializable] structs, and remaps their
			// references.
			if (ft.IsValueType) return true;
			if (ft.IsArray)
			{
				Type et = ft.GetElementType();
				if (ft.GetArrayRank() != 1 || !Serializable(et)) return false;
				if (v == null) return true;
				var a = (Array)v;
				var n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (TryCopy(a.GetValue(i), et, map, out e)) n.SetValue(e, i); }
				result = n;
				return true;
			}
			// Lists and [Serializable] class fields end here and keep the clone's initial value,
			// whereas Unity's Instantiate copies them.
			return false;
		}
	}
}
