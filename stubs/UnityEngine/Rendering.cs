// Stand-in for the Unity engine: cameras, renderers, colliders, text meshes, assets and audio; nothing is drawn or played (a played clip is logged).
using System.Collections.Generic;

namespace UnityEngine
{
	// Orthographic projection centred on the camera's world position, looking along +z.
	public sealed class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public float aspect
		{
			get
			{
				float h = Screen.height * rect.height;
				return h == 0f ? 1f : Screen.width * rect.width / h;
			}
		}

		public static Camera main
		{
			get
			{
				// When no active camera is tagged MainCamera, this returns the first active camera
				// found; Unity returns null in that case.
				Camera first = null;
				foreach (Object o in Engine.FindActive(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (c.gameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float halfH = orthographicSize, halfW = orthographicSize * aspect;
			return new Vector3(Half(p.x - c.x, halfW), Half(p.y - c.y, halfH), p.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 c = transform.position;
			float halfH = orthographicSize, halfW = orthographicSize * aspect;
			return new Vector3(c.x + (v.x - 0.5f) * 2f * halfW, c.y + (v.y - 0.5f) * 2f * halfH, c.z + v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3((rect.x + v.x * rect.width) * Screen.width, (rect.y + v.y * rect.height) * Screen.height, v.z);
		}

		static float Half(float d, float half) { return half == 0f ? 0.5f : d / (2f * half) + 0.5f; }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Camera c = (Camera)source;
			orthographic = c.orthographic;
			orthographicSize = c.orthographicSize;
			rect = c.rect;
		}
	}

	public class Renderer : Component
	{
		Material ownMaterial;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get; set; }

		// The renderer's own material: made (from sharedMaterial if set) on first access, then always the same object.
		public Material material
		{
			get
			{
				if (ownMaterial == null) ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
				return ownMaterial;
			}
			set { ownMaterial = value; }
		}

		// Centred on the world position, as large as the world scale.
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Renderer r = (Renderer)source;
			enabled = r.enabled;
			sharedMaterial = r.sharedMaterial;
			if (r.ownMaterial != null) ownMaterial = new Material(r.ownMaterial);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			enabled = ((Collider)source).enabled;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			BoxCollider b = (BoxCollider)source;
			center = b.center;
			size = b.size;
		}
	}

	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Color color { get; set; } = Color.white;

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			TextMesh t = (TextMesh)source;
			text = t.text;
			font = t.font;
			color = t.color;
		}
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		/// <summary>
		/// A texture here records only its size; Unity's Texture2D also holds pixel data.
		/// </summary>
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public sealed class Font : Object
	{
		public Material material { get; set; } = new Material();

		public Font() { }
		public Font(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset(string text)
		{
			data = System.Text.Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes) { data = bytes; }

		// Text decoded as UTF-8 without a byte-order mark.
		public string text { get { return new System.IO.StreamReader(new System.IO.MemoryStream(data), System.Text.Encoding.UTF8, true).ReadToEnd(); } }
		public byte[] bytes { get { return data; } }
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Behaviour
	{
		// Logs the clip "played".
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Debug.Log("Sound: " + (clip == null ? "none" : clip.name));
		}
	}

	public static class GUI
	{
		/// <summary>
		/// Both draw nothing here; Unity draws the label or box when called during OnGUI.
		/// </summary>
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}
}
