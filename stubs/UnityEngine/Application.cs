// Stand-in for the Unity engine (UnityEngine): Application (platform, scene loading at the end of the frame,
// Quit), RuntimePlatform and Screen (sizes from the host).
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, Android = 11 }

	public static class Application
	{
		public static RuntimePlatform platform => EngineHost.platform;
		public static string loadedLevelName => Engine.sceneName;
		public static void LoadLevel(string name) => Engine.RequestLoad(name, null);
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.RequestLoad(name, op);
			return op;
		}
		public static void Quit() { Engine.quitFlag = true; PlayerPrefs.Save(); }   // Unity writes the prefs when the application ends
	}

	public static class Screen
	{
		public static int width => EngineHost.screenWidth;
		public static int height => EngineHost.screenHeight;
		public static int sleepTimeout => -2;   // SystemSetting, as Unity's default
	}
}
