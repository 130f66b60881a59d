// Host: the start of a run: Unity's project settings for this game, then scene menu2.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public class Options
	{
		public RuntimePlatform platform = RuntimePlatform.Android;
		public string prefs;   // null: ~/.subgame.prefs
		public int seed = 1;
		public int width = 1280, height = 720;
		public float dpi = 320;
	}

	public static class Boot
	{
		public static readonly string DefaultPrefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".subgame.prefs");

		public static void Start(Options o)
		{
			// The resets come before any setting below, and clearing quitRequested lets Program's
			// command loop, which stops on that flag, run again.
			EngineHost.Reset();
			PhotonServer.Reset();
			Commands.quitRequested = false;

			EngineHost.SetLayerName(0, "Default");
			EngineHost.SetLayerName(Kit.Terrain, "terrain");
			EngineHost.SetLayerName(Kit.Hud, "hud");
			EngineHost.SetLayerName(Kit.Ice, "iceCap");
			EngineHost.SetLayerName(Kit.Player, "player");
			EngineHost.SetLayerName(Kit.Ship, "ship");
			EngineHost.platform = o.platform;
			EngineHost.screenWidth = o.width;
			EngineHost.screenHeight = o.height;
			EngineHost.dpi = o.dpi;
			// A null prefs option falls back to DefaultPrefs, the .subgame.prefs file in the
			// user's home folder.
			EngineHost.prefsFile = o.prefs ?? DefaultPrefs;
			EngineHost.Seed(o.seed);

			// Scenes are registered and the prefabs built before the first LoadScene, so menu2 can
			// use them; terrain2 is registered here but not loaded.
			EngineHost.RegisterScene("menu2", Menu2.Build);
			EngineHost.RegisterScene("terrain2", Terrain2.Build);
			Prefabs.Create();
			EngineHost.LoadScene("menu2");
		}
	}
}
