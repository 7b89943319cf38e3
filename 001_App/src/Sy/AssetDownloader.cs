using System;
using System.IO;
using System.Xml.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Thread = System.Threading.Thread;

using ICSharpCode.SharpZipLib.Zip;
namespace Sy
{
	public class AssetDownloader
	{
		public Dictionary<string, AssetDefinition> AssetDefinitions = new Dictionary<string, AssetDefinition>();
		public int MaxSimultaneousDownloadCount = 3;
		public int SimultaneousDowloadCount { get; protected set; }


		protected AssetDownloader(){}
		protected static AssetDownloader instance = null;
		private List<Thread> threadList = new List<Thread>();
		private Dictionary<string, int> downloadingList = new Dictionary<string, int>();
		private List<List<string>> downloadList = new List<List<string>>();
		private int downloadListIndex = 0;
		private Dictionary<int, int> downloadCountList = new Dictionary<int, int>();
		private static MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

		// Member Properties

		#region Member Properties
		public static string RootDirectoryOld {
			get
			{
				string directory = Application.persistentDataPath + Path.DirectorySeparatorChar + "Assets";
				// On paths containing this segment, the segment is replaced. Other paths are left
				// unchanged.
				return directory.Replace("mnt/sdcard/Android", "data");
			}
		}
		public string RootDirectory {
			get
			{
			return Application.temporaryCachePath + Path.DirectorySeparatorChar + "Assets";
			}
		}


		private bool downloading = false;
		public static AssetDownloader Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new AssetDownloader();
				}
				return instance;
			}
		}
		#endregion

		// Public Functions
		#region Public Functions

		//This method starts the process of downloading each Asset in downloadList.
		public int Download(string id)
		{
			List<string> list = new List<string>();
			list.Add(id);
			return Download(list);
		}
		/// <summary>
		/// The list is kept and emptied in place as its ids are dispatched, so the caller must not
		/// reuse or modify it.
		/// </summary>
		public int Download(List<string> list)
		{
			// The list's reference-based hash code is the caller's handle for
			// GetRemainingDownloadCount. Dictionary.Add throws if another pending list already has
			// the same hash.
			int downloadId = list.GetHashCode ();

			App.UnityWrap.Debug.Log ("Pending list " + downloadId + " with " + list.Count + " download(s)");
			downloadList.Add(list);
			lock (this) downloadCountList.Add(downloadId, list.Count);
			// Only one DownloadAsync loop runs at a time. A loop that is already running picks up
			// lists added later.
			if(downloading == false)
				SyGlobal.BeginCoroutine (DownloadAsync (), false);

			return downloadId;
		}

		/// <summary>
		/// Returns 0 for unknown ids and for finished batches, because an entry is removed once its
		/// count drops below 1.
		/// </summary>
		public int GetRemainingDownloadCount (int downloadId)
		{
			int count = 0;

			// Worker threads remove the entry in MarkAsDownloaded, under the same lock.
			lock(this)
			{
				if(downloadCountList.ContainsKey (downloadId))
					count = downloadCountList [downloadId];
			}

			return count;
		}

		public bool IsCached(string id)
		{
			//run initial checks and obtain the AssetDefinition, from which
			//we will derive the remainder of checks, based on asset type
			if(AssetDefinitions.ContainsKey(id) == false) return false;
			AssetDefinition definition = AssetDefinitions[id];

			switch(definition.AssetType)
			{
			case AssetType.Bundle: return IsAssetBundleCached(definition);
			case AssetType.Zip: return IsAssetZipCached(definition);
			case AssetType.Raw: return IsAssetRawCached(definition);
			// Audio is stored and checked the same way as a raw file.
			case AssetType.Audio: return IsAssetRawCached (definition);
			}
			return false;
		}
		public void DeleteCache()
		{
			// Clears both Unity's bundle cache and the whole file cache. Stored checksums remain,
			// but the existence checks then fail.
			Caching.CleanCache();
			if(Directory.Exists(RootDirectory) == true) Directory.Delete(RootDirectory, true);
		}
		#endregion

		// Private Functions
		#region Private Functions
		public void AbortThreadList()
		{
			lock(this)
			{
				foreach(Thread thr in threadList)
				{
					thr.Abort ();
				}

				threadList.Clear ();
			}
		}

		//This private method is the worker coroutine which processes downloadList and starts the download coroutines.
		private IEnumerator DownloadAsync()
		{
			this.downloading = true;

			while(downloadList.Count > 0)// keep going until everything has been downloaded 
			{
				// Round-robin over the pending lists, taking one id from each list per pass so
				// that one long list cannot hold back the others. Example: with 3 lists and index
				// 0, the next pick is list 1. With a single list the index is always 0.
				downloadListIndex = ++downloadListIndex % downloadList.Count;
				List<string> list = downloadList [downloadListIndex];
				if (list.Count == 0) {
					downloadList.Remove (list);
					continue;
				}

				string id = list [0];
				list.RemoveAt (0);

				// List<T> keeps the reference-based hash code even as items are removed, so this
				// matches the id that Download returned for this same list object.
				int downloadId = list.GetHashCode ();

				// Ids with no definition count as finished without downloading and without taking
				// a slot.
				if (AssetDefinitions.ContainsKey (id) == false) {
					lock (this)
					if (downloadCountList.ContainsKey (downloadId)) {
						downloadCountList [downloadId] -= 1;
						if (downloadCountList [downloadId] < 1)
							downloadCountList.Remove (downloadId);
					}
					continue;
				}
				AssetDefinition definition = AssetDefinitions[id];

				// The slot is taken before the download starts. Every path through the download
				// coroutines, WaitAnotherDownload and the worker threads calls MarkAsDownloaded
				// once, and that gives the slot back.
				lock (this) {
				++SimultaneousDowloadCount;
				// A download of the same Path is already running. This request waits for it and is
				// then counted as done, whether or not that first download succeeded.
				if(downloadingList.ContainsKey(definition.Path) == true)
				{
					SyGlobal.BeginCoroutine (WaitAnotherDownload (downloadId, definition), true);
				}

				else
				{
					downloadingList.Add(definition.Path, 1);

					switch(definition.AssetType)
					{
					case AssetType.Bundle: SyGlobal.BeginCoroutine (DownloadAssetBundle(downloadId, definition), true); break;
					case AssetType.Zip: SyGlobal.BeginCoroutine (DownloadAssetZip(downloadId, definition), true); break;
					case AssetType.Raw: SyGlobal.BeginCoroutine (DownloadAssetRaw(downloadId, definition), true); break;
					case AssetType.Audio: SyGlobal.BeginCoroutine (DownloadAssetRaw(downloadId, definition), true); break;
					}
				}
				}

				// Throttle: stop handing out work until a running download frees a slot. Worker
				// threads can free slots too.
				while(SimultaneousDowloadCount >= MaxSimultaneousDownloadCount)
					yield return new WaitForFixedUpdate();
			}

			this.downloading = false;
		}

		//This coroutine waits while an Asset is still being downloaded and then calls MarkAsDownloaded
		private IEnumerator WaitAnotherDownload(int downloadId, AssetDefinition definition)
		{
			while(downloadingList.ContainsKey(definition.Path) == true) yield return new WaitForFixedUpdate();
			MarkAsDownloaded(downloadId, definition);
		}

		//This coroutine downloads an AssetBundle via Unity's built in methods. Once the Assets has been downloaded
		//we call MarkAsDownloaded
		private IEnumerator DownloadAssetBundle(int downloadId, AssetDefinition definition)
		{
			//check if the bundle is in the cache
			#pragma warning disable 0618
			bool cached = IsAssetBundleCached(definition);
			#pragma warning restore 0618

			//check if the asset already exists and handle it appropriately
			if(cached == true)
			{
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}

			//Otherwise downloaded the asset before continuing
			string url = definition.Url.Replace("@", "%40");

	#pragma warning disable 0618
		using (WWW www = WWW.LoadFromCacheOrDownload (SyApi.ATSUrl (url), definition.Version)) {
	#pragma warning restore 0618
			yield return www;

			// The bundle is loaded only to fill Unity's cache. Unload(false) frees it while
			// keeping any objects already loaded from it.
			if(www.assetBundle != null) www.assetBundle.Unload(false);
			MarkAsDownloaded(downloadId, definition);
		}
	}

		//This coroutine downloads a Zip Asset File as byte[] using Unity's web methods. Because we have to then unzip the
		//file ourselves, we unpack the raw byte[] data and call MarkAsDownloaded once we're done
		private IEnumerator DownloadAssetZip(int downloadId, AssetDefinition definition)
		{
			//check if the asset is in the cache
			bool cached = IsAssetZipCached(definition);

			//check if the asset already exists and handle it appropriately
			if(cached == true)
			{
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}

			//clean up the cache directory of old version zips
			CleanUpZipCache(definition);

			//Otherwise downloaded the asset before continuing
			byte[] data = null;

			// Adds a timestamp query parameter, using "&" when the URL already has a query.
			// Example: ".../a.zip" becomes ".../a.zip?t=" plus 14 digits.
			string prefix = definition.Url.Contains ("?") == true ? "&" : "?";
			string url = definition.Url + prefix + "t=" + System.DateTime.Now.ToString ("yyyyMMddHHmmss");

		using (WWW www = new WWW (SyApi.ATSUrl (url))) {
			www.threadPriority = ThreadPriority.High;
			
			yield return www;
			if (www.error != null) {
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}

			
			string checksum = this.Md5Sum(www.bytes);
			// The comparison ignores case. On a mismatch or a transfer error the request still
			// counts as done, but nothing is written.
			if(definition.Checksum.ToUpper () != checksum.ToUpper ())
			{
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}
			PreviewLabs.PlayerPrefs.SetString(definition.Path + "Checksum", checksum);
			data = www.bytes;
		}

			// On low-memory devices the archive is unpacked synchronously in this frame instead of
			// on a worker thread.
			if (App.Device.IsLowMemoryDevice ())
				this.UnzipToDiskOnMainThread (downloadId, definition, data);
			else
				this.UnzipToDisk (downloadId, definition, data);
	}

		//This coroutine downloads a raw Asset File as byte[] using Unity's web methods and writes
		//it to disk in a Thread, which calls MarkAsDownloaded once it's done
		private IEnumerator DownloadAssetRaw(int downloadId, AssetDefinition definition)
		{
			//check if the asset is in the cache
			bool cached = IsAssetRawCached(definition);

			//check if the asset already exists and handle it appropriately
			if(cached == true)
			{
				App.UnityWrap.Debug.Log (downloadId + " - " + definition.Path + " already in cache");
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}

			//clean up the cache directory of old version files
			CleanUpRawCache(definition);

			//Otherwise downloaded the asset before continuing
			byte[] data = null;

			string prefix = definition.Url.Contains ("?") == true ? "&" : "?";
			string url = definition.Url + prefix + "t=" + System.DateTime.Now.ToString ("yyyyMMddHHmmss");
		using (WWW www = new WWW (SyApi.ATSUrl ( url))) {
			yield return www;
			if (www.error != null) {
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}

			
			string checksum = this.Md5Sum(www.bytes);
			if(definition.Checksum.ToUpper () != checksum.ToUpper ())
			{
				MarkAsDownloaded(downloadId, definition);
				yield break;
			}
			PreviewLabs.PlayerPrefs.SetString(definition.Path + "Checksum", checksum);
			data = www.bytes;
		}

		this.WriteToDisk (downloadId, definition, data);
	}

		private void CleanUpRawCache(AssetDefinition definition)
		{
			string fullPath = this.FullPath (definition);
			// Everything before the last separator, which is the folder holding the asset.
			string parent = fullPath.Remove (fullPath.LastIndexOf (Path.DirectorySeparatorChar));
			if (Directory.Exists (parent) == false) return;
			
			string fileName = Path.GetFileName (definition.Path);
			string[] list = Directory.GetFiles (parent, fileName + AssetDefinition.VersionSeparatorChar + "*");
			
			foreach(string path in list)
			{
				if(path != this.FullVersionedPath (definition))
				{
					File.Delete (path);
				}
			}
		}

		private void CleanUpZipCache (AssetDefinition definition)
		{
			string fullPath = this.FullPath (definition);
			string parent = fullPath.Remove (fullPath.LastIndexOf (Path.DirectorySeparatorChar));
			if (Directory.Exists (parent) == false) return;

			string fileName = Path.GetFileName (definition.Path);
			string[] list = Directory.GetDirectories (parent, fileName + AssetDefinition.VersionSeparatorChar + "*");

			foreach(string path in list)
			{
				if(path != this.FullVersionedPath (definition))
				{
					Directory.Delete (path, true);
				}
			}
		}
	
		//This private method returns true if the Asset defined by definition is already in the cache
		private bool IsAssetBundleCached(AssetDefinition definition)
		{
			return Caching.IsVersionCached(definition.Url.Replace("@", "%40"), definition.Version);
		}

		//This private method returns true if the Asset defined by definition is already in the cache
		private bool IsAssetRawCached (AssetDefinition definition)
		{
			if (File.Exists (this.FullVersionedPath (definition)) == false) return false;

			// The checksum is stored only after a download passes verification. Failed or
			// mismatched downloads therefore never count as cached.
			if (definition.Checksum.ToUpper() != PreviewLabs.PlayerPrefs.GetString(definition.Path + "Checksum", string.Empty).ToUpper())
				return false;

			FileInfo fileInfo = new FileInfo(this.FullVersionedPath (definition));
			// A size mismatch deletes the file, so a later request writes a fresh copy.
			if(definition.Size != fileInfo.Length)
			{
				File.Delete (this.FullVersionedPath (definition));
				return false;
			}
			return true;
		}

		//This provate method returns true if the Asset defined by definition is already in the cache
		private bool IsAssetZipCached (AssetDefinition definition)
		{ 
			if (Directory.Exists (this.FullVersionedPath (definition)) == false) return false;

			if (definition.Checksum.ToUpper() != PreviewLabs.PlayerPrefs.GetString(definition.Path + "Checksum", string.Empty).ToUpper())
				return false;

			// For a zip, Size must be the total of the unpacked files across all subfolders, not
			// the archive size. Example: files of 100 and 250 bytes need a Size of 350.
			string[] files = Directory.GetFiles(this.FullVersionedPath (definition), "*.*", SearchOption.AllDirectories);
			long totalFileSizes = 0;

			foreach(string f in files)
			{
				FileInfo fileInfo = new FileInfo(f);
				totalFileSizes = totalFileSizes + fileInfo.Length;
			}
			// A partial or altered extraction fails this check and is deleted, so the next request
			// downloads it again.
			if(definition.Size != totalFileSizes)
			{
				Directory.Delete (this.FullVersionedPath (definition), true);
				return false;
			}
			return true;
		}

		//This method decrements the pending download counts so we know when everything is done
		private void MarkAsDownloaded(int downloadId, AssetDefinition definition)
		{
			// Called from coroutines on the main thread and from worker threads.
			lock(this)
			{
				--SimultaneousDowloadCount;
				// Removing the Path releases any WaitAnotherDownload waiting on it.
				if(downloadingList.ContainsKey(definition.Path) == true) downloadingList.Remove(definition.Path);

				if (downloadCountList.ContainsKey (downloadId)) {
					downloadCountList [downloadId] -= 1;
					if (downloadCountList [downloadId] < 1)
						downloadCountList.Remove (downloadId);
				}
			}
		}


		//-----------------------------------------------------//
		//I/O METHODS: Assist with Checksums, Unzipping, Filename Creation, etc

		//This private method returns the full file path and name for a given AssetDefinition
		private string FullPath(AssetDefinition definition)
		{
			return RootDirectory + Path.DirectorySeparatorChar + definition.Path;
		}

		public string FullVersionedPath(string str)
		{
			return RootDirectory + "/" + str;
		}

		//This private method returns the full file path and name for a given AssetDefinition
		public string FullVersionedPath(AssetDefinition definition)
		{
			return RootDirectory + Path.DirectorySeparatorChar + definition.VersionedPath;
		}


		private static bool IsInsideDirectory(string baseDirectory, string candidate)
		{
			// The trailing separator stops a sibling such as ".../Assets/ab" from matching the
			// root ".../Assets/a".
			string root = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(candidate);
			return full.StartsWith(root, StringComparison.Ordinal);
		}

		private string Md5Sum(byte[] bytes)
		{
			// The shared hasher is used only from coroutines, which run on the main thread.
			byte[] hash = md5.ComputeHash(bytes);
			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < hash.Length; i++)
			sb.Append (Convert.ToString(hash[i], 16).PadLeft(2, '0'));

			return sb.ToString().PadLeft(32, '0');
		}


		/**
		 * This method writes a file to disk
		 */
		private void WriteToDisk(int downloadId, AssetDefinition definition, byte[] data)
		{
			string path = FullVersionedPath (definition);
			Thread thread = new Thread (
				() => {
					try {
						string parent = Path.GetDirectoryName (path);
						if (Directory.Exists (parent) == false)
							Directory.CreateDirectory (parent);

						using (FileStream fileStream = new FileStream (path, FileMode.Create, FileAccess.Write, FileShare.None))
							fileStream.Write (data, 0, data.Length);
					} catch (Exception e) {
						App.UnityWrap.Debug.LogWarning(e.StackTrace);
					}

					// This runs whether or not the write succeeded. Failures are only logged.
					MarkAsDownloaded (downloadId, definition);
					lock (threadList) threadList.Remove(Thread.CurrentThread);
				});

			// The thread is added before it starts, so its own removal at the end always finds it.
			threadList.Add (thread);
			thread.Start ();
		}


		private void UnzipToDiskOnMainThread(int downloadId, AssetDefinition definition, byte[] data)
		{
			string path = FullVersionedPath (definition);
			ZipFile zipFile = null;
			try
			{
				zipFile = new ZipFile(new MemoryStream(data));
				foreach (ZipEntry entry in zipFile)
				{
					if (!entry.IsFile) continue;

					// Get the file entry
					string entryFileName = entry.Name;
					string fullZipToPath = Path.Combine(path, entryFileName);
					// Entries whose names resolve outside the target folder, such as names with
					// ".." or rooted names, are skipped.
					if (!IsInsideDirectory(path, fullZipToPath)) continue;

					byte[] buffer = new byte[4096];
					Stream zipStream = zipFile.GetInputStream(entry);

					string directoryName = Path.GetDirectoryName(fullZipToPath);

					if(Directory.Exists(directoryName) == false) Directory.CreateDirectory(directoryName);

					using (FileStream streamWriter = File.Create(fullZipToPath)) ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
				}
			}
			catch (Exception e)
			{
				App.UnityWrap.Debug.LogWarning(e.StackTrace);
			}
			finally
			{
				if (zipFile != null)
				{
					// With IsStreamOwner set, Close also disposes the MemoryStream that wraps
					// data.
					zipFile.IsStreamOwner = true;
					zipFile.Close();
				}
			}

			// This is reached even when extraction stopped partway. The size check in
			// IsAssetZipCached then rejects the partial folder.
			MarkAsDownloaded(downloadId, definition);
		}


		/**
		 * This method unzips a data object into RootDirectory
		 */
		private void UnzipToDisk(int downloadId, AssetDefinition definition, byte[] data)
		{
			string path = FullVersionedPath (definition);
			Thread thread = new Thread (
				() =>
				{
					ZipFile zipFile = null;
					try
					{
						zipFile = new ZipFile(new MemoryStream(data));
						foreach (ZipEntry entry in zipFile)
						{
							if (!entry.IsFile) continue;

							// Get the file entry
							string entryFileName = entry.Name;
							string fullZipToPath = Path.Combine(path, entryFileName);
							if (!IsInsideDirectory(path, fullZipToPath)) continue;

							byte[] buffer = new byte[4096];
							Stream zipStream = zipFile.GetInputStream(entry);

							string directoryName = Path.GetDirectoryName(fullZipToPath);

							if(Directory.Exists(directoryName) == false) Directory.CreateDirectory(directoryName);

							using (FileStream streamWriter = File.Create(fullZipToPath)) ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipStream, streamWriter, buffer);
						}
					}
					catch (Exception e)
					{
						App.UnityWrap.Debug.LogWarning(e.StackTrace);
					}
					finally
					{
						if (zipFile != null)
						{
							zipFile.IsStreamOwner = true;
							zipFile.Close();
						}
					}

					MarkAsDownloaded(downloadId, definition);
					lock (threadList) threadList.Remove(Thread.CurrentThread);
			});

			threadList.Add (thread);
			thread.Start ();
		}


		/// <summary>
		/// Without stored checksums, raw and zip assets are no longer seen as cached and download
		/// again on the next request. Bundles are not affected.
		/// </summary>
		public void ClearAssetDefinitionCheckSumCaches()
		{
			// to request re-download of assets

			foreach (AssetDefinition def in this.AssetDefinitions.Values)
				PreviewLabs.PlayerPrefs.DeleteKey (def.Path + "Checksum");
		}

		public void SavePlayerPrefsToStorage()
		{
			PreviewLabs.PlayerPrefs.Flush ();
		}

		public void DebugPlayerPrefsCheckSumKeys()
		{
			string str = string.Empty;

			foreach (AssetDefinition def in Instance.AssetDefinitions.Values)
			{
				string a = PreviewLabs.PlayerPrefs.GetString(def.Path + "Checksum", string.Empty);
				str = str + string.Format ("def.Path:{0}, prefsCheckSum:{1} \n", def.Path, a);
			}

			App.UnityWrap.Debug.Log (str);
		}

		public void UnloadOldPathAssets(Action onComplete = null, Action onFailure = null)
		{
			// If the old folder is absent or no tries are allowed, neither callback is invoked.
			if(Directory.Exists(RootDirectoryOld) && SyServerConfig.assetOldPathDeleteTryCount > 0)
			{
				for(int i = 0; i < SyServerConfig.assetOldPathDeleteTryCount; i++)
				{
					// Each try starts a delete and checks at once, stopping at the first check
					// that finds the folder gone.
					SyGlobal.BeginCoroutine(App.Util.FileManager.DeleteDirectory(RootDirectoryOld), false);
					if(!Directory.Exists(RootDirectoryOld))
						break;
				}
				
				if(Directory.Exists(RootDirectoryOld))
				{
					if(onFailure != null)
						onFailure();
				}
				else
				{
					if(onComplete != null)
						onComplete();
				}
			}
		}
	}
}
#endregion
