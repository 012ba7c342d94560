// Stand-in for UnityEngine's rendering side: renderers (materials, per-renderer material copies as
// Unity makes them, bounds from what they show), meshes, materials, sprites, textures (a screen
// capture reads the stand-in's blank screen; PNG encoding is real), the camera's perspective
// projection, lights and gizmos. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	//--------------------------------------------------------------
	// renderers
	//--------------------------------------------------------------

	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };

		public bool enabled { get; set; } = true;

		/// The renderer's own copy of its first material, made on first use as Unity does.
		public Material material
		{
			get => m_materials.Length == 0 ? null : Own(0);
			set
			{
				if (m_materials.Length == 0) m_materials = new Material[1];
				m_materials[0] = value;
			}
		}

		/// A copy of the array of the renderer's own material copies.
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_materials.Length; i++) Own(i);
				return (Material[])m_materials.Clone();
			}
			set => m_materials = (Material[])value.Clone();
		}

		Material Own(int i)
		{
			Material m = m_materials[i];
			if (m != null && m.owner != this) m_materials[i] = m = new Material(m) { owner = this };
			return m;
		}

		/// The world box around what the renderer shows (its local box scaled and moved by the transform).
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(local.center),
					Vector3.Scale(local.size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))));
			}
		}

		/// Blank meshes have no extent.
		internal virtual Bounds LocalBounds() => new Bounds(Vector3.zero, Vector3.zero);
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		internal override Bounds LocalBounds()
		{
			if (sprite == null) return base.LocalBounds();
			float w = sprite.rect.width / sprite.pixelsPerUnit, h = sprite.rect.height / sprite.pixelsPerUnit;
			return new Bounds(new Vector3((0.5f - sprite.pivotNormalized.x) * w, (0.5f - sprite.pivotNormalized.y) * h, 0), new Vector3(w, h, 0));
		}
	}

	public class TrailRenderer : Renderer
	{
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;

		/// Drops the trail drawn so far (there is none to keep here).
		public void Clear() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Mesh : Object { }

	//--------------------------------------------------------------
	// materials, sprites, textures
	//--------------------------------------------------------------

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner;

		internal Material() { }
		internal Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		/// The shader's main colour ("_Color"); white until set.
		public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => colors["_Color"] = value; }

		public void SetColor(string name, Color value) => colors[name] = value;
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		internal Vector2 pivotNormalized;
		internal float pixelsPerUnit = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
			new Sprite { rect = rect, pivotNormalized = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color32[] pixels = new Color32[0];

		Texture2D() { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		/// Copies a block of the screen into the texture at (destX, destY). The stand-in's screen is blank (opaque black).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int tx = destX + x, ty = destY + y;
					if (tx < width && ty < height) pixels[ty * width + tx] = new Color32(0, 0, 0, 255);
				}
		}

		/// Uploads the pixels to the GPU: nothing to do here.
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];
				for (int y = height - 1; y >= 0; y--)	// PNG rows run top-down, the texture's bottom-up
				{
					for (int x = 0; x < width; x++)
					{
						Color32 c = pixels[y * width + x];
						row[1 + x * 3] = c.r; row[2 + x * 3] = c.g; row[3 + x * 3] = c.b;
					}
					z.Write(row, 0, row.Length);
				}
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;	// 8 bits per channel
			header[9] = 2;	// RGB
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// No JPEG encoder in the stand-in: the bytes are the uncompressed RGB rows, bottom-up.
		public byte[] EncodeToJPG()
		{
			var bytes = new byte[width * height * 3];
			for (int i = 0; i < pixels.Length; i++)
			{
				bytes[i * 3] = pixels[i].r; bytes[i * 3 + 1] = pixels[i].g; bytes[i * 3 + 2] = pixels[i].b;
			}
			return bytes;
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var b = new byte[12 + data.Length];
			BigEndian(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			Array.Copy(data, 0, b, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BigEndian(b, 8 + data.Length, (int)~crc);
			s.Write(b, 0, b.Length);
		}
	}

	//--------------------------------------------------------------
	// camera, light, gizmos
	//--------------------------------------------------------------

	/// A perspective camera over the whole screen: WorldToScreenPoint gives pixels and the depth
	/// along the view, ScreenToWorldPoint takes them back.
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float aspect => (float)Screen.width / Screen.height;

		float HalfHeight => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float x = v.x / (v.z * HalfHeight * aspect), y = v.y / (v.z * HalfHeight);
			return new Vector3((x + 1) * 0.5f * Screen.width, (y + 1) * 0.5f * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = position.x / Screen.width * 2 - 1, y = position.y / Screen.height * 2 - 1, z = position.z;
			return transform.position + transform.rotation * new Vector3(x * z * HalfHeight * aspect, y * z * HalfHeight, z);
		}
	}

	public class Light : Behaviour { }

	/// Editor drawing: nothing is drawn; the colour is kept.
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
