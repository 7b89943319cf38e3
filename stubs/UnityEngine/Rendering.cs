// Stand-in for Unity's drawing types (textures, materials, shaders, meshes, renderers, cameras): they hold what
// the code sets and give it back; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		byte[] image;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		Color[] Pixels
		{
			get {
				if (pixels == null || pixels.Length != width * height)
					pixels = new Color[Math.Max(0, width * height)];
				return pixels;
			}
		}

		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0)
				return new Color(0, 0, 0, 0);
			// Out-of-range coordinates are always clamped here, whatever wrapMode holds, while
			// Unity repeats them when the mode is Repeat.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return Pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
				return;
			Pixels[y * width + x] = color;
			image = null;
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false)
		{
		}

		public bool Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = null;
			image = null;
			return true;
		}

		// Keeps the image's bytes; the size is read from a PNG or JPEG header.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			int w, h;
			if (!ImageSize(data, out w, out h))
				return false;
			width = w;
			height = h;
			// The bytes are not decoded, so GetPixel gives blank pixels after a load, whereas
			// Unity fills the texture from the image.
			pixels = null;
			image = data;
			return true;
		}

		static bool ImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G') {
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return true;
			}
			if (d[0] == 0xFF && d[1] == 0xD8) {
				int i = 2;
				while (i + 9 < d.Length) {
					if (d[i] != 0xFF) {
						i++;
						continue;
					}
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC) {
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return true;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		public byte[] EncodeToPNG()
		{
			if (image != null && image.Length > 8 && image[0] == 0x89)
				return image;
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--) {
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) {
					Color32 c = GetPixel(x, y);
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
				raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			Put32(ihdr, 0, width);
			Put32(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put32(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			Put32(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++)
				td[i] = (byte)type[i];
			Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in td) {
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			crc ^= 0xFFFFFFFF;
			byte[] c = new byte[4];
			Put32(c, 0, (int)crc);
			s.Write(c, 0, 4);
		}

		// Nothing is drawn, so the screen reads back as blank pixels.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			image = null;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			ReadPixels(source, destX, destY);
		}

		// Lays the textures out in one row, as far as they fit.
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048)
		{
			Rect[] rects = new Rect[textures.Length];
			int w = 0, h = 0;
			foreach (Texture2D t in textures) {
				w += t.width + padding;
				h = Math.Max(h, t.height);
			}
			w = Math.Max(1, Math.Min(w, maximumAtlasSize));
			h = Math.Max(1, Math.Min(h, maximumAtlasSize));
			// Only the layout is made: the source pixels are never copied into this texture, which
			// Unity's PackTextures does.
			Resize(w, h);
			float x = 0;
			for (int i = 0; i < textures.Length; i++) {
				rects[i] = new Rect(x / w, 0, (float)textures[i].width / w, (float)textures[i].height / h);
				x += textures[i].width + padding;
			}
			return rects;
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public int depth { get; set; }

		public static RenderTexture active { get; set; }

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		public static Shader Find(string name)
		{
			// Any name gives a new shader here, while Unity returns null for a shader it cannot
			// find.
			return new Shader { name = name };
		}

		public static int PropertyToID(string name)
		{
			int id;
			if (!ids.TryGetValue(name, out id))
				ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			floats = new Dictionary<int, float>(source.floats);
			textures = new Dictionary<int, Texture>(source.textures);
			colors = new Dictionary<int, Color>(source.colors);
		}

		public Shader shader { get; set; }

		public int renderQueue { get; set; } = 2000;

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetFloat(string name, float value) { floats[Shader.PropertyToID(name)] = value; }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetTexture(string name, Texture value) { textures[Shader.PropertyToID(name)] = value; }
		public void SetTexture(int id, Texture value) { textures[id] = value; }
		public Texture GetTexture(string name) { Texture t; return textures.TryGetValue(Shader.PropertyToID(name), out t) ? t : null; }
		public void SetColor(string name, Color value) { colors[Shader.PropertyToID(name)] = value; }
		public Color GetColor(string name) { Color c; return colors.TryGetValue(Shader.PropertyToID(name), out c) ? c : Color.white; }
	}

	public sealed class Mesh : Object
	{
		readonly List<int[]> submeshes = new List<int[]> { new int[0] };

		/// <summary>
		/// These arrays are handed back as set, so editing their elements edits the mesh; Unity's
		/// getters give copies.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];

		public int[] triangles
		{
			get {
				List<int> all = new List<int>();
				foreach (int[] s in submeshes)
					all.AddRange(s);
				return all.ToArray();
			}
			set {
				submeshes.Clear();
				submeshes.Add(value ?? new int[0]);
			}
		}

		public int subMeshCount
		{
			get { return submeshes.Count; }
			set {
				while (submeshes.Count < value)
					submeshes.Add(new int[0]);
				while (submeshes.Count > Math.Max(1, value))
					submeshes.RemoveAt(submeshes.Count - 1);
			}
		}

		public int[] GetTriangles(int submesh)
		{
			return (int[])submeshes[submesh].Clone();
		}

		public void SetTriangles(int[] tris, int submesh)
		{
			subMeshCount = Math.Max(subMeshCount, submesh + 1);
			submeshes[submesh] = tris ?? new int[0];
		}

	}

	public sealed class MeshFilter : Component
	{
		Mesh instance;

		// As in Unity, a filter with no mesh makes one on access.
		public Mesh mesh
		{
			get { return instance ?? (instance = new Mesh()); }
			set { instance = value; }
		}
	}

	public class Renderer : Component
	{
		Material[] materialList = new Material[0];

		public bool enabled { get; set; } = true;

		// As in the editor, a renderer has a material to give (Unity makes the renderer's own copy on access).
		public Material material
		{
			get {
				if (materialList.Length == 0)
					materialList = new[] { new Material((Shader)null) };
				return materialList[0];
			}
			set { materialList = new[] { value }; }
		}

		public Material sharedMaterial
		{
			get { return material; }
			set { material = value; }
		}

		public Material[] materials
		{
			// The renderer's own array is returned, so assigning an element changes the renderer;
			// Unity's materials and sharedMaterials give a copy of the array.
			get { return materialList; }
			set { materialList = value ?? new Material[0]; }
		}

		public Material[] sharedMaterials
		{
			get { return materialList; }
			set { materialList = value ?? new Material[0]; }
		}

	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get {
				Camera first = null;
				foreach (Object o in EngineLoop.FindObjects(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c.enabled && c.tag == "MainCamera")
						return c;
					// Failing an enabled camera tagged MainCamera, the first enabled camera is
					// returned; Unity returns null then.
					if (first == null && c.enabled)
						first = c;
				}
				return first;
			}
		}

		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 1f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth
		{
			get { return (int)(rect.width * (targetTexture != null ? targetTexture.width : Screen.width)); }
		}

		public int pixelHeight
		{
			get { return (int)(rect.height * (targetTexture != null ? targetTexture.height : Screen.height)); }
		}

		public void Render()
		{
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(position), transform.forward);
		}

		// An orthographic mapping of the screen onto the camera's view.
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Math.Max(1, pixelWidth), position.y / Math.Max(1, pixelHeight), position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = pixelHeight == 0 ? 1 : pixelHeight;
			float scale = orthographicSize * 2f / h;
			// Every camera maps as an orthographic one here, unlike a Unity perspective camera:
			// with orthographicSize 5 and pixelHeight 600 a pixel spans 10/600 world units, and
			// the screen centre lands on the camera's position moved z along its forward axis.
			Vector3 local = new Vector3((position.x - pixelWidth / 2f) * scale, (position.y - pixelHeight / 2f) * scale, position.z);
			return transform.TransformPoint(local);
		}

	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
