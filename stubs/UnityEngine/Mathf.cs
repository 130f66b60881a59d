// Stand-in for the Unity engine (UnityEngine): Mathf.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) => Math.Abs(f);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Log(float f) => (float)Math.Log(f);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		/// <summary>
		/// Clamp01, Repeat and DeltaAngle are internal here, so scripts cannot call them, unlike
		/// Unity, where they are public.
		/// </summary>
		internal static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		internal static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		internal static float DeltaAngle(float current, float target)
		{
			float d = Repeat(target - current, 360f);
			return d > 180f ? d - 360f : d;
		}
		public static float LerpAngle(float a, float b, float t) => a + DeltaAngle(a, b) * Clamp01(t);
	}
}
