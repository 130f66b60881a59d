// Stand-in for the Unity engine (UnityEngine): the engine's inside (not Unity API): object registry, script
// lifecycle (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy), messages by
// reflection, coroutines, Invoke, deferred Destroy and scene loading, and the frame loop the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the script lifecycle on the caller's thread, one Frame call at a time, in a fixed
	/// order: fixed steps with FixedUpdate and physics, Start, Update, coroutines, Invoke,
	/// LateUpdate, OnWillRenderObject, one OnGUI pass, then due destroys and any pending scene
	/// load; unlike Unity, each frame is a fixed 1/60 s scaled by timeScale, so game time depends
	/// only on how many frames the host runs.
	/// </summary>
	internal static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();   // live objects, creation order
		internal static bool building;           // a scene builder is running: waking waits until it returns
		internal static string sceneName = "";
		internal static bool quitFlag;
		internal static int frame;
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLoad;
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		sealed class InvokeEntry { public MonoBehaviour owner; public string method; public double at; }
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static double fixedTime;
		internal const float FrameTime = 1f / 60f;

		// ---------- registry ----------
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> LiveSceneObjects()
		{
			var l = new List<GameObject>(objects.Count);
			foreach (var go in objects) if (go.inScene) l.Add(go);
			return l;
		}

		internal static IEnumerable<Component> ActiveComponents(Type type)
		{
			foreach (var go in LiveSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// components on active scene objects (not prefabs, not destroyed)
		internal static IEnumerable<T> Active<T>() where T : Component
		{
			foreach (var c in ActiveComponents(typeof(T))) yield return (T)c;
		}

		static List<MonoBehaviour> ActiveBehaviours()
		{
			var l = new List<MonoBehaviour>();
			foreach (var go in objects)
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				foreach (var c in go.components)
					if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken) l.Add(mb);
			}
			return l;
		}

		// ---------- messages ----------
		internal sealed class Messages
		{
			public Action Awake, OnEnable, OnDisable, Update, FixedUpdate, LateUpdate, OnGUI, OnWillRenderObject, OnDestroy, Start;
		}
		static readonly Dictionary<Type, MethodInfo[]> lifecycleCache = new Dictionary<Type, MethodInfo[]>();
		static readonly string[] lifecycleNames = { "Awake", "OnEnable", "OnDisable", "Update", "FixedUpdate", "LateUpdate", "OnGUI", "OnWillRenderObject", "OnDestroy", "Start" };

		static Messages MessagesOf(MonoBehaviour mb)
		{
			if (mb.msgs != null) return mb.msgs;
			Type t = mb.GetType();
			MethodInfo[] ms;
			if (!lifecycleCache.TryGetValue(t, out ms))
			{
				ms = new MethodInfo[lifecycleNames.Length];
				for (int i = 0; i < ms.Length; i++)
				{
					var m = FindMethod(t, lifecycleNames[i], null);
					if (m != null && m.GetParameters().Length == 0 && m.ReturnType == typeof(void)) ms[i] = m;
				}
				lifecycleCache[t] = ms;
			}
			Func<int, Action> d = i => ms[i] == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, ms[i]);
			mb.msgs = new Messages
			{
				Awake = d(0), OnEnable = d(1), OnDisable = d(2), Update = d(3), FixedUpdate = d(4), LateUpdate = d(5),
				OnGUI = d(6), OnWillRenderObject = d(7), OnDestroy = d(8), Start = d(9)
			};
			return mb.msgs;
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// the methods of that name, private ones too, from the most derived script class that declares one
		static MethodInfo[] MethodsNamed(Type type, string name)
		{
			MethodInfo[] found;
			if (methodCache.TryGetValue((type, name), out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				var l = new List<MethodInfo>();
				foreach (var m in t.GetMethods(Declared)) if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
				if (l.Count > 0) { found = l.ToArray(); break; }
			}
			methodCache[(type, name)] = found;
			return found;
		}

		// a method taking the argument if there is one that can, else one taking nothing, else one taking one (given null)
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			var ms = MethodsNamed(type, name);
			if (arg != null)
				foreach (var m in ms) { var p = m.GetParameters(); if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(arg)) return m; }
			foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
			if (arg == null)
				foreach (var m in ms) if (m.GetParameters().Length == 1) return m;
			return null;
		}

		// calls a method by name on one script; true if it has one
		internal static bool Call(MonoBehaviour mb, string method, object arg, bool includeDisabled)
		{
			if (mb.destroyed || (!includeDisabled && !mb.enabled)) return false;
			var m = FindMethod(mb.GetType(), method, arg);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { LogException(e, mb); }
			return true;
		}

		static void Run(Action a, Object context)
		{
			if (a == null) return;
			try { a(); }
			catch (Exception e) { LogException(e, context); }
		}

		/// <summary>
		/// A script exception becomes one line on standard output with its type, message and the
		/// method of the first stack frame, unlike Unity, which logs it as an error with the full
		/// stack trace; the frame then carries on.
		/// </summary>
		internal static void LogException(Exception e, Object context)
		{
			string where = "";
			try
			{
				var st = new System.Diagnostics.StackTrace(e, false);
				var f = st.FrameCount > 0 ? st.GetFrame(0).GetMethod() : null;
				if (f != null) where = " (at " + f.DeclaringType?.Name + "." + f.Name + ")";
			}
			catch { }
			Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + where);
		}

		/// <summary>
		/// Errors print like Debug.Log, with no error level, unlike Unity's Debug.LogError.
		/// </summary>
		internal static void LogError(string message) => Console.Out.WriteLine(message);

		// ---------- lifecycle ----------
		// a component just added: a script wakes at once on an active scene object (outside a scene build)
		internal static void WakeAdded(Component c)
		{
			GameObject go = c.gameObject;
			if (!(c is MonoBehaviour mb)) { if (go.inScene && go.activeInHierarchy) c.awoken = true; return; }
			MessagesOf(mb);
			if (building || !go.inScene || !go.activeInHierarchy) return;
			Activate(new List<GameObject> { go });
		}

		// a fresh clone: wake its active part
		internal static void WakeNew(GameObject root)
		{
			if (building || !root.inScene) return;
			var l = new List<GameObject>();
			Subtree(root.transform, l);
			Activate(l);
		}

		static void Subtree(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (var c in t.children) Subtree(c, into);
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			var l = new List<GameObject>();
			Subtree(root.transform, l);
			var r = new List<KeyValuePair<GameObject, bool>>(l.Count);
			foreach (var go in l) r.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			return r;
		}

		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			var on = new List<GameObject>();
			var off = new List<GameObject>();
			foreach (var kv in before)
			{
				GameObject go = kv.Key;
				if (!go.inScene) continue;
				bool now = go.activeInHierarchy;
				if (now && !kv.Value) on.Add(go);
				else if (!now && kv.Value) off.Add(go);
			}
			if (off.Count > 0) Deactivate(off);
			if (on.Count > 0) Activate(on);
		}

		// objects that became active: Awake for scripts that never woke, then OnEnable for the enabled ones
		static void Activate(List<GameObject> gos)
		{
			var all = new List<MonoBehaviour>();
			foreach (var go in gos)
			{
				if (!go.inScene || !go.activeInHierarchy) continue;
				foreach (var c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb) { if (!mb.destroyed) all.Add(mb); }
					else if (!building) c.awoken = true;
				}
			}
			if (!building)
				foreach (var mb in all)
				{
					if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
					mb.awoken = true;
					Run(MessagesOf(mb).Awake, mb);
				}
			foreach (var mb in all) Enable(mb);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (!mb.awoken || mb.destroyed || !mb.enabled || mb.enableNotified || !mb.gameObject.activeInHierarchy) return;
			mb.enableNotified = true;
			Run(MessagesOf(mb).OnEnable, mb);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.enableNotified) return;
			mb.enableNotified = false;
			Run(MessagesOf(mb).OnDisable, mb);
		}

		static void Deactivate(List<GameObject> gos)
		{
			foreach (var go in gos)
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb)
					{
						Disable(mb);
						StopCoroutines(mb, null);   // deactivating an object stops its coroutines
					}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.gameObject.inScene) return;
			if (mb.enabled) Enable(mb); else Disable(mb);
		}

		static void RunStarts()
		{
			foreach (var mb in ActiveBehaviours())
			{
				if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb.started = true;
				Run(MessagesOf(mb).Start, mb);
			}
		}

		static void UpdatePass(Func<Messages, Action> pick)
		{
			foreach (var mb in ActiveBehaviours())
			{
				if (!mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				Run(pick(MessagesOf(mb)), mb);
			}
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e, co.owner); more = false; }
			if (!more || co.stopped) { co.done = true; return; }
			object y = co.routine.Current;
			co.yieldFrame = frame;
			co.waitFor = y;
			if (y is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
			else if (y is IEnumerator nested) co.waitFor = StartCoroutine(co.owner, nested, null);
		}

		static bool Ready(Coroutine co)
		{
			if (co.yieldFrame >= frame) return false;
			switch (co.waitFor)
			{
				case WaitForSeconds _: return Time.now >= co.resumeAt - 1e-7;
				case AsyncOperation op: return op.doneFlag;
				case Coroutine c: return c.done || c.stopped;
				// Any other yielded value, null included, resumes in the next frame's coroutine
				// pass after Update; Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at
				// other points of the frame, which this stub does not.
				default: return true;
			}
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.stopped) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; continue; }
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done || c.stopped);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name)
		{
			foreach (var co in coroutines)
				if (ReferenceEquals(co.owner, mb) && (name == null || co.methodName == name)) co.stopped = true;
		}

		// ---------- Invoke ----------
		internal static void AddInvoke(MonoBehaviour mb, string method, float time) =>
			invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.now + Math.Max(0f, time) });

		internal static void CancelInvoke(MonoBehaviour mb) => invokes.RemoveAll(e => ReferenceEquals(e.owner, mb));

		static void RunInvokes()
		{
			foreach (var e in invokes.ToArray())
			{
				if (e.owner.destroyed) { invokes.Remove(e); continue; }
				if (Time.now < e.at - 1e-7) continue;
				invokes.Remove(e);
				if (!Call(e.owner, e.method, null, true))
					LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		// ---------- destroying ----------
		internal static void ScheduleDestroy(Object obj, float t) =>
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + Math.Max(0f, t)));

		static void RunDestroys()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				var due = pendingDestroy.FindAll(kv => Time.now >= kv.Value - 1e-7);
				if (due.Count == 0) return;
				pendingDestroy.RemoveAll(kv => Time.now >= kv.Value - 1e-7);
				foreach (var kv in due) DestroyNow(kv.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) { DestroyTree(go, true); return; }
			if (obj is Component c)
			{
				if (c is Transform) { LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
				if (c is MonoBehaviour mb)
				{
					if (mb.gameObject.inScene) { Disable(mb); if (mb.awoken) Run(MessagesOf(mb).OnDestroy, mb); }
					StopCoroutines(mb, null);
					CancelInvoke(mb);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject root, bool messages)
		{
			var l = new List<GameObject>();
			Subtree(root.transform, l);
			if (messages && root.inScene)
			{
				foreach (var go in l) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Disable(mb);
				foreach (var go in l) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Run(MessagesOf(mb).OnDestroy, mb);
			}
			foreach (var go in l)
			{
				foreach (var c in go.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb); }
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			root.transform.parentTr?.children.Remove(root.transform);
			root.transform.parentTr = null;
		}

		// ---------- scenes ----------
		internal static void RequestLoad(string name, AsyncOperation op)
		{
			pendingLoad = name;
			if (op != null) pendingOps.Add(op);
		}

		internal static void LoadScene(string name)
		{
			Action build;
			if (name == null || !scenes.TryGetValue(name, out build))
			{
				LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go.inScene && go.transform.parent == null && !go.keepOnLoad) DestroyTree(go, true);
			sceneName = name;
			building = true;
			try { build(); }
			catch (Exception e) { LogException(e, null); }
			finally { building = false; }
			Activate(LiveSceneObjects());
		}

		// ---------- the frame ----------
		internal static void Frame()
		{
			frame++;
			Input.BeginFrame();
			Time.frameDelta = FrameTime * Time.timeScale;
			Time.now += Time.frameDelta;
			// fixed steps of game time
			while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-7)
			{
				fixedTime += Time.fixedDeltaTime;
				RunStarts();
				Time.fixedNow = fixedTime;
				Time.inFixedStep = true;
				try
				{
					UpdatePass(m => m.FixedUpdate);
					try { Physics.Step(Time.fixedDeltaTime); }
					catch (Exception e) { LogException(e, null); }
				}
				finally { Time.inFixedStep = false; }
			}
			RunStarts();
			UpdatePass(m => m.Update);
			RunCoroutines();
			RunInvokes();
			UpdatePass(m => m.LateUpdate);
			RenderPass();
			try { GUI.BeginFrame(); } catch (Exception e) { LogException(e, null); }
			// OnGUI runs once per frame here, unlike Unity, which calls it for several events each
			// frame (layout, repaint and input), so code that counts its calls sees different
			// behaviour.
			UpdatePass(m => m.OnGUI);
			try { GUI.EndFrame(); } catch (Exception e) { LogException(e, null); }
			EndOfFrame();
		}

		/// <summary>
		/// OnWillRenderObject fires once per frame for each active object with an enabled Renderer,
		/// whatever the cameras, while Unity calls it for each camera that can see the object.
		/// </summary>
		static void RenderPass()
		{
			Camera.current = Camera.main;
			foreach (var go in LiveSceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				var r = go.GetComponent<Renderer>();
				if (r == null || !r.enabled) continue;
				foreach (var c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy) Run(MessagesOf(mb).OnWillRenderObject, mb);
			}
			Camera.current = null;
		}

		static void EndOfFrame()
		{
			RunDestroys();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
				// An async operation passed to RequestLoad counts as done in the same end-of-frame
				// step that loads the scene, unlike Unity, whose async loads run over several
				// frames.
				foreach (var op in pendingOps) op.doneFlag = true;
				pendingOps.Clear();
				RunDestroys();   // what the new scene's Awake destroyed is gone before its first Start
			}
		}

		internal static void Reset()
		{
			foreach (var go in objects.ToArray()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
			objects.Clear();
			coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); pendingOps.Clear();
			pendingLoad = null; scenes.Clear(); sceneName = "";
			building = false; quitFlag = false; frame = 0; fixedTime = 0;
			Time.Reset(); Input.Reset();
		}
	}
}
