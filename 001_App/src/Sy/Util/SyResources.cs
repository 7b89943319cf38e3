/*
 * Caches Unity assets loaded by path, either from Resources or through asset bundle definitions
 * held by AssetDownloader, and tracks which GameObjects use each one. The Load overloads end in
 * one coroutine. It returns a cached asset at once, sends non-bundle paths to Resources, and
 * otherwise waits for a free load slot before loading the bundle. Loaded assets are stored under a
 * full path key, and Clear unloads an asset once its last owning GameObject is released. Other
 * members check or fill Unity's bundle cache using the definitions' URLs and versions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sy.Util
{
	// Resources と Assetbundle のロードを定義する
	public class SyResources
	{
		// SyResources Singleton object instance
		protected static SyResources instance;
		/// <summary>
		/// Bundle loads wait in Load while SimultaneousLoadCount is above this value; Resources
		/// loads do not count against it.
		/// </summary>
		public int MaxSimultaneousLoadCount = 3;

		/// <summary>
		/// Bundle paths with a load in progress; a second Load for the same path waits until the
		/// first removes it, so one bundle is not fetched twice at the same moment.
		/// </summary>
		private List<string> loadingPaths = new List<string>();

		/// <summary>
		/// Assets keyed by full path; an entry stays until Clear drops its last owner or ReleaseAll
		/// runs.
		/// </summary>
		private Dictionary<string, UnityEngine.Object> loadedObjects = new Dictionary<string, UnityEngine.Object>();
		/// <summary>
		/// Owner GameObjects per full path, without duplicates; when this list becomes empty, Clear
		/// drops the asset.
		/// </summary>
		private Dictionary<string, List<GameObject>> loadedReferences = new Dictionary<string, List<GameObject>>();

		public SyResources () {}

		public static SyResources Instance {
			get {
				if (instance == null) { instance = new SyResources(); } 
				return instance;
			}
		}

		public int SimultaneousLoadCount { get; protected set; }

		/// <summary>
		/// Outside play mode nothing is awaited and the asset loads synchronously from Resources
		/// with the path alone as key; in play mode the call passes through the overloads to the
		/// main Load with an empty asset name and no type.
		/// </summary>
		public IEnumerator Load(GameObject obj, string path, Action<UnityEngine.Object> onLoaded, Action<UnityEngine.Object> onError = null) {
			if (Application.isPlaying) {
				yield return SyGlobal.BeginCoroutine(Load(obj, path, string.Empty, onLoaded, onError), true);
			} else {
				LoadFromResources(obj, path, null, null, onLoaded, onError);
			}
		}

		public IEnumerator Load(GameObject obj, string path, string bundle_name, Action<UnityEngine.Object> onLoaded, Action<UnityEngine.Object> onError = null) {
			if (Application.isPlaying) {
				yield return SyGlobal.BeginCoroutine(Load(obj, path, bundle_name, null, onLoaded, onError), true);
			} else {
				LoadFromResources(obj, path, bundle_name, null, onLoaded, onError);
			}
		}

		public IEnumerator Load(GameObject obj, string path, Type type, Action<UnityEngine.Object> onLoaded, Action<UnityEngine.Object> onError = null) {
			if (Application.isPlaying) {
				yield return SyGlobal.BeginCoroutine(Load(obj, path, string.Empty, type, onLoaded, onError), true);
			} else {
				LoadFromResources(obj, path, string.Empty, type, onLoaded, onError);
			}
		}

		public IEnumerator Load(GameObject gameObject, string path, string assetName, Type type, Action<UnityEngine.Object> onLoaded, Action<UnityEngine.Object> onError = null) {
			// Key for both caches: path "ui/icons" with asset "btn" gives "ui/icons/btn".
			string fullPath = path + "/" + assetName;

			// すでにロード済みであればそれを返す
			if (loadedObjects.ContainsKey(fullPath)) {
				AddObjectReference(fullPath, gameObject);
				Loaded(path, loadedObjects[fullPath], onLoaded);
				yield break;
			}

			// リストに存在しない場合は、アセットの取得を行う
			if (!IsAssetBundle(path)) {
				LoadFromResources(gameObject, path, assetName, type, onLoaded, onError);
				yield break;
			}

			// Polls once per fixed update until the bundle system is initialised, before a load
			// slot is taken.
			while (!SyAssetBundle.GetInstance().IsInitialized) { yield return new WaitForFixedUpdate(); }

			while (SimultaneousLoadCount > MaxSimultaneousLoadCount || loadingPaths.Contains(path)) { 
				yield return new WaitForFixedUpdate(); 
			}

			// コルーチン待機中に他の SyResources.Load 命令が登録されていた場合のケアロジック
			if (loadedObjects.ContainsKey(fullPath)) {
				AddObjectReference(fullPath, gameObject);
				Loaded(path, loadedObjects[fullPath], onLoaded);
				yield break;
			}

			// The slot and path are taken only after the second cache check, and the callback
			// gives them back even on failure; a failed load caches nothing, so the next call
			// tries again.
			loadingPaths.Add (path);
			SimultaneousLoadCount++;

			// ロード
			AssetDefinition def = AssetDownloader.Instance.AssetDefinitions[path[0] == '/' ? path.Substring(1) : path];
			yield return SyGlobal.BeginCoroutine(LoadAssetBundle(
				def,
				assetName,
				type,
				(asset) => { 
					SimultaneousLoadCount--;

					loadingPaths.Remove (path);

					// On failure onError gets null and onLoaded is not called.
					if (asset == null) {
						if (onError != null) { onError (null); }

						return;
					}
						
					AddLoadedObject(fullPath, asset);
					AddObjectReference(fullPath, gameObject);

					// ロード完了通知
					Loaded(path, asset, onLoaded);
				}), true);
		}
		
		/// <summary>
		/// With no asset name the path itself is both the Resources path and the cache key; a
		/// non-null type limits the load to that type, and a failed load leaves both caches
		/// untouched.
		/// </summary>
		private void LoadFromResources(GameObject gameObject, string path, string assetName, Type type, Action<UnityEngine.Object> onLoaded, Action<UnityEngine.Object> onError = null) {
			string fullPath = null;
			if (string.IsNullOrEmpty(assetName)) { 
				fullPath = path; 
			} else { 
				fullPath = path + "/" + assetName; 
			}

			UnityEngine.Object asset = type != null ? Resources.Load (fullPath, type) : Resources.Load(fullPath);

			if (asset == null) {
				if (onError != null) { onError(null); } 
				return;
			}

			AddLoadedObject(fullPath, asset);
			AddObjectReference(fullPath, gameObject);

			Loaded(fullPath, asset, onLoaded);
		}

		private void AddLoadedObject(string fullPath, UnityEngine.Object asset) {
			if (!loadedObjects.ContainsKey (fullPath)) { loadedObjects.Add(fullPath, asset); }
		}

		private void AddObjectReference(string fullPath, GameObject gameObject) {
			// A null owner is skipped, so the asset is cached with no owner list; Clear returns
			// early for such a key and only ReleaseAll drops it.
			if (gameObject == null) { return; }

			List<GameObject> objs = null;
			if (loadedReferences.ContainsKey(fullPath)) {
				objs = loadedReferences [fullPath];
			} else {
				objs = new List<GameObject>();
				loadedReferences.Add(fullPath, objs);
			}

			if (!objs.Contains(gameObject)) { objs.Add(gameObject); }
		}

		// ロード完了時の共通処理
		private void Loaded(string path, UnityEngine.Object asset, Action<UnityEngine.Object> onLoaded) {
			App.Util.LoggerResources.LogAssetBundle(asset, path);
			if (onLoaded != null) { onLoaded (asset); }
		}

		private IEnumerator LoadAssetBundle(AssetDefinition def, string assetName, Type type, Action<UnityEngine.Object> onComplete) {
			Debug.LogError("アセットバンドルのロードを検出\n" + def.ToString() + "\nロード処理はスキップされます");
			onComplete(null);
			yield break;
		}

		// 全てのアセットバンドルを想定して順番に取得を行い（キャッシュから取れてしまえば早い）、キャッシュに保存。あとは、参照のタイミングでキャッシュされるので取得が速い。
		public void DownloadAll() {
			// Starts Crawl and returns without waiting for it.
			SyGlobal.BeginCoroutine(Crawl(), true);
		}

		/// <summary>
		/// Walks every definition and downloads only those whose URL and version are not yet in
		/// Unity's cache, one after another.
		/// </summary>
		protected IEnumerator Crawl() {
			foreach (KeyValuePair<string, AssetDefinition> kv in AssetDownloader.Instance.AssetDefinitions) {

				AssetDefinition definition = kv.Value;
				if (!Caching.IsVersionCached(ReplaceAssetBundleUrl(definition.Url), definition.Version)) {
					WWW www = WWW.LoadFromCacheOrDownload(ReplaceAssetBundleUrl(definition.Url), definition.Version);
					yield return www;

					if (www.assetBundle != null) {
						// Unload(false) frees the bundle in memory while the download stays in the
						// disk cache, which is all this pass keeps.
						www.assetBundle.Unload(false);
					}
					www.Dispose();
				}
			}
		}

		///
		/// キャッシュに存在しないアセットがあるかどうかをチェックして
		/// リストを返却するメソッド 
		///
		public CacheOrUncached getUnCachedAssetBundleList(List<string> dl_list) {
			// Splits the given definition keys into cached and uncached by URL and version; each
			// key must match AssetDefinitions exactly, with no slash stripping, or the indexer
			// throws.
			CacheOrUncached cache = new CacheOrUncached ();

			List<string> L_uncached = new List<string> ();
			List<string> L_cached = new List<string> ();

			foreach (string path in dl_list) {
				AssetDefinition definition = AssetDownloader.Instance.AssetDefinitions[path];
				if (Caching.IsVersionCached(ReplaceAssetBundleUrl(definition.Url), definition.Version)) {
					L_cached.Add (path);
				} else {
					L_uncached.Add (path);
				}
			}

			cache._cached_list = L_cached;
			cache._uncached_list = L_uncached;

			return cache;
		}

		/// <summary>
		/// Key is the full path Load used; the asset is removed from the cache only when this owner
		/// was the last one, and unload decides whether Unity memory is freed too.
		/// </summary>
		public void Clear(GameObject gameObject, string key, bool unload = true) {
			if (gameObject == null || string.IsNullOrEmpty(key) || !loadedReferences.ContainsKey(key)) {
				return;
			}

			loadedReferences [key].Remove(gameObject);

			if (loadedReferences [key].Count == 0) {

				UnityEngine.Object uo = loadedObjects [key];
				loadedObjects.Remove(key);
				loadedReferences.Remove(key);
				if (unload) {
					// Resources.UnloadAsset cannot take a GameObject, so for one every
					// unreferenced asset is unloaded instead.
					if (uo is GameObject) { Resources.UnloadUnusedAssets(); } else { Resources.UnloadAsset(uo); }
				}
			}

		}
		
		public void ReleaseAll() {
			// The object cache and the owner lists are emptied, and Unity frees assets
			// nothing references any more.
			loadedObjects.Clear ();
			loadedReferences.Clear ();
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Returns null for an unknown path instead of throwing; unlike IsAssetBundle, it strips no
		/// slash.
		/// </summary>
		public AssetDefinition GetAssetDefinition(string path) {
			if (AssetDownloader.Instance.AssetDefinitions.ContainsKey(path)) {
				return AssetDownloader.Instance.AssetDefinitions [path];
			}

			return null;
		}

		private string ReplaceAssetBundleUrl(string url) {
			// Caching 判定時 @ は %40 に置換しないと判定がうまくいかない
			return url.Replace("@", "%40");
		}

		private void DumpAssetBundle(AssetBundle bundle) {
		}

		public bool IsAssetBundle(string path) {
			// Removes one leading slash before the lookup; an empty path makes Substring throw.
			string key = path.Substring(0, 1) == "/" ? path.Substring(1, path.Length - 1) : path;
			return AssetDownloader.Instance.AssetDefinitions.ContainsKey(key);
		}

		public List<string> GetPathList() {
			// A new list, so callers can change it without touching the definitions.
			List<string> keys = new List<string>();

			foreach (string key in AssetDownloader.Instance.AssetDefinitions.Keys) {
				keys.Add(key);
			}
			
			return keys;
		}

		/// <summary>
		/// Result of getUnCachedAssetBundleList, which fills both lists.
		/// </summary>
		public class CacheOrUncached {
			public List<string> _uncached_list;
			public List<string> _cached_list;

			public CacheOrUncached() {}
		}
	}
}
