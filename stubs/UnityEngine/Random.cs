// Stand-in for the Unity engine (UnityEngine): Random, seedable by the host (EngineHost.Seed).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(1);

		internal static void SetSeed(int seed) { rng = new System.Random(seed); }

		// [0, 1] inclusive as Unity's
		public static float value => (float)(rng.Next(0, 16777217) / 16777216.0);

		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			long span = (long)max - min;
			if (span > 0) return (int)(min + (long)(rng.NextDouble() * span));
			return (int)(min + (long)Math.Ceiling(rng.NextDouble() * span)); // (max, min] as Unity does when max < min
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}
}
