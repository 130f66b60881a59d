// Host: the typed commands: input for the game, the frames that let it run, what is on screen, the server's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// Each command becomes calls on EngineHost or PhotonServer; the game advances only inside
	/// Frames and EngineHost.Run, so every input command except axis ends with at least one frame
	/// for the game to see the input.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// Printed after a bad or unknown command, and returned by App and Remote for a subcommand
		/// they do not know.
		/// </summary>
		public const string Help =
			"commands, one a line (the game only runs during wait/tap/drag/key/type/button; between commands it stands still):\n  wait SECONDS | tap NAME | tap X Y | drag X1 Y1 X2 Y2 SECONDS |\n  " +
			"key KEYCODE | axis NAME VALUE | type TEXT | button TEXT | screen | show [-a] NAME (-a: private fields too) | app pause|resume|blur|focus |\n  " +
			"remote room NAME PLAYER MODEL | remote join NICK MODEL | remote leave ID | remote rpc ID VIEWID METHOD ARGS... (int, float, true/false, x,y,z, x,y,z,w, \"string\") |\n  " +
			"remote instantiate ID PREFAB [X Y Z] | remote pose ID VIEWID X Y Z [YAW] | remote master ID | remote drop | remote refuse on|off | quit";

		/// <summary>
		/// The invariant culture makes "0.5" mean one half whatever the machine's locale.
		/// </summary>
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Set only by the quit command; Program's read loop stops once it is true, and Boot.Start
		/// clears it.
		/// </summary>
		public static bool quitRequested;

		// One typed command; returns what it shows ("" for commands that only act).
		public static string Run(string line)
		{
			List<string> raw = Split(line);
			List<string> a = raw.Select(w => w.TrimStart('\u0001')).ToList();
			// Blank lines and lines whose first word starts with # do nothing and show nothing.
			if (a.Count == 0 || a[0].StartsWith("#")) return "";
			// rest is the line after the command word with its own spacing and quotes, used where
			// a whole name or text is the argument (tap NAME, type, button, show).
			string rest = line.Trim().Substring(a[0].Length).Trim();
			try
			{
				switch (a[0])
				{
					case "wait": EngineHost.Run(F(a[1])); return "";
					// tap 640 360 is a screen point; tap hudbtnSolo, or a lone number, is an
					// object name.
					case "tap": return a.Count >= 3 && float.TryParse(a[1], NumberStyles.Float, Inv, out _) ? Tap(new Vector2(F(a[1]), F(a[2]))) : Tap(rest);
					case "drag": Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), F(a[5])); return "";
					case "key":
						// Key names are KeyCode members in any case; an unknown one throws
						// ArgumentException and is reported as a bad command.
						KeyCode k = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
						// The key is down for exactly one frame and up for the next, so a check
						// for a fresh key press sees it once.
						EngineHost.SetKey(k, true); Frames(1); EngineHost.SetKey(k, false); Frames(1); return "";
					case "axis": EngineHost.SetAxis(a[1], F(a[2])); return "";
					case "type": EngineHost.TypeText(rest); Frames(1); return "";
					case "button": EngineHost.ClickButton(rest); Frames(1); return "";
					case "screen": return Screen();
					// -a must be followed by a space to count as the flag.
					case "show": return rest.StartsWith("-a ") ? Show(rest.Substring(3).Trim(), true) : Show(rest, false);
					case "app": return App(a[1]);
					// Remote takes both lists: a for ids and names, raw for RPC arguments whose
					// quote marks must survive.
					case "remote": return Remote(a, raw);
					case "quit": quitRequested = true; return "";
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				// Missing words and unparsable numbers or enum names land here and show the line
				// with the help; any other exception is reported by type and message only.
				return "bad command: " + line + "\n" + Help;
			}
			catch (Exception e) { return "error: " + e.GetType().Name + ": " + e.Message; }
			// Reached only when no case matched the first word.
			return "unknown command: " + a[0] + "\n" + Help;
		}

		/// <summary>
		/// Throws FormatException on bad text, which Run reports as a bad command.
		/// </summary>
		static float F(string s) { return float.Parse(s, NumberStyles.Float, Inv); }
		static int I(string s) { return int.Parse(s, Inv); }

		/// <summary>
		/// Stops early once the engine has quit, so no frames run after the game ends.
		/// </summary>
		static void Frames(int n) { for (int i = 0; i < n && !EngineHost.quit; i++) EngineHost.Frame(); }

		/// <summary>
		/// Android uses touches; every other platform uses the mouse.
		/// </summary>
		static bool Android { get { return EngineHost.platform == RuntimePlatform.Android; } }

		/// <summary>
		/// Every touch uses finger 0, so the frames of one tap or drag read as the same finger.
		/// </summary>
		static Touch T(Vector2 p, Vector2 d, TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = p; t.deltaPosition = d; t.phase = phase; t.fingerId = 0;
			return t;
		}

		// ---- input ----
		static string Tap(string name)
		{
			GameObject go = FindObject(name, true);
			if (go == null) return "no active object " + name;
			Camera cam = HudCamera(go);
			if (cam == null) return "no camera for " + name;
			// The object's position is projected through the HUD camera to a screen point, and the
			// ray through that point is tested as the game would test it.
			Vector3 s = cam.WorldToScreenPoint(go.transform.position);
			RaycastHit hit;
			string note = "";
			// The notes only warn: the tap at the point is sent either way, and the note is what
			// the command prints.
			if (!Physics.Raycast(cam.ScreenPointToRay(s), out hit)) note = "note: nothing to hit at " + name;
			else if (hit.collider.gameObject != go) note = "note: the tap at " + name + " hits " + hit.collider.gameObject.name;
			Tap(new Vector2(s.x, s.y));
			return note;
		}

		// Android: the touch begins one frame and ends the next; elsewhere the mouse button goes down, then up.
		static string Tap(Vector2 p)
		{
			if (Android)
			{
				// Began and Ended fall in separate frames, like a short real touch.
				EngineHost.SetTouches(T(p, Vector2.zero, TouchPhase.Began)); Frames(1);
				EngineHost.SetTouches(T(p, Vector2.zero, TouchPhase.Ended)); Frames(1);
			}
			else
			{
				EngineHost.SetMouse(p, true); Frames(1);
				EngineHost.SetMouse(p, false); Frames(1);
			}
			return "";
		}

		static void Drag(Vector2 from, Vector2 to, float seconds)
		{
			// 60 steps a second, at least one: drag 0 0 100 0 0.5 gives n = 30, each step moving
			// 100/30 units, and the last step lands exactly on the end point; 0 seconds gives a
			// single jump.
			int n = Math.Max(1, (int)Math.Round(seconds * 60f));
			Vector2 last = from;
			if (Android) { EngineHost.SetTouches(T(from, Vector2.zero, TouchPhase.Began)); Frames(1); }
			else { EngineHost.SetMouse(from, true); Frames(1); }
			// Starting at 1 skips the start point, already sent with the press.
			for (int i = 1; i <= n && !EngineHost.quit; i++)
			{
				Vector2 p = Vector2.Lerp(from, to, (float)i / n);
				// deltaPosition is the move since the previous frame; a zero move (start equal to
				// end) reports Stationary.
				if (Android) EngineHost.SetTouches(T(p, p - last, p == last ? TouchPhase.Stationary : TouchPhase.Moved));
				else EngineHost.SetMouse(p, true);
				last = p;
				Frames(1);
			}
			// The release at the end point gets its own frame after the last move.
			if (Android) { EngineHost.SetTouches(T(to, Vector2.zero, TouchPhase.Ended)); Frames(1); }
			else { EngineHost.SetMouse(to, false); Frames(1); }
		}

		// The camera the game rays its taps from: the cameraHud of the active menu or game manager, else the main camera.
		static Camera HudCamera(GameObject target)
		{
			// Takes the first active object, in SceneObjects order, with a script whose public
			// cameraHud field is a non-null Camera.
			foreach (GameObject g in EngineHost.SceneObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					// Null component entries are skipped before reflection.
					FieldInfo f = mb == null ? null : mb.GetType().GetField("cameraHud");
					if (f != null && f.FieldType == typeof(Camera) && (Camera)f.GetValue(mb) != null) return (Camera)f.GetValue(mb);
				}
			}
			// Camera.main is the camera tagged MainCamera.
			return Camera.main;
		}

		// By name (or a path a/b from a root); active ones first, then HUD-layer ones.
		static GameObject FindObject(string name, bool activeOnly)
		{
			// A name matches exactly, as a full path, or as a path suffix after a slash, so
			// "hudscreenMultiButtons/hudbtnNewGame" finds the child while "btnNewGame" does not
			// match "hudbtnNewGame".
			var all = EngineHost.SceneObjects().Where(g => g != null && (g.name == name || Path(g) == name || Path(g).EndsWith("/" + name)));
			if (activeOnly) all = all.Where(g => g.activeInHierarchy);
			// Among several matches: active first, then an exact name over a path match, then the
			// HUD layer.
			return all.OrderByDescending(g => g.activeInHierarchy).ThenByDescending(g => g.name == name).ThenByDescending(g => g.layer == Kit.Hud).FirstOrDefault();
		}

		static string Path(GameObject g)
		{
			string p = g.name;
			// Walks up to the root, giving for example "HUDcamera/hudbtnSolo".
			for (Transform t = g.transform.parent; t != null; t = t.parent) p = t.name + "/" + p;
			return p;
		}

		// ---- what is shown ----
		// Active HUD objects (layer hud or tag hudbtn) and texts, except faded-out ones; then what OnGUI drew last frame.
		static string Screen()
		{
			var sb = new StringBuilder();
			foreach (GameObject g in EngineHost.SceneObjects())
			{
				if (g == null || !g.activeInHierarchy) continue;
				TextMesh tm = g.GetComponent<TextMesh>();
				// An object counts as HUD by layer or by the hudbtn tag; others are listed only
				// when they carry a TextMesh.
				bool hud = g.layer == Kit.Hud || g.tag == "hudbtn";
				if (!hud && tm == null) continue;
				Renderer r = g.GetComponent<Renderer>();
				if (r != null && r.material.color.a < 0.01f) continue;   // faded out: not seen
				sb.Append(hud ? "hud " : "text ").Append(g.name);
				// Newlines are escaped so each entry stays on one output line.
				if (tm != null && !string.IsNullOrEmpty(tm.text)) sb.Append(": \"").Append(tm.text.Replace("\n", "\\n")).Append('"');
				sb.Append('\n');
			}
			foreach (string s in EngineHost.guiDrawn) sb.Append("gui ").Append(s.Replace("\n", "\\n")).Append('\n');
			// TrimEnd drops the last newline; an empty screen gives "".
			return sb.ToString().TrimEnd('\n');
		}

		static string Show(string name, bool all)
		{
			// Unlike tap, inactive objects are found too.
			GameObject go = FindObject(name, false);
			if (go == null) return "no object " + name;
			var sb = new StringBuilder();
			Vector3 p = go.transform.position;
			sb.AppendFormat(Inv, "{0} active={1} activeSelf={2} tag={3} layer={4} pos=({5:0.##}, {6:0.##}, {7:0.##}) children={8}\n",
				Path(go), go.activeInHierarchy, go.activeSelf, go.tag, go.layer, p.x, p.y, p.z, go.transform.childCount);
			foreach (Component c in go.GetComponents<Component>())
			{
				// Transform is left out because the header line already gives position and child
				// count.
				if (c == null || c is Transform) continue;
				sb.Append("  ").Append(c.GetType().Name);
				if (c is Behaviour) sb.Append(((Behaviour)c).enabled ? "" : " (disabled)");
				if (c is TextMesh) sb.Append(" text=\"").Append(((TextMesh)c).text).Append('"');
				if (c is Renderer) sb.Append(((Renderer)c).enabled ? " enabled" : " disabled");
				if (c is AudioSource) { AudioSource a = (AudioSource)c; sb.AppendFormat(Inv, " clip={0} volume={1:0.###} loop={2} playing={3}", Short(a.clip), a.volume, a.loop, a.isPlaying); }
				// Fields declared in UnityEngine's own assembly are left out, so only the game's
				// script fields show; names containing '<', which C# source cannot declare, are
				// left out too.
				var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | (all ? BindingFlags.NonPublic : 0))
					.Where(f => f.DeclaringType.Assembly != typeof(Object).Assembly && !f.Name.Contains("<"));
				string fs = string.Join(", ", fields.Select(f => f.Name + "=" + Short(f.GetValue(c))));
				if (fs.Length > 0) sb.Append(": ").Append(fs);
				sb.Append('\n');
			}
			return sb.ToString().TrimEnd('\n');
		}

		static string Short(object v)
		{
			// Unity's == makes a destroyed object print "null" even though the reference is set;
			// live objects print their name.
			if (v is Object) return (Object)v == null ? "null" : ((Object)v).name;
			if (v == null) return "null";
			// Strings longer than 40 characters are cut to 40 plus an ellipsis.
			if (v is string) { string s = (string)v; return "\"" + (s.Length > 40 ? s.Substring(0, 40) + "…" : s) + "\""; }
			if (v is float) return ((float)v).ToString("0.###", Inv);
			// Arrays show element type and length, such as GameObject[6]; other collections show
			// type name and count.
			if (v is Array) return ((Array)v).GetType().GetElementType().Name + "[" + ((Array)v).Length + "]";
			if (v is ICollection) return v.GetType().Name + "(" + ((ICollection)v).Count + ")";
			return Convert.ToString(v, Inv);
		}

		// ---- the application and the server ----
		static string App(string what)
		{
			switch (what)
			{
				// pause/resume send OnApplicationPause true/false; blur/focus send
				// OnApplicationFocus false/true.
				case "pause": EngineHost.Broadcast("OnApplicationPause", true); return "";
				case "resume": EngineHost.Broadcast("OnApplicationPause", false); return "";
				case "blur": EngineHost.Broadcast("OnApplicationFocus", false); return "";
				case "focus": EngineHost.Broadcast("OnApplicationFocus", true); return "";
			}
			return Help;
		}

		static string Remote(List<string> a, List<string> raw)
		{
			// A missing word here throws and Run reports a bad command.
			switch (a[1])
			{
				case "room": PhotonServer.AddRemoteRoom(a[2], a[3], I(a[4])); return "";
				case "join": return "remote player id " + PhotonServer.RemoteJoin(a[2], I(a[3])).ID;
				case "leave": PhotonServer.RemoteLeave(I(a[2])); return "";
				// RPC arguments come from raw, from the sixth word on, so quoted ones keep their
				// mark for Arg.
				case "rpc": PhotonServer.RemoteRpc(I(a[2]), I(a[3]), a[4], raw.Skip(5).Select(Arg).ToArray()); return "";
				case "instantiate":
					// The position is used only when all three coordinates are given, else the
					// origin; rotation is always identity.
					Vector3 pos = a.Count >= 7 ? new Vector3(F(a[4]), F(a[5]), F(a[6])) : Vector3.zero;
					GameObject go = PhotonServer.RemoteInstantiate(I(a[2]), a[3], pos, Quaternion.identity);
					return go == null ? "not instantiated" : "instantiated " + go.name + " (view " + go.GetComponent<PhotonView>().viewID + ")";
				case "pose":
					// The optional yaw defaults to 0 and turns only about the Y axis.
					float yaw = a.Count >= 8 ? F(a[7]) : 0f;
					PhotonServer.RemotePose(I(a[2]), I(a[3]), new Vector3(F(a[4]), F(a[5]), F(a[6])), Quaternion.Euler(0f, yaw, 0f));
					return "";
				case "master": PhotonServer.SwitchMaster(I(a[2])); return "";
				case "drop": PhotonServer.DropClient(); return "";
				// Only "on" refuses; any other word allows connections.
				case "refuse": PhotonServer.refuseConnections = a[2] == "on"; return "";
			}
			return Help;
		}

		// An RPC argument: "quoted" string, int, float, true/false, x,y,z Vector3, x,y,z,w Quaternion, else a string.
		static object Arg(string s)
		{
			// Checked first, so a quoted number stays a string; a marked word of at least one
			// character loses its mark.
			if (s.Length >= 2 && s[0] == '\u0001') return s.Substring(1);
			// int comes before float, so "3" is the int 3 and "3.0" the float 3.
			if (int.TryParse(s, NumberStyles.Integer, Inv, out int i)) return i;
			if (float.TryParse(s, NumberStyles.Float, Inv, out float f)) return f;
			// Only lowercase true and false become booleans.
			if (s == "true" || s == "false") return s == "true";
			string[] p = s.Split(',');
			// "1,2,3" gives Vector3(1,2,3) and "0,0,0,1" the identity Quaternion (x, y, z, w);
			// "1,2" stays a string.
			if ((p.Length == 3 || p.Length == 4) && p.All(x => float.TryParse(x, NumberStyles.Float, Inv, out _)))
			{
				float[] v = p.Select(F).ToArray();
				return p.Length == 3 ? (object)new Vector3(v[0], v[1], v[2]) : new Quaternion(v[0], v[1], v[2], v[3]);
			}
			return s;
		}

		// Words split on blanks; "a quoted part" is one word (marked so that Arg keeps it a string).
		static List<string> Split(string line)
		{
			var r = new List<string>();
			int i = 0;
			while (i < line.Length)
			{
				if (char.IsWhiteSpace(line[i])) { i++; continue; }
				// A quote starts a word that runs, spaces included, to the next quote; an unclosed
				// quote takes the rest of the line.
				if (line[i] == '"')
				{
					int j = line.IndexOf('"', i + 1);
					if (j < 0) j = line.Length;
					r.Add("\u0001" + line.Substring(i + 1, j - i - 1));
					// Skipping the closing quote means text right after it starts a new word: "a
					// b"c gives the words a b and c.
					i = j + 1;
				}
				else
				{
					int j = i;
					while (j < line.Length && !char.IsWhiteSpace(line[j])) j++;
					r.Add(line.Substring(i, j - i));
					i = j;
				}
			}
			return r;
		}
	}
}
