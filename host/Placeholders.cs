// Host: blank stand-ins for the art and objects that a scene file would have put in a component's inspector fields.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Placeholders
	{
		// Placeholder objects live under one inactive holder that survives scene loads (DontDestroyOnLoad singletons keep
		// pointing at them), so they get no messages and GameObject.Find / FindGameObjectsWithTag never return them.
		static GameObject holder;

		// Every null public or [SerializeField] field of a UnityEngine.Object type gets a blank object of that type named
		// after the field; a null array of such a type becomes an empty array. Fields already set are kept.
		public static T Fill<T>(T c) where T : Component
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), true)) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
					{
						if (f.GetValue(c) == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					}
					else if (typeof(Object).IsAssignableFrom(ft) && (Object)f.GetValue(c) == null)
						f.SetValue(c, Blank(ft, f.Name));
				}
			return c;
		}

		// A blank object of type t: a GameObject under the holder, a component on one, a short AudioClip, or a new asset.
		public static Object Blank(Type t, string name)
		{
			if (t == typeof(Object) || t == typeof(GameObject)) return Child(name);
			if (typeof(Component).IsAssignableFrom(t))
			{
				GameObject go = Child(name);
				if (t == typeof(Transform) || t == typeof(Component)) return go.transform;
				if (t.IsAbstract) t = t.Assembly.GetTypes().First(s => !s.IsAbstract && t.IsAssignableFrom(s));
				return go.GetComponent(t) ?? go.AddComponent(t);
			}
			if (t == typeof(AudioClip)) return AudioClip.Create(name, 4410, 1, 44100, false);   // 0.1 s of silence
			Object o = (Object)Activator.CreateInstance(t, true);
			o.name = name;
			return o;
		}

		static GameObject Child(string name)
		{
			if (holder == null)
			{
				holder = new GameObject("(placeholders)");
				holder.SetActive(false);
				Object.DontDestroyOnLoad(holder);
			}
			GameObject go = new GameObject(name);
			go.transform.parent = holder.transform;   // parented before any component is added: no Awake for blanks
			return go;
		}
	}
}
