// Stand-in for the Unity engine (UnityEngine): audio, plain: a source "plays" its clip for the clip's length (game time,
// scaled by pitch) unless it loops; nothing is heard.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0 }

	public sealed class AudioClip : Object
	{
		float seconds;
		AudioClip() { }

		public float length => seconds;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, seconds = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		[NonSerialized] bool started;
		[NonSerialized] double startTime;

		public void Play()
		{
			started = true;
			startTime = Time.time;
		}
		public void Stop() { started = false; }

		public bool isPlaying
		{
			get
			{
				if (!started || clip == null || !enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
				if (loop) return true;
				float p = Math.Abs(pitch);
				if (p < 1e-6f) return true;
				return Time.time - startTime < clip.length / p;
			}
		}
	}
}
