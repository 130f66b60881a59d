// Stand-in for the Unity engine (UnityEngine): EngineHost, not Unity API: the host's entry into the engine
// stand-in (scenes, prefabs, platform and screen, input, frames). The GUI part is in another file.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static int screenWidth { get; set; } = 1280;
		public static int screenHeight { get; set; } = 720;
		public static float dpi { get; set; } = 320f;
		public static string prefsFile { get; set; }      // read by PlayerPrefs

		// the other parts of the engine clear their own state (EngineHost.Gui.cs)
		static partial void ResetParts();

		public static void Reset()
		{
			Engine.Reset();
			ResetParts();
		}

		public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
		public static void LoadScene(string name) => Engine.LoadScene(name);

		public static void Seed(int seed) => Random.SetSeed(seed);
		public static void SetLayerName(int layer, string name) => LayerMask.layerNames[layer] = name;

		public static GameObject CreatePrefab(string name)
		{
			var go = new GameObject(name);
			go.assetFlag = true;
			return go;
		}

		public static void Frame() => Engine.Frame();
		public static void Run(float seconds)
		{
			// game time only advances while timeScale > 0: count frames of real 1/60 s instead
			int frames = (int)Math.Round(seconds / Engine.FrameTime);
			for (int i = 0; i < frames && !quit; i++) Engine.Frame();
		}
		public static bool quit => Engine.quitFlag;
		public static int frameCount => Engine.frame;

		public static void SetKey(KeyCode key, bool held) => Input.QueueKey(key, held);
		public static void SetAxis(string name, float value) => Input.QueueAxis(name, value);
		public static void SetMouse(Vector3 position, bool leftButtonHeld) => Input.QueueMouse(position, leftButtonHeld);
		public static void SetTouches(params Touch[] touches) => Input.QueueTouches(touches);

		public static void Broadcast(string message, object arg)
		{
			foreach (var go in Engine.LiveSceneObjects())
				if (go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static List<GameObject> SceneObjects() => Engine.LiveSceneObjects();
	}
}
