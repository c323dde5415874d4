// Stand-in for the engine (UnityEngine): renderers, materials, meshes and textures. Nothing is drawn; the properties
// set are kept, shader properties and pixels are not.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material mat;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Bounds bounds { get; }
		public Material material { get { return mat ?? (mat = new Material()); } }
		/// <summary>
		/// sharedMaterial gives this renderer's own material, unlike Unity, where material makes a
		/// per-renderer copy and sharedMaterial is the shared asset.
		/// </summary>
		public Material sharedMaterial { get { return material; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Shader shader { get; set; }

		public void SetColor(string propertyName, Color color) { }
		public void SetFloat(string propertyName, float value) { }
	}

	public class Shader : Object
	{
	}

	public class Texture : Object
	{
	}

	public enum TextureFormat
	{
		ARGB32 = 5,
		ETC_RGB4 = 34
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
		}

		public void SetPixel(int x, int y, Color color)
		{
		}

		public void Apply()
		{
		}
	}

	public class RenderTexture : Texture
	{
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public int vertexCount { get { return verts.Length; } }

		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}
	}

	public class MeshFilter : Component
	{
		Mesh m;

		public Mesh mesh { get { return m ?? (m = new Mesh()); } set { m = value; } }
		public Mesh sharedMesh { get { return m; } set { m = value; } }
	}
}
