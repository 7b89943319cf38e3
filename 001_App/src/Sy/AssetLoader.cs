// ReSharper disable CheckNamespace
// ReSharper disable AccessToStaticMemberViaDerivedType
// ReSharper disable Unity.NoNullPropagation
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Sy
{
    /// <summary>
    /// Single shared loader. Load turns an asset id and an optional name into a path key and reuses
    /// a finished load from loadedAssetList. Otherwise it starts one coroutine per path, or waits
    /// on the one already running. It records which GameObjects hold each asset so that Clear can
    /// release the asset once its last holder is gone. Alongside this, a separate texture cache is
    /// filled synchronously from files on disk and keeps its own reference counts.
    /// </summary>
    public class AssetLoader
    {
        protected static AssetLoader instance = null;
        /// <summary>
        /// Number of LoadAsync coroutines that are past their throttle loop. It is raised before
        /// loading starts and lowered just before onComplete runs.
        /// </summary>
        public int SimultaneousLoadCount { get; protected set; }
        /// <summary>
        /// LoadAsync keeps waiting while SimultaneousLoadCount is greater than this value.
        /// </summary>
        public int MaxSimultaneousLoadCount = 10;

        /// <summary>
        /// Paths with a load in flight. The value is always 1; only presence matters. The first
        /// Load call for a path adds it, and that call's onComplete removes it, which also releases
        /// any WaitLoadAsync callers.
        /// </summary>
        private Dictionary<string, int> loadingAssetList = new Dictionary<string, int>();
        /// <summary>
        /// Finished assets by path key. AddLoadedAsset never stores null and never overwrites, so
        /// the first successful load of a path wins.
        /// </summary>
        private Dictionary<string, object> loadedAssetList = new Dictionary<string, object>();
        /// <summary>
        /// GameObjects that requested each path. Clear drops the asset once this list becomes
        /// empty.
        /// </summary>
        private Dictionary<string, List<GameObject>> loadedReferenceList = new Dictionary<string, List<GameObject>>();

        // Texture
        private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();
        // 캐릭터 아바타 생성시 사용되는 아이템 텍스쳐(사용하지 않는경우 indexing Remove해주기 위해 사용함)
        private Dictionary<string, int> textureRefCount = new Dictionary<string, int>();

        /// <summary>
        /// Protected, so instances come only from Instance or a subclass.
        /// </summary>
        protected AssetLoader()
        {

        }

        public static AssetLoader Instance
        {
            get
            {
                // Created on first access and reused by every later call.
                if (instance == null)
                {
                    instance = new AssetLoader();
                }
                return instance;
            }
        }

        /// <summary>
        /// Same as the full overload with no callbacks, so the outcome is only visible through Get
        /// or IsLoaded.
        /// </summary>
        public void Load(GameObject assetReference, string assetId, string assetName, Type objectType)
        {
            Load(assetReference, assetId, assetName, objectType, null, null);
        }

        /// <summary>
        /// assetReference may be null; the asset still loads, but no holder is recorded for it.
        /// onLoaded receives the cached object, and onError runs with no detail when nothing was
        /// stored for the path.
        /// </summary>
        public void Load(GameObject assetReference, string assetId, string assetName, Type objectType, Action<object> onLoaded, Action onError)
        {
            var path = GetPath(assetId, assetName);

            // 로딩이 성공한 상태이면 성공처리
            if (loadedAssetList.ContainsKey(path))
            {
                // Already loaded: the callbacks run synchronously inside this call, before Load
                // returns.
                AddAssetReference(path, assetReference);
                LoadSucceed(onLoaded, path);
                return;
            }

            // Shared finish step for both the first caller and any waiters. Success depends only
            // on whether loadedAssetList now holds the path, so a failed bundle or a missing
            // Resources asset ends in onError.
            Action onComplete = () =>
            {
                // 로딩이 끝났따
                if (loadingAssetList.ContainsKey(path))
                {
                    // Removing the key here is what lets WaitLoadAsync loops for the same path
                    // exit.
                    loadingAssetList.Remove(path);
                }

                // 로딩이 성공한 상태이면 성공처리
                if (loadedAssetList.ContainsKey(path))
                {
                    AddAssetReference(path, assetReference);
                    LoadSucceed(onLoaded, path);
                }
                // 아니면 실패처리
                else
                {
                    LoadFailed(onError);
                }
            };

            // Second request for a path that is already loading: no new load starts. This caller
            // polls until the first load finishes and then shares its result.
            if (loadingAssetList.ContainsKey(path))
            {
                SyGlobal.BeginCoroutine(WaitLoadAsync(path, onComplete), true);
            }
            else
            {
                // The key is registered before the coroutine starts, so a Load for the same path
                // in the meantime takes the waiting branch.
                loadingAssetList.Add(path, 1);
                SyGlobal.BeginCoroutine(LoadAsync(assetId, assetName, objectType, path, onComplete), true);
            }
        }

        /// <summary>
        /// Builds the cache key. Example: ("chars", "hero") gives "chars/hero"; ("chars", null) or
        /// ("chars", "") gives "chars".
        /// </summary>
        public string GetPath(string assetId, string assetName)
        {
            string path = null;
            if (string.IsNullOrEmpty(assetName))
            {
                path = assetId;
            }
            else
            {
                path = assetId + '/' + assetName;
            }
            return path;
        }

        /// <summary>
        /// Returns null both for unknown paths and for paths whose load is still running.
        /// </summary>
        public object Get(string path)
        {
            if (loadedAssetList.ContainsKey(path))
            {
                return loadedAssetList[path];
            }
            return null;
        }

        public bool IsLoaded(string path)
        {
            return loadedAssetList.ContainsKey(path);
        }

        /// <summary>
        /// Drops one holder of path. Nothing happens if the reference is null, the path is empty,
        /// or the path has no holders recorded. When the holder list empties, the asset leaves both
        /// maps. If unload is true and the asset is a UnityEngine.Object, Resources.UnloadAsset is
        /// called on it.
        /// </summary>
        public void Clear(GameObject assetReference, string path, bool unload = true)
        {
            if (assetReference == null || string.IsNullOrEmpty(path) || !loadedReferenceList.ContainsKey(path))
            {
                return;
            }

            List<GameObject> referenceList = loadedReferenceList[path];
            referenceList.Remove(assetReference);
            if (referenceList.Count == 0)
            {
                object loadedAsset = loadedAssetList.ContainsKey(path) ? loadedAssetList[path] : null;
                loadedAssetList.Remove(path);
                loadedReferenceList.Remove(path);
                if (unload)
                {
                    if (loadedAsset is UnityEngine.Object)
                    {
                        Resources.UnloadAsset((UnityEngine.Object)loadedAsset);
                    }
                }
            }
        }

        /// <summary>
        /// Only the loaded-asset map is emptied; Resources.UnloadUnusedAssets then frees assets
        /// that nothing references any more.
        /// </summary>
        public void ClearAll()
        {
            loadedAssetList.Clear();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Polls once per fixed update until the owning load removes the path, then runs this
        /// caller's onComplete.
        /// </summary>
        private IEnumerator WaitLoadAsync(string path, Action onComplete)
        {
            while (loadingAssetList.ContainsKey(path))
            {
                yield return new WaitForFixedUpdate();
            }
            onComplete();
        }

        /// <summary>
        /// Waits for a free slot, then picks the source. An id found in AssetDownloader's
        /// definitions loads according to its AssetType; any other id is loaded synchronously from
        /// Resources.
        /// </summary>
        private IEnumerator LoadAsync(string assetId, string assetName, Type objectType, string path, Action onComplete)
        {
            // 다운로드 하는 카운트 제한
            while (SimultaneousLoadCount > MaxSimultaneousLoadCount)
            {
                yield return new WaitForFixedUpdate();
            }
            // Counted only after the wait, so queued coroutines do not hold a slot.
            ++SimultaneousLoadCount;
            if (AssetDownloader.Instance.AssetDefinitions.ContainsKey(assetId))
            {
                var definition = AssetDownloader.Instance.AssetDefinitions[assetId];
                if (definition.AssetType == AssetType.Bundle)
                {
                    // Yielding on the nested coroutine holds this one until the bundle load
                    // finishes, so the count change and onComplete come after it.
                    yield return SyGlobal.BeginCoroutine(LoadAssetBundle(definition, assetName, objectType, path), true);
                }
                else if (definition.AssetType == AssetType.Raw)
                {
                    // The extension added here is stripped again by LoadAssetRaw before storing,
                    // so the asset ends up under the key that onComplete checks. Example:
                    // "icons/1" becomes "icons/1.png" and is stored back as "icons/1".
                    yield return SyGlobal.BeginCoroutine(LoadAssetRaw(definition, assetName, objectType, path + ".png"), true);
                }
                else
                {
                    // Definitions that are neither Bundle nor Raw are read as ".mp3" files through
                    // the same raw path.
                    yield return SyGlobal.BeginCoroutine(LoadAssetRaw(definition, assetName, objectType, path + ".mp3"), true);
                }
            }
            else
            {
                // With no objectType, Resources.Load takes whatever asset is at the path.
                var loadedAsset = (objectType != null) ? Resources.Load(path, objectType) : Resources.Load(path);
                AddLoadedAsset(path, loadedAsset);
            }
            --SimultaneousLoadCount;
            onComplete();
        }

        /// <summary>
        /// Downloads or reuses the cached bundle for definition.Version, loads one asset from it
        /// and stores it under path. An error or a missing bundle exits quietly and leaves the path
        /// absent, so the caller reports failure.
        /// </summary>
        private IEnumerator LoadAssetBundle(AssetDefinition definition, string assetName, Type objectType, string path)
        {
            // '@' is percent-encoded as %40 before the URL is used.
            using (WWW www = WWW.LoadFromCacheOrDownload(definition.Url.Replace("@", "%40"), definition.Version))
            {
                yield return www;
                if (www.error != null)
                {
                    yield break;
                }

                if (www.assetBundle == null)
                {
                    yield break;
                }

                if (string.IsNullOrEmpty(assetName))
                {
                    // With no asset name, the bundle's main asset is loaded.
                    assetName = www.assetBundle.mainAsset.name;
                }

                var req = www.assetBundle.LoadAsync(assetName, (objectType != null) ? objectType : typeof(UnityEngine.Object));
                yield return req;
                AddLoadedAsset(path, req.asset);

                // Unload(false) releases the bundle's data but leaves the asset already loaded
                // from it usable.
                www.assetBundle.Unload(false);
            }
        }

        private IEnumerator LoadAssetRaw(AssetDefinition definition, string assetName, Type objectType, string path)
        {
            bool cached = AssetDownloader.Instance.IsCached(definition.Path);
            if (!cached)
            {
                // Starts a download and polls each fixed update until the downloader reports
                // nothing remaining for this id.
                int currentDownloadId = AssetDownloader.Instance.Download(definition.Path);
                while (AssetDownloader.Instance.GetRemainingDownloadCount(currentDownloadId) > 0)
                {
                    yield return new WaitForFixedUpdate();
                }
            }

            // 이전 캐시붙은 경로를 사용는 로직(FullPath)을 쓰지 않고 FullVersionedPath를 이용하여 캐시 빼고 로딩함
            string fullVersionedPath = AssetDownloader.Instance.FullVersionedPath(definition);
            using (var www = new WWW("file://" + fullVersionedPath))
            {
                yield return www;
                if (www.error != null)
                {
                    Debug.LogError("An error occurred while loading " + fullVersionedPath + " -> " + www.error);
                    yield break;
                }
                // Only exactly typeof(Texture) gives a texture; the final branch stores raw bytes
                // for any other type, including Texture2D.
                if (objectType == typeof(Texture))
                {
                    // Unlike the other branches, this cuts at the first '.', so a dot earlier in
                    // the path shortens the key further.
                    AddLoadedAsset(path.Split('.')[0], www.texture);
                }
                else if (objectType == typeof(string))
                {
                    AddLoadedAsset(path.Substring(0, path.LastIndexOf('.')), www.text);
                }
                else if (objectType == typeof(AudioClip))
                {
                    AddLoadedAsset(path.Substring(0, path.LastIndexOf('.')), www.audioClip);
                }
                else
                {
                    AddLoadedAsset(path.Substring(0, path.LastIndexOf('.')), www.bytes);
                }
            }
        }

        /// <summary>
        /// Destroys every cached texture and forgets all reference counts, whatever counts are
        /// outstanding.
        /// </summary>
        public void ClearTextureCache()
        {
            foreach (Texture2D texture in textureDict.Values)
            {
                UnityEngine.Object.Destroy(texture);
            }
            textureDict.Clear();
            textureRefCount.Clear();
        }

        /// <summary>
        /// Counts are keyed by fileName alone, while textures are keyed by path + fileName; path is
        /// not used here.
        /// </summary>
        public void IncreaseTextureRefCount(string path, string fileName)
        {
            if (!textureRefCount.ContainsKey(fileName))
            {
                textureRefCount.Add(fileName, 0);
            }
            textureRefCount[fileName]++;
        }

        /// <summary>
        /// When the count for fileName reaches zero, the entry is removed and the texture at path +
        /// fileName is destroyed if cached. Unknown names are ignored.
        /// </summary>
        public void DecreaseTextureRefCount(string path, string fileName)
        {
            if (textureRefCount.ContainsKey(fileName))
            {
                textureRefCount[fileName]--;
                if (textureRefCount[fileName] <= 0)
                {
                    textureRefCount.Remove(fileName);
                    if (textureDict.ContainsKey(path + fileName))
                    {
                        Texture2D tex = textureDict[path + fileName];
                        UnityEngine.Object.Destroy(tex);
                        textureDict.Remove(path + fileName);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys the cached texture, then lowers its count once. If nothing is cached at path +
        /// fileName, the count is left untouched.
        /// </summary>
        public void RemoveTextureOnly(string path, string fileName)
        {
            string fullPath = path + fileName;
            if (textureDict.ContainsKey(fullPath))
            {
                Texture2D tex = textureDict[fullPath];
                UnityEngine.Object.Destroy(tex);
                textureDict.Remove(fullPath);
                DecreaseTextureRefCount(path, fileName);
            }
        }

        // Remove Texture-Cache
        public void RemoveTextureCache(string path, string fileName)
        {
            // Unlike RemoveTextureOnly, this removes the whole count entry whatever its value.
            string fullPath = path + fileName;
            if (textureDict.ContainsKey(fullPath))
            {
                Texture2D tex = textureDict[fullPath];
                UnityEngine.Object.Destroy(tex);
                textureDict.Remove(fullPath);
            }

            if (textureRefCount.ContainsKey(fileName))
            {
                textureRefCount.Remove(fileName);
            }
        }

        /// <summary>
        /// Removes the file's base name from path before rebuilding the full path. Example: path
        /// "sound/bgm01" with filename "bgm01.mp3" gives "sound/", then "sound/bgm01.mp3". The
        /// callback runs only when the WWW load has no error.
        /// </summary>
        public IEnumerator LoadAudio(string path, string filename, Action<AudioClip> onCompleteAction)
        {
            path = path.Replace(filename.Split('.')[0], string.Empty);
            string fullVersionedPath = AssetDownloader.Instance.FullVersionedPath(path + filename);
            using (var www = new WWW("file://" + fullVersionedPath))
            {
                yield return www;
                if (www.error != null)
                {
                    yield break;
                }

                onCompleteAction(www.audioClip);
            }
            yield return 0;
        }

        /// <summary>
        /// Returns the cached texture when present. Otherwise it reads bytes with LoadResource, and
        /// caches the new texture only when bytes were read, so a later call tries the read again.
        /// </summary>
        public Texture2D LoadTexture(string path, string filename, Action onFailed = null)
        {
            if (textureDict.ContainsKey(path + filename))
            {
                return textureDict[path + filename];
            }

            byte[] bytes = LoadResource(path, filename);
            if (bytes == null && null != onFailed)
            {
                onFailed();
            }
            // LoadImage replaces the 2x2 size with the decoded image's size.
            Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tex.LoadImage(bytes);

            if (bytes != null)
            {
                textureDict.Add(path + filename, tex);
            }
            return tex;
        }

        /// <summary>
        /// Same as LoadTexture, but reads through LoadNpcResource, which uses path directly as the
        /// definition key, and takes no failure callback.
        /// </summary>
        public Texture2D LoadNpcTexture(string path, string filename)
        {
            if (textureDict.ContainsKey(path + filename))
            {
                return textureDict[path + filename];
            }

            byte[] bytes = LoadNpcResource(path, filename);
            Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tex.LoadImage(bytes);
            if (bytes != null)
            {
                textureDict.Add(path + filename, tex);
            }
            return tex;
        }

        /// <summary>
        /// Unlike the other two texture loaders, returns null when no bytes were read, and creates
        /// and caches a texture only on success.
        /// </summary>
        public Texture2D LoadClosetAvatarTexture(string path, string filename)
        {
            string fullPath = path + filename;
            if (textureDict.ContainsKey(fullPath))
            {
                return textureDict[fullPath];
            }

            byte[] bytes = LoadClosetAvatarResouce(path, filename);
            if (bytes == null)
            {
                return null;
            }

            Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            tex.LoadImage(bytes);
            textureDict.Add(fullPath, tex);
            return tex;
        }

        /// <summary>
        /// path must itself be a definition key. Returns null when it is not, or when the file is
        /// missing under the versioned folder.
        /// </summary>
        private byte[] LoadNpcResource(string path, string fileName)
        {
            if (AssetDownloader.Instance.AssetDefinitions.ContainsKey(path))
            {
                string fullVersionedPath = AssetDownloader.Instance.FullVersionedPath(AssetDownloader.Instance.AssetDefinitions[path]);
                if (!File.Exists(fullVersionedPath + "/" + fileName))
                {
                    return null;
                }

                return ReadFromDisk(fullVersionedPath + "/" + fileName);
            }
            return null;
        }

        /// <summary>
        /// The definition key is path plus "_" plus the item id divided by 100 (integer division).
        /// Example: filename "12345.png" gives id 12345 and key path + "_123". int.Parse throws if
        /// the text before the first dot is not a number.
        /// </summary>
        public byte[] LoadResource(string path, string filename)
        {
            // 아이템 배경 쓰래드 처리로 인하여 AssetVersion.xml 패턴 수정
            int itemId = int.Parse(filename.Split('.')[0]);

            path = path + "_" + (itemId / 100);

            if (AssetDownloader.Instance.AssetDefinitions.ContainsKey(path))
            {
                string fullVersionedPath = AssetDownloader.Instance.FullVersionedPath(AssetDownloader.Instance.AssetDefinitions[path]);
                if (!File.Exists(fullVersionedPath + "/" + filename))
                {
                    return null;
                }
                return ReadFromDisk(fullVersionedPath + "/" + filename);
            }
            return null;
        }

        /// <summary>
        /// Same lookup as LoadResource, but a name like "12345_2.png" has its "_" suffix dropped
        /// before parsing, giving key path + "_123". "0.png" gives path + "_0". A missing file logs
        /// a warning and returns null.
        /// </summary>
        public byte[] LoadClosetAvatarResouce(string path, string filename)
        {

            // 아이템 배경 쓰래드 처리로 인하여 AssetVersion.xml 패턴 수정
            // filename 에러처리
            string itemIDString = filename.Split('.')[0];
            string betterItemID = "";

            if (itemIDString != "0")
            {
                betterItemID = itemIDString.Split('_')[0];
            }
            else
            {
                betterItemID = itemIDString;
            }

            path = path + "_" + (int.Parse(betterItemID) / 100);

            if (AssetDownloader.Instance.AssetDefinitions.ContainsKey(path))
            {
                string fullVersionedPath = AssetDownloader.Instance.FullVersionedPath(AssetDownloader.Instance.AssetDefinitions[path]);
                string fileNotExist = fullVersionedPath + "/" + filename;

                if (!File.Exists(fileNotExist))
                {

                    Debug.LogWarning("[AssetLoader * LoadClosetAvatarResouce] fileNotExist = " + fileNotExist);
                    return null;
                }
                return ReadFromDisk(fileNotExist);
            }
            return null;
        }

        /// <summary>
        /// Reads the whole file into one array. FileStream throws for a missing file, which is why
        /// the callers check File.Exists first.
        /// </summary>
        private byte[] ReadFromDisk(string path)
        {
            byte[] bytes = null;

            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                if (fileStream != null)
                {
                    bytes = new byte[fileStream.Length];
                    fileStream.Read(bytes, 0, (int)fileStream.Length);
                }
            }
            return bytes;
        }

        /// <summary>
        /// Logs the asset through LoggerResources and passes it to onLoaded. The path must already
        /// be in loadedAssetList, and both callers check this first.
        /// </summary>
        private void LoadSucceed(Action<object> onLoaded, string path)
        {
            object loadedAsset = loadedAssetList[path];

            App.Util.LoggerResources.LogAssetBundle(loadedAsset, path);

            if (null != onLoaded)
            {
                onLoaded(loadedAsset);
            }
        }

        private void LoadFailed(Action onError)
        {
            if (null != onError)
            {
                onError();
            }
        }

        /// <summary>
        /// Ignores null assets and keeps the first asset stored for each path.
        /// </summary>
        private void AddLoadedAsset(string path, object asset)
        {
            if (asset == null)
            {
                return;
            }

            if (loadedAssetList.ContainsKey(path))
            {
                return;
            }

            loadedAssetList.Add(path, asset);
        }

        /// <summary>
        /// Registers a holder once per path and ignores null references and duplicates, so one
        /// object that calls Load twice needs only one Clear.
        /// </summary>
        private void AddAssetReference(string path, GameObject assetReference)
        {
            if (assetReference == null)
            {
                return;
            }

            if (!loadedReferenceList.ContainsKey(path))
            {
                loadedReferenceList.Add(path, new List<GameObject>());
            }

            List<GameObject> referenceList = loadedReferenceList[path];
            if (referenceList.Contains(assetReference))
            {
                return;
            }
            referenceList.Add(assetReference);
        }
    }

}
