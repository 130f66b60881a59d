// Stand-in for the Unity engine (UnityEngine): Input (keys, axes, mouse and touches set by the host for the
// coming frames), Touch, TouchPhase, KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only two key codes exist here, with the same numbers as in Unity's KeyCode.
	/// </summary>
	public enum KeyCode { Escape = 27, Space = 32 }

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// current frame
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static bool mouseHeld, mouseDown, mouseUp;
		static Vector3 mousePos;
		static Touch[] current = new Touch[0];
		static bool axesReset;
		// queued by the host: one change per key / mouse / touch set is applied per frame
		static readonly List<KeyValuePair<KeyCode, bool>> keyQueue = new List<KeyValuePair<KeyCode, bool>>();
		static readonly Queue<KeyValuePair<Vector3, bool>> mouseQueue = new Queue<KeyValuePair<Vector3, bool>>();
		static readonly Queue<Touch[]> touchQueue = new Queue<Touch[]>();
		static readonly Dictionary<string, float> axisQueue = new Dictionary<string, float>();

		public static bool GetKeyDown(KeyCode key) => !axesReset && down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !axesReset && up.Contains(key);
		public static float GetAxis(string axisName)
		{
			if (axesReset) return 0f;
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		/// <summary>
		/// Only the left button (0) is tracked; the right and middle buttons always read as
		/// released, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) => !axesReset && button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => !axesReset && button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => !axesReset && button == 0 && mouseUp;
		public static Vector3 mousePosition => mousePos;
		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		// every key, button and axis reads as released / 0 for the rest of this frame
		public static void ResetInputAxes() { axesReset = true; }

		// --- the host's side (EngineHost) ---
		internal static void QueueKey(KeyCode key, bool isHeld) => keyQueue.Add(new KeyValuePair<KeyCode, bool>(key, isHeld));
		internal static void QueueAxis(string name, float value) => axisQueue[name] = value;
		internal static void QueueMouse(Vector3 pos, bool leftHeld) => mouseQueue.Enqueue(new KeyValuePair<Vector3, bool>(pos, leftHeld));
		internal static void QueueTouches(Touch[] t) => touchQueue.Enqueue(t ?? new Touch[0]);

		/// <summary>
		/// Input changes only between frames from the host's queues, at most one change per key and
		/// one mouse state per frame, unlike Unity, which reads the devices.
		/// </summary>
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			axesReset = false;
			var seen = new HashSet<KeyCode>();
			for (int i = 0; i < keyQueue.Count; i++)
			{
				var e = keyQueue[i];
				if (seen.Contains(e.Key)) continue;      // one change per key per frame
				seen.Add(e.Key);
				keyQueue.RemoveAt(i--);
				if (e.Value && !held.Contains(e.Key)) { held.Add(e.Key); down.Add(e.Key); }
				else if (!e.Value && held.Contains(e.Key)) { held.Remove(e.Key); up.Add(e.Key); }
			}
			foreach (var a in axisQueue) axes[a.Key] = a.Value;
			axisQueue.Clear();
			mouseDown = mouseUp = false;
			if (mouseQueue.Count > 0)
			{
				var m = mouseQueue.Dequeue();
				mousePos = m.Key;
				if (m.Value && !mouseHeld) mouseDown = true;
				if (!m.Value && mouseHeld) mouseUp = true;
				mouseHeld = m.Value;
			}
			if (touchQueue.Count > 0) current = touchQueue.Dequeue();
			else
			{
				// touches not renewed by the host stay on the screen, still
				var kept = new List<Touch>();
				foreach (var t in current)
					if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
					{
						var s = t; s.phase = TouchPhase.Stationary; s.deltaPosition = new Vector2(0f, 0f); kept.Add(s);
					}
				current = kept.ToArray();
			}
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); axes.Clear();
			mouseHeld = mouseDown = mouseUp = false; mousePos = Vector3.zero;
			current = new Touch[0]; axesReset = false;
			keyQueue.Clear(); mouseQueue.Clear(); touchQueue.Clear(); axisQueue.Clear();
		}
	}
}
