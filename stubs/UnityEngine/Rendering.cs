// Stand-in for the Unity engine (UnityEngine): rendering, plain: renderers, materials, textures, meshes, text, lights,
// render settings, shader keywords and the terrain keep what they were given; nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected Texture() { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material sharedMaterial;
		[System.NonSerialized] Material instance;   // this renderer's own copy, made at the first use of material

		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = sharedMaterial != null ? new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" } : new Material(DefaultMaterial);
					sharedMaterial = instance;
				}
				return instance;
			}
			set { instance = null; sharedMaterial = value; }
		}

		static Material defaultMaterial;
		static Material DefaultMaterial => defaultMaterial ?? (defaultMaterial = (Material)System.Activator.CreateInstance(typeof(Material), true));
	}

	public class MeshRenderer : Renderer { }

	public class Mesh : Object
	{
		/// <summary>
		/// Plain arrays: elements changed through vertices or uv change the mesh at once; Unity's
		/// properties return copies that must be assigned back.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Mesh() { }
	}

	public class MeshFilter : Component
	{
		internal Mesh sharedMesh;
		public Mesh mesh
		{
			// Returns the shared mesh itself, creating an empty one only when none is set; Unity
			// duplicates an assigned shared mesh on the first read.
			get { return sharedMesh ?? (sharedMesh = new Mesh { name = "Mesh" }); }
			set { sharedMesh = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		internal static void Reset()
		{
			fog = false; fogMode = FogMode.ExponentialSquared; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}

	public static class Shader
	{
		static readonly HashSet<string> keywords = new HashSet<string>();
		public static void EnableKeyword(string keyword) { keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
		internal static void Reset() { keywords.Clear(); }
	}

	public class Terrain : Behaviour
	{
		public float detailObjectDensity = 1f;
		// the first enabled terrain on an active object, or null
		public static Terrain activeTerrain => Engine.Active<Terrain>().FirstOrDefault(t => t.enabled);
	}
}
