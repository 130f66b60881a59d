// Stand-in for the LeanTween plug-in: tweens of position, scale, rotation, material colour/alpha and values, run by a hidden runner object each frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only four ease curves exist here. LeanTween offers many more, such as easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeOutQuint }

public class LTDescr
{
	internal GameObject go;
	internal float time, delay, elapsed;
	internal bool started, done;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal System.Action begin, onComplete;
	internal System.Action<float> apply;   // takes the eased fraction 0..1

	public LTDescr setOnComplete(System.Action action) { onComplete = action; return this; }
	public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
	public LTDescr setDelay(float seconds) { delay = seconds; return this; }
}

public static class LeanTween
{
	static LeanTweenRunner runner;

	public static LTDescr moveX(GameObject go, float to, float time) { return move(go, 0, to, time); }
	public static LTDescr moveY(GameObject go, float to, float time) { return move(go, 1, to, time); }
	public static LTDescr moveZ(GameObject go, float to, float time) { return move(go, 2, to, time); }

	static LTDescr move(GameObject go, int axis, float to, float time)
	{
		Vector3 from = Vector3.zero;
		return add(go, time, () => from = go.transform.position, k => {
			Vector3 p = go.transform.position;
			float v = lerp(axis == 0 ? from.x : axis == 1 ? from.y : from.z, to, k);
			if (axis == 0) p.x = v; else if (axis == 1) p.y = v; else p.z = v;
			go.transform.position = p;
		});
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return add(go, time, () => from = go.transform.localScale, k => go.transform.localScale = k >= 1f ? to : from + (to - from) * k);
	}

	public static LTDescr rotateY(GameObject go, float to, float time)
	{
		Vector3 e = Vector3.zero;
		return add(go, time, () => e = go.transform.eulerAngles, k => go.transform.eulerAngles = new Vector3(e.x, lerp(e.y, to, k), e.z));
	}

	public static LTDescr alpha(GameObject go, float to, float time)
	{
		Material m = null;
		float from = 0f;
		return add(go, time, () => { m = material(go); if (m != null) from = m.color.a; }, k => {
			if (m == null) return;
			Color c = m.color;
			c.a = lerp(from, to, k);
			m.color = c;
		});
	}

	public static LTDescr color(GameObject go, Color to, float time)
	{
		Material m = null;
		Color from = to;
		return add(go, time, () => { m = material(go); if (m != null) from = m.color; }, k => {
			if (m != null) m.color = new Color(lerp(from.r, to.r, k), lerp(from.g, to.g, k), lerp(from.b, to.b, k), lerp(from.a, to.a, k));
		});
	}

	// Each step hands the value to the callback.
	public static LTDescr value(GameObject go, System.Action<float> callback, float from, float to, float time)
	{
		return add(go, time, null, k => { if (alive(callback)) callback(lerp(from, to, k)); });
	}

	// Each step sends the value to the named method on the object's scripts (SendMessage).
	public static LTDescr value(GameObject go, string method, float from, float to, float time)
	{
		return add(go, time, null, k => go.SendMessage(method, lerp(from, to, k)));
	}

	public static bool isTweening(GameObject go)
	{
		if (runner == null) return false;
		foreach (LTDescr t in runner.tweens)
			if (!t.done && ReferenceEquals(t.go, go)) return true;
		return false;
	}

	// Removes the object's tweens; their completions are not called.
	public static void cancel(GameObject go)
	{
		if (runner == null) return;
		runner.tweens.RemoveAll(t => {
			if (!ReferenceEquals(t.go, go)) return false;
			t.done = true;
			return true;
		});
	}

	static LTDescr add(GameObject go, float time, System.Action begin, System.Action<float> apply)
	{
		LTDescr t = new LTDescr { go = go, time = time, begin = begin, apply = apply };
		if (go == null) {
			Debug.Log("LeanTween: tween on a missing GameObject ignored");
			t.done = true;
			return t;
		}
		if (runner == null) {
			// a new runner (first use, or the old one was destroyed with its scene/engine) starts empty
			GameObject holder = new GameObject("LeanTweenRunner");
			Object.DontDestroyOnLoad(holder);
			runner = holder.AddComponent<LeanTweenRunner>();
		}
		runner.tweens.Add(t);
		return t;
	}

	internal static void step(List<LTDescr> tweens, float dt)
	{
		foreach (LTDescr t in tweens.ToArray()) {
			if (t.done) continue;
			if (t.go == null) { t.done = true; tweens.Remove(t); continue; }   // destroyed: dropped
			t.elapsed += dt;
			if (t.elapsed < t.delay) continue;
			if (!t.started) {
				t.started = true;
				if (t.begin != null) t.begin();
			}
			float f = t.time <= 0f ? 1f : (t.elapsed - t.delay) / t.time;
			if (f >= 1f) {
				t.done = true;
				tweens.Remove(t);
				t.apply(1f);
				if (t.onComplete != null && alive(t.onComplete)) t.onComplete();
			} else {
				t.apply(eased(t.ease, f));
			}
		}
	}

	static float eased(LeanTweenType type, float f)
	{
		switch (type) {
			case LeanTweenType.easeInQuad: return f * f;
			case LeanTweenType.easeOutQuad: return 1f - (1f - f) * (1f - f);
			case LeanTweenType.easeOutQuint: { float g = 1f - f; return 1f - g * g * g * g * g; }
			default: return f;
		}
	}

	static float lerp(float a, float b, float k) { return k >= 1f ? b : a + (b - a) * k; }

	static Material material(GameObject go)
	{
		Renderer r = go.GetComponent<Renderer>();
		return r != null ? r.material : null;
	}

	// a callback on a destroyed script is not called
	static bool alive(System.Delegate d)
	{
		Object o = d.Target as Object;
		return ReferenceEquals(o, null) || o != null;
	}
}

// Drives the tweens: lives on a DontDestroyOnLoad object made on first use.
public class LeanTweenRunner : MonoBehaviour
{
	internal readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update() { LeanTween.step(tweens, Time.deltaTime); }
}
