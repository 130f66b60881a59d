// The tests' way into the game: boots it through host/ as the start does and drives it with the typed commands.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public sealed class Play : IDisposable
	{
		readonly TextWriter console = Console.Out;
		readonly StringWriter log = new StringWriter();
		public readonly string prefs;
		readonly bool ownPrefs;

		// A new run of the game, from scene menu2, with its own prefs file (kept when one is given).
		public Play(RuntimePlatform platform = RuntimePlatform.Android, string prefs = null, int width = 1280, int height = 720, float dpi = 320)
		{
			ownPrefs = prefs == null;
			this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
			Console.SetOut(log);
			Boot.Start(new Options { platform = platform, prefs = this.prefs, width = width, height = height, dpi = dpi });
		}

		// Runs typed commands, one a line, and returns what they showed.
		public string Do(params string[] lines)
		{
			return string.Join("\n", lines.Select(Commands.Run).Where(s => s.Length > 0));
		}

		// Menu intro, Solo, the current sub selected: playing in terrain2.
		public string Solo()
		{
			return Do("wait 11", "tap hudbtnSolo", "wait 2", "tap hudbtnSelectSub", "wait 10");
		}

		public string Log { get { return log.ToString(); } }

		public static GameObject Find(string name)
		{
			return EngineHost.SceneObjects().FirstOrDefault(g => g != null && g.name == name);
		}

		public static T Get<T>(string name) where T : Component
		{
			return Find(name).GetComponent<T>();
		}

		public void Dispose()
		{
			Console.SetOut(console);
			if (ownPrefs) File.Delete(prefs);
		}
	}
}
