// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (script messages, coroutines, Invoke, print).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal Engine.Messages msgs;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Engine.FindMethod(GetType(), methodName, null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Engine.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, null); }
			catch (System.Reflection.TargetInvocationException e) { Engine.LogException(e.InnerException ?? e, this); return null; }
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool stopped, done;
		internal object waitFor;        // what the routine yielded
		internal double resumeAt;       // WaitForSeconds: game time to resume at
		internal int yieldFrame;        // frame of the last yield
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation
	{
		/// <summary>
		/// Only this internal flag exists here, so scripts see none of Unity's public members such
		/// as isDone or progress.
		/// </summary>
		internal bool doneFlag;
	}
}
