// Host: the console program. Starts the game as Unity would and reads typed commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		const string Usage = "usage: dotnet run --project host -- [--platform Android|WindowsPlayer|WindowsEditor] [--prefs FILE] [--seed N] [--screen WxH] [--dpi N]";

		public static int Main(string[] args)
		{
			var o = new Options();
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					// v is the option's value, or null when the option is last; parsing a null
					// throws and the catch prints the usage.
					string v = i + 1 < args.Length ? args[i + 1] : null;
					switch (args[i])
					{
						case "--platform": o.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), v, true); i++; break;
						// Assigning null would not fail by itself, so a missing file name throws
						// here.
						case "--prefs": o.prefs = v ?? throw new FormatException(); i++; break;
						case "--seed": o.seed = int.Parse(v, CultureInfo.InvariantCulture); i++; break;
						// The value is WIDTHxHEIGHT, such as 1920x1080.
						case "--screen": string[] wh = v.Split('x'); o.width = int.Parse(wh[0]); o.height = int.Parse(wh[1]); i++; break;
						case "--dpi": o.dpi = float.Parse(v, CultureInfo.InvariantCulture); i++; break;
						// An unknown option prints the usage and the command help and exits with
						// 2, the same code as a parse error.
						default: Console.Error.WriteLine(Usage + "\n" + Commands.Help); return 2;
					}
				}
			}
			catch (Exception) { Console.Error.WriteLine(Usage); return 2; }

			// The help goes to standard error only when someone types the commands; piped input is
			// echoed instead.
			if (!Console.IsInputRedirected) Console.Error.WriteLine(Commands.Help);
			Boot.Start(o);
			string line;
			// Stops when the game quits, when a quit command runs, or when input ends.
			while (!EngineHost.quit && !Commands.quitRequested && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());   // piped commands show in the log
				string shown = Commands.Run(line);
				// Commands that only act return "" and print nothing.
				if (shown.Length > 0) Console.WriteLine(shown);
			}
			PlayerPrefs.Save();   // as Unity does when the application ends
			Console.Error.WriteLine(EngineHost.quit ? "[host] the game quit" : "[host] end of commands");
			return 0;
		}
	}
}
