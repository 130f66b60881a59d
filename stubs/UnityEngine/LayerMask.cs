// Stand-in for the Unity engine (UnityEngine): LayerMask, with the project's layer names (EngineHost.SetLayerName fills them).
namespace UnityEngine
{
	public struct LayerMask
	{
		int mask;

		// the layer table: Unity's built-in layers, then what the host sets
		internal static readonly string[] layerNames = Builtin();
		static string[] Builtin()
		{
			var n = new string[32];
			n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
			return n;
		}
		internal static void ResetNames()
		{
			string[] b = Builtin();
			for (int i = 0; i < 32; i++) layerNames[i] = b[i];
		}

		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? (layerNames[layer] ?? "") : "";
	}
}
