// Stand-in for Unity's Resources: files under the project's Resources folder (text, image bytes), prefab paths
// as inactive GameObjects carrying the MonoBehaviour of that name, blank textures for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset()
		{
			data = new byte[0];
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes
		{
			get { return data; }
		}
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml" };
		static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		// Set by the host: what the editor's import gave a blank placeholder asset.
		public static Action<Object> Placeholder;
		static string root;
		static bool rootSearched;

		// The folder that Load reads; the host may set it.
		public static string Root
		{
			get {
				if (root == null && !rootSearched) {
					rootSearched = true;
					for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
						string candidate = Path.Combine(d.FullName, "001_App", "Resources");
						if (Directory.Exists(candidate)) {
							root = candidate;
							break;
						}
					}
				}
				return root;
			}
			set { root = value; }
		}

		internal static void Clear()
		{
			loaded.Clear();
		}

		// The type of what the caller asks for is the one it casts the result to.
		public static Object Load(string path)
		{
			Type cast = CodeReader.CallerCast(typeof(Resources), "Load");
			return Load(path, cast != null && typeof(Object).IsAssignableFrom(cast) ? cast : typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset)
				return asset;
			string file = FindFile(Root, path);
			asset = file != null ? FromFile(file, type) : Missing(path, type);
			if (asset != null)
				loaded[key] = asset;
			return asset;
		}

		public static Object[] LoadAll(string path)
		{
			return LoadAll(path, typeof(Object));
		}

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Root == null ? null : Path.Combine(Root, path);
			if (dir != null && Directory.Exists(dir)) {
				foreach (string file in Directory.GetFiles(dir)) {
					if (file.EndsWith(".meta"))
						continue;
					Object o = FromFile(file, type);
					if (o != null)
						list.Add(o);
				}
			}
			return list.ToArray();
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}

		public static Object LoadAssetAtPath(string assetPath, Type type)
		{
			if (Root == null)
				return null;
			string rel = assetPath.StartsWith("Assets/") ? assetPath.Substring("Assets/".Length) : assetPath;
			string file = Path.Combine(Path.GetDirectoryName(Root), rel);
			return File.Exists(file) ? FromFile(file, type) : null;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(loaded)) {
				if (ReferenceEquals(kv.Value, assetToUnload))
					loaded.Remove(kv.Key);
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// The operation is already finished when returned and frees nothing, unlike Unity,
			// where it completes later after unloading unused assets.
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		static string FindFile(string dirRoot, string path)
		{
			if (dirRoot == null || string.IsNullOrEmpty(path))
				return null;
			string full = Path.Combine(dirRoot, path);
			string dir = Path.GetDirectoryName(full);
			string name = Path.GetFileName(full);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*")) {
				if (Path.GetFileNameWithoutExtension(file) == name && !file.EndsWith(".meta"))
					return file;
			}
			return null;
		}

		static bool Is(string file, string[] extensions)
		{
			return Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
		}

		static Object FromFile(string file, Type type)
		{
			Object asset = null;
			if (Is(file, textExtensions))
				asset = new TextAsset(File.ReadAllBytes(file));
			else if (Is(file, imageExtensions)) {
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(file));
				asset = tex;
			}
			// Only the listed text and image extensions load in this stub. Audio, prefab and other
			// files give null, where Unity would load them as their asset types.
			if (asset == null || !type.IsInstanceOfType(asset))
				return null;
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		static Object Missing(string path, Type type)
		{
			return MakeMissing(Path.GetFileName(path), type);
		}

		internal static Object MakeMissing(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				return Prefab(name, type);
			if (type.IsAssignableFrom(typeof(Texture2D))) {
				Texture2D blank = new Texture2D(2, 2);
				blank.name = name;
				return blank;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) {
				ScriptableObject asset = ScriptableObject.CreateInstance(type);
				asset.name = name;
				if (Placeholder != null)
					Placeholder(asset);
				return asset;
			}
			return null;
		}

		// A prefab that was never written: an inactive GameObject carrying the MonoBehaviour of that name, else the
		// component that the caller asks for, else, as a wired object with none known, those that the code asks it for.
		static Object Prefab(string name, Type type)
		{
			GameObject go = new GameObject(name, false);
			go.isAsset = true;
			go.isPrefab = true;
			go.wired = true;
			go.activeSelfRaw = false;
			Type behaviour = FieldFiller.FindBehaviour(name);
			if (behaviour == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
				behaviour = type;
			go.bare = behaviour == null;
			if (behaviour != null)
				go.AddComponent(behaviour);
			if (typeof(Component).IsAssignableFrom(type))
				return go.GetComponent(type);
			return go;
		}
	}
}
