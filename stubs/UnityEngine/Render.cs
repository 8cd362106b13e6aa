// Stands in for Unity's Renderer, Material, Texture, Mesh, MeshFilter, Camera (orthographic) and Screen: data holders, no drawing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[System.NonSerialized] bool own;

		// Reading material gives this renderer its own copy, as in the engine.
		public Material material
		{
			get { if (!own) { sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material(); own = true; } return sharedMaterial; }
			set { sharedMaterial = value; own = false; }
		}

		public Bounds bounds
		{
			get
			{
				var f = (MeshFilter)GetComponent(typeof(MeshFilter));
				Mesh m = f ? f.sharedMesh : null;
				if (!m || m.vertices.Length == 0) return Host.BoxBounds(transform, Vector3.zero, Vector3.one);
				var b = new Bounds(m.vertices[0], Vector3.zero);
				foreach (var v in m.vertices) b.Encapsulate(v);
				return Host.BoxBounds(transform, b.center, b.size);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Color color = Color.white;

		public Material() { }
		public Material(Material source)
		{
			name = source.name + " (Instance)";
			mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; color = source.color;
		}

		public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
	}

	public class Texture : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Hands out the shared mesh, unlike Unity, which copies it for this filter.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity reports the real screen or window size.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 320; } }
		public static bool showCursor = true, lockCursor;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, nearClipPlane = 0.3f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main { get { return Host.MainCamera(); } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// Maps orthographically always; Unity cameras default to perspective and then map
			// through the field of view.
			var local = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2 * Screen.width, (l.y / orthographicSize + 1) / 2 * Screen.height, l.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward); }
	}
}
