// Stand-in for the engine's built-in components and assets (camera, renderers, meshes, sprites,
// materials, text mesh, audio, particle system, render textures): they hold state or do trivial
// work. A renderer is not rebuilt: Camera.Render fills its target with the background colour.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// An orthographic camera of size 5 looking down +z at a 720 × 1280 screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera camera = g.GetComponent<Camera>();
					// A camera component that is disabled is still returned here. Unity's
					// Camera.main only returns an enabled camera tagged MainCamera.
					if (camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(
				origin.x + (position.x / Screen.width - 0.5f) * 2f * HalfWidth,
				origin.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
				origin.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(
				((position.x - origin.x) / (2f * HalfWidth) + 0.5f) * Screen.width,
				((position.y - origin.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
				position.z - origin.z);
		}

		public void Render()
		{
			if (targetTexture != null)
			{
				for (int i = 0; i < targetTexture._pixels.Length; i++)
				{
					targetTexture._pixels[i] = backgroundColor;
				}
			}
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField]
		float _alpha = 1f;

		public float alpha
		{
			get { return _alpha; }
			set { _alpha = Mathf.Clamp01(value); }
		}
	}

	public class Material : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	/// <summary>
	/// Its bounds are the mesh's bounds placed at the object and scaled by it.
	/// </summary>
	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.mesh == null)
				{
					return base.bounds;
				}
				Bounds local = filter.mesh.bounds;
				// The size here is scaled but not rotated. Unity's renderer bounds enclose the
				// rotated box, so for a turned object they are larger than this.
				return new Bounds(transform.TransformPoint(local.center), Vector3.Scale(local.size, transform.lossyScale));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
		/// <summary>
		/// Here these bounds change only in RecalculateBounds. In Unity, assigning triangles also
		/// recalculates them.
		/// </summary>
		public Bounds bounds;

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			colors = new Color[0];
			uv = new Vector2[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = vertices[0];
			Vector3 max = vertices[0];
			foreach (Vector3 vertex in vertices)
			{
				min = Vector3.Min(min, vertex);
				max = Vector3.Max(max, vertex);
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>
		/// This does nothing here, while Unity computes vertex normals from the triangles.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
	}

	/// <summary>
	/// Plays nothing: no clip is ever made, so it is never playing.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float spatialBlend = 1f;

		public bool isPlaying { get { return false; } }

		public void Play()
		{
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}

	/// <summary>
	/// Plays from its creation for duration seconds of game time.
	/// </summary>
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float _startTime = Time.time;

		public bool isPlaying { get { return Time.time - _startTime < duration; } }
	}

	public class Texture : Object
	{
		internal int _width;
		internal int _height;
		internal Color[] _pixels;

		public int width { get { return _width; } }
		public int height { get { return _height; } }

		internal void Allocate(int width, int height)
		{
			_width = width;
			_height = height;
			_pixels = new Color[width * height];
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth)
		{
			Allocate(width, height);
		}
	}

	public enum TextureFormat
	{
		RGB24
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			Allocate(width, height);
		}

		/// <summary>
		/// Copies the rectangle of the active render texture to (destX, destY).
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x;
					int sy = (int)source.y + y;
					int dx = destX + x;
					int dy = destY + y;
					// With no active render texture, nothing is copied here. Unity reads from the
					// screen in that case.
					if (from != null && sx < from._width && sy < from._height && dx < _width && dy < _height)
					{
						_pixels[dy * _width + dx] = from._pixels[sy * from._width + sx];
					}
				}
			}
		}

		/// <summary>
		/// A PNG of the pixels: 8-bit RGB, rows from the top, zlib-compressed.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + _width * 3];
				for (int y = _height - 1; y >= 0; y--)
				{
					for (int x = 0; x < _width; x++)
					{
						Color c = _pixels[y * _width + x];
						row[1 + x * 3] = ToByte(c.r);
						row[2 + x * 3] = ToByte(c.g);
						row[3 + x * 3] = ToByte(c.b);
					}
					zlib.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, _width);
			WriteBigEndian(header, 4, _height);
			header[8] = 8;
			header[9] = 2;
			WriteChunk(png, "IHDR", header);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}

		static void WriteBigEndian(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] chunk = new byte[12 + data.Length];
			WriteBigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)type[i];
			}
			Array.Copy(data, 0, chunk, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= chunk[i];
				for (int bit = 0; bit < 8; bit++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			WriteBigEndian(chunk, 8 + data.Length, (int)~crc);
			stream.Write(chunk, 0, chunk.Length);
		}
	}
}
