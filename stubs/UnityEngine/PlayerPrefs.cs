// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, stored for real in the file EngineHost.prefsFile
// (one entry a line: type, key and value separated by tabs, with \\ \t \n \r escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;   // the file the values came from; null: load at the next use

		static Dictionary<string, object> Values
		{
			get
			{
				string file = EngineHost.prefsFile ?? "";
				if (loadedFrom != file) Load(file);
				return values;
			}
		}

		internal static void Unload() { loadedFrom = null; values.Clear(); }

		static void Load(string file)
		{
			values.Clear();
			loadedFrom = file;
			if (file.Length == 0 || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Unescape(f[1]), v = Unescape(f[2]);
				try
				{
					switch (f[0])
					{
						case "i": values[key] = int.Parse(v, CultureInfo.InvariantCulture); break;
						case "f": values[key] = float.Parse(v, CultureInfo.InvariantCulture); break;
						case "s": values[key] = v; break;
					}
				}
				catch (FormatException) { }
			}
		}

		public static void Save()
		{
			string file = EngineHost.prefsFile;
			var data = Values;
			// With no prefs file set, nothing is written and values last only in memory, unlike
			// Unity, which always writes them to its store.
			if (string.IsNullOrEmpty(file)) return;
			var sb = new StringBuilder();
			foreach (var kv in data)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float fl ? fl.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		// a key stored with another type reads as the default, as in Unity
		public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		static string Escape(string s)
		{
			var sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '\t': sb.Append("\\t"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return sb.ToString();
		}
	}
}
