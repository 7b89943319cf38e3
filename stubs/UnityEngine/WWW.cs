// Stand-in for Unity's WWW, AssetBundle and Caching: real HTTP GETs through System.Net.Http (and file:// reads);
// a downloaded bundle cannot be opened, so it hands out stand-in assets named like the ones asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly string url;
		readonly Task<byte[]> download;
		string failure;
		Texture2D tex;
		AudioClip clip;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			download = Fetch(url);
		}

		async Task<byte[]> Fetch(string address)
		{
			try {
				Uri uri = new Uri(address);
				if (uri.IsFile)
					return await File.ReadAllBytesAsync(uri.LocalPath).ConfigureAwait(false);
				using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false)) {
					byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					return body;
				}
			} catch (Exception e) {
				failure = e.InnerException != null ? e.InnerException.Message : e.Message;
				return new byte[0];
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW www = new WWW(url);
			Caching.Remember(url, version);
			return www;
		}

		public bool isDone
		{
			get { return download.IsCompleted; }
		}

		public float progress
		{
			// Only 0 or 1 here, unlike Unity, which reports the fraction downloaded so far.
			get { return isDone ? 1f : 0f; }
		}

		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;

		// The frame loop does not wait on the wall clock: whoever reads the result waits for the transfer here.
		internal void Wait()
		{
			try {
				download.Wait(TimeSpan.FromSeconds(60));
			} catch (AggregateException) {
			}
		}

		public string error
		{
			get {
				Wait();
				return isDone ? failure : "timed out";
			}
		}

		public byte[] bytes
		{
			get {
				Wait();
				return isDone ? download.Result : new byte[0];
			}
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
		}

		public Texture2D texture
		{
			get {
				if (tex == null) {
					tex = new Texture2D(2, 2);
					tex.LoadImage(bytes);
					tex.name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath);
				}
				return tex;
			}
		}

		public AudioClip audioClip
		{
			get {
				if (clip == null && error == null)
					clip = new AudioClip { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };
				return clip;
			}
		}

		public AssetBundle assetBundle
		{
			get {
				if (bundle == null && error == null)
					bundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), bytes);
				return bundle;
			}
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s);
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		public void Dispose()
		{
		}
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundle : Object
	{
		readonly byte[] data;

		internal AssetBundle(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
		}

		public Object mainAsset
		{
			get { return Load(name, typeof(Object)); }
		}

		public Object Load(string name, Type type)
		{
			if (type == typeof(TextAsset)) {
				TextAsset text = new TextAsset(data);
				text.name = name;
				return text;
			}
			return Resources.MakeMissing(name, type);
		}

		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest { asset = Load(name, type) };
			request.Finish();
			return request;
		}

		/// <summary>
		/// Does nothing here, where Unity frees the bundle's data.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public static class Caching
	{
		static readonly HashSet<string> cached = new HashSet<string>();

		internal static void Remember(string url, int version)
		{
			cached.Add(version + " " + url);
		}

		public static bool IsVersionCached(string url, int version)
		{
			return cached.Contains(version + " " + url);
		}

		public static bool CleanCache()
		{
			cached.Clear();
			return true;
		}
	}
}
