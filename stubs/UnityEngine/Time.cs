// Stand-in for the Unity engine (UnityEngine): Time (game time driven by the host's frames).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now;            // scaled game time
		internal static double fixedNow;       // time of the current fixed step
		internal static float frameDelta;       // this frame's scaled delta
		internal static bool inFixedStep;
		static float fixedStep = 0.02f, scale = 1f;

		public static float time => (float)(inFixedStep ? fixedNow : now);
		public static float deltaTime => inFixedStep ? fixedStep : frameDelta;
		public static float fixedDeltaTime => fixedStep;
		public static float timeScale
		{
			get { return scale; }
			set { scale = value; }
		}
		internal static void Reset() { now = 0; fixedNow = 0; frameDelta = 0f; inFixedStep = false; fixedStep = 0.02f; scale = 1f; }
	}
}
