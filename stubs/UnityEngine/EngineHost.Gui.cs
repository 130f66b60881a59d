// Stand-in for the Unity engine (UnityEngine): the host's entry (not Unity API): IMGUI input and record,
// and the reset of the physics, rendering, GUI, layer and prefs state.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// the first GUI.Button in the next OnGUI pass whose text contains this returns true (once)
		public static void ClickButton(string text) { GUI.pendingClick = text; }
		// the first GUI.TextField in the next OnGUI pass returns this text (once)
		public static void TypeText(string text) { GUI.pendingText = text; }
		// what OnGUI drew in the last frame: "Label: ...", "Button: ...", "TextField: ..."
		public static List<string> guiDrawn => new List<string>(GUI.drawn);

		// from EngineHost.Reset: physics pairs and gravity, render settings, shader keywords, GUI record, layer names;
		// prefs are read again from the file at their next use
		static partial void ResetParts()
		{
			Physics.Reset();
			RenderSettings.Reset();
			Shader.Reset();
			GUI.Reset();
			LayerMask.ResetNames();
			PlayerPrefs.Unload();
			Camera.current = null;
		}
	}
}
