// Stand-in for the Unity engine: built-in components and assets (nothing is rendered, no sound is made). Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];

		public Mesh() { }
		internal Mesh(Mesh source) { verts = source.vertices; uvs = source.uv; }

		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		internal Mesh ownMesh;
		public Mesh mesh { get { return ownMesh ?? (ownMesh = new Mesh()); } set { ownMesh = value; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material mat;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }

		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Vector3[] verts = filter == null ? new Vector3[0] : filter.mesh.vertices;
				Bounds b = new Bounds(verts.Length > 0 ? transform.TransformPoint(verts[0]) : transform.position, Vector3.zero);
				foreach (Vector3 v in verts) b.Encapsulate(transform.TransformPoint(v));
				return b;
			}
		}
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}

	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The ray in the box's own space against its slabs (a ray that starts inside the box does not hit it, as in Unity); the distance is measured back in world space.
		internal override bool Intersect(Ray ray, out float distance)
		{
			distance = 0;
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i]) return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || near < 0) return false;
			Vector3 local = o + d * near + center;
			distance = Vector3.Distance(ray.origin, transform.TransformPoint(local));
			return true;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(float length) { this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		bool playing;
		float started;

		public bool isPlaying { get { return playing && clip != null && World.time - started < clip.length; } }
		public void Play() { playing = true; started = World.time; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class Camera : Behaviour
	{
		public bool isOrthoGraphic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;

		public bool orthographic { get { return isOrthoGraphic; } set { isOrthoGraphic = value; } }

		public static Camera main
		{
			get { return World.Live().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.camera).FirstOrDefault(c => c != null && c.enabled); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			float nx = position.x / Screen.width * 2 - 1, ny = position.y / Screen.height * 2 - 1;
			Transform t = transform;
			if (isOrthoGraphic)
				return new Ray(t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize) + t.forward * nearClipPlane, t.forward);
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 dir = t.forward + t.right * (nx * tan * aspect) + t.up * (ny * tan);
			return new Ray(t.position + dir * nearClipPlane, dir);
		}
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}
}
