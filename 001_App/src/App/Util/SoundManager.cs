/*
 * Manages CRI Atom audio through static methods, with a MonoBehaviour instance used only for a
 * debug GUI. Initialize creates the CriAtom component on the shared manager object and registers
 * the bundled TOP cue sheet. The Configure coroutine downloads the BGM, SE and CV cue sheet files
 * into a version-named cache folder, registers them, and then sets configured. Until configured is
 * set, PlayBGM, PlaySE and PlayCV play from the TOP sheet through sources named Top_BGM, Top_SE
 * and Top_CV; after it, they use sources keyed by the sheet names. All sources are created on
 * demand and cached in sourceList, so Initialize must run before Configure, and Reconfigure only
 * after Configure has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using App.Prefs;
using Sy;

namespace App.Util
{
	public class SoundManager : MonoBehaviour
	{
		private const string AUDIO_VERSION	= "1.0.0";
		private const string ACF_FILE_NAME	= "bkrs3.acf";
		private const string CUE_SHEET_TOP	= "CueSheet_TOP";
		private const string CUE_SHEET_BGM	= "CueSheet_BGM";
		private const string CUE_SHEET_SE	= "CueSheet_SE";
		private const string CUE_SHEET_CV	= "CueSheet_CV";

		/// <summary>
		/// Cached manager object returned by GetOrCreateGameObject; every source is placed on it or
		/// on a child of it.
		/// </summary>
		private static GameObject go;
		/// <summary>
		/// Set once by Initialize; Configure refuses to run until it is true.
		/// </summary>
		private static bool initialized;
		/// <summary>
		/// Chooses between the TOP-sheet sources and the downloaded-sheet sources in the Play
		/// methods; it is set only after all three sheets are registered.
		/// </summary>
		private static bool configured;

		/// <summary>
		/// Key is the source name when one is given, otherwise the cue sheet name, so at most one
		/// source exists per key.
		/// </summary>
		private static Dictionary<string, CriAtomSource> sourceList = new Dictionary<string, CriAtomSource>();

		/// <summary>
		/// Only changes a source that already exists or is created here; sources made later start
		/// from the Sy.Util.SyAudio volume, and the Top sources are never touched.
		/// </summary>
		public static float BGMVolume
		{
			set {
				SoundManager.GetBgmSource().volume = value;
			}
		}

		public static float SEVolume
		{
			set {
				SoundManager.GetSeSource().volume = value;
			}
		}

		public static float CVVolume
		{
			set {
				SoundManager.GetCvSource().volume = value;
			}
		}

		/// <summary>
		/// Cue lists and scroll positions used only by OnGUI; they are filled by SetupDebug.
		/// </summary>
		private CriAtomEx.CueInfo[] bgmCueInfoList = null;
		private CriAtomEx.CueInfo[] seCueInfoList = null;
		private CriAtomEx.CueInfo[] cvCueInfoList = null;
		private bool setupDebugDone = false;
		private Vector2 bgmScrollPosition = Vector2.zero;
		private Vector2 seScrollPosition = Vector2.zero;
		private Vector2 cvScrollPosition = Vector2.zero;

		private static string Version
		{
			// Produces "1.0.0/v" followed by the server audio version; this is both the cache
			// subfolder name and the value saved in the Audio prefs.
			get { return string.Format("{0}/v{1}", AUDIO_VERSION, Sy.SyServerConfig.audioVersion); }
		}

		private static string GetFileVersionPath()
		{
			return SoundManager.GetFileVersionPath(SoundManager.Version);
		}
		
		private static string GetFileVersionPath(string version)
		{
			return string.Format("{0}/{1}/{2}", Application.temporaryCachePath, "ADXAudio", version);
		}
		
		private static string GetFilePath(string name, string ext)
		{
			return SoundManager.GetFilePath(string.Format("{0}.{1}", name, ext));
		}

		private static string GetFilePath(string filename)
		{
			string version_path = SoundManager.GetFileVersionPath();
			return string.Format("{0}/{1}", version_path, filename);
		}
		
		private static IEnumerator LoadAudioList()
		{
			// SE and CV download only an .acb file, which matches their registration with an empty
			// awb path in Configure.
			List<string> list = new List<string>();
			list.Add(string.Format("{0}.{1}", CUE_SHEET_BGM, "acb"));
			list.Add(string.Format("{0}.{1}", CUE_SHEET_BGM, "awb"));
			list.Add(string.Format("{0}.{1}", CUE_SHEET_SE, "acb"));
			list.Add(string.Format("{0}.{1}", CUE_SHEET_CV, "acb"));
			
			// 現在のバージョンと異なればキャッシュしているファイルを全て消去
			string current_version = Abstract<Audio>.GetInstance().version;
			// Removes the cache folder of the previously saved version when it differs from the
			// current one; with nothing saved, no folder is removed.
			if(!string.IsNullOrEmpty(current_version) && current_version != SoundManager.Version) {
				string dir = SoundManager.GetFileVersionPath(current_version);
				if(Directory.Exists(dir)) {
					Debug.LogWarning("delete audoi directory:" + dir);
					Directory.Delete(dir, true);
				}
			}
			Abstract<Audio>.GetInstance().version = SoundManager.Version;

			foreach(string filename in list) {
				// Files are fetched one at a time, each waiting for the previous download to
				// finish.
				yield return SyGlobal.BeginCoroutine(SoundManager.LoadAudio(filename));
			}
		}

		private static IEnumerator LoadAudio(string filename)
		{
			string path = SoundManager.GetFilePath(filename);
			// An existing cached file is never downloaded again; the version folder is what
			// separates old files from new ones.
			if(File.Exists(path)) {
				yield break;
			}

			byte[] data = null;
			string url = Sy.SyApi.GetProductionResourceUrl(string.Format("/audio/{0}/{1}", AUDIO_VERSION, filename), Sy.SyServerConfig.audioVersion);
			using (WWW www = new WWW(Sy.SyApi.ATSUrl(url)))
			{
				yield return www;
				if(www.error != null) {
					Debug.LogError(www.error);
					// On a download error nothing is written, so the file is still missing and the
					// next run tries again.
					yield break;
				} else {
					data = www.bytes;
				}
			}

			//キャッシュパス生成してファイルに出力
			string dir = Path.GetDirectoryName(path);
			if (!Directory.Exists(dir)) {
                Directory.CreateDirectory(dir);
            }
			// FileMode.Create overwrites any file already at the path.
			using (FileStream file = new FileStream(path, FileMode.Create , FileAccess.Write, FileShare.None))
			{
				file.Write(data, 0, data.Length);
			}
		}

		// 初期化
		public static void Initialize()
		{
			if(SoundManager.initialized) {
				return;
			}

			// エラーハンドラ有効化
			if(Debug.isDebugBuild) {
				// The error-handler prefab is created only in debug builds; the library
				// initializer below is always created.
				Instantiate(Resources.Load("Prefabs/Plugins/CriWare/CriWareErrorHandler", typeof(GameObject)));
			}

			// CriWare ライブラリ初期化
			Instantiate(Resources.Load("Prefabs/Plugins/CriWare/CriWareLibraryInitializer", typeof(GameObject)));

			GameObject go = GetOrCreateGameObject();
			CriAtom criAtom = go.AddComponent<CriAtom>();
			criAtom.acfFile = ACF_FILE_NAME;

			// TOP専用のキューシート設定
			SoundManager.AddTopCueSheet(criAtom);

			SoundManager.initialized = true;
		}

		private static void AddTopCueSheet(CriAtom criAtom) 
		{
			// The TOP sheet is registered with bare file names, not cache paths, so its files do
			// not come from the download.
			criAtom.AddCueSheetInternal(CUE_SHEET_TOP, string.Format("{0}.{1}", CUE_SHEET_TOP, "acb"), string.Format("{0}.{1}", CUE_SHEET_TOP, "awb"), null);
		}

		// 全Cuesheetを登録する。
		public static IEnumerator Configure()
		{
			if(!SoundManager.initialized) {
				Debug.LogError("sound manager not initialized.");
				yield break;
			}

			// Downloads must finish before registration because the cache paths below point to the
			// downloaded files.
			yield return SyGlobal.BeginCoroutine(SoundManager.LoadAudioList());

			CriAtom criAtom = SoundManager.GetOrCreateGameObject().GetComponent<CriAtom>();
			
			// Each sheet is added only if it is missing, so running Configure again does not
			// register it twice.
			if(criAtom.GetCueSheetInternal(CUE_SHEET_BGM) == null) {
				criAtom.AddCueSheetInternal(CUE_SHEET_BGM, SoundManager.GetFilePath(CUE_SHEET_BGM, "acb"), SoundManager.GetFilePath(CUE_SHEET_BGM, "awb"), null);
			}
			if(criAtom.GetCueSheetInternal(CUE_SHEET_SE) == null) {
				criAtom.AddCueSheetInternal(CUE_SHEET_SE, SoundManager.GetFilePath(CUE_SHEET_SE, "acb"), string.Empty, null);
			}
			if(criAtom.GetCueSheetInternal(CUE_SHEET_CV) == null) {
				criAtom.AddCueSheetInternal(CUE_SHEET_CV, SoundManager.GetFilePath(CUE_SHEET_CV, "acb"), string.Empty, null);
			}

			// The component is added only once, so SetupDebug runs once; it reads the ACBs, so it
			// has to come after the sheets are registered.
			if(SoundManager.GetOrCreateGameObject().GetComponent<SoundManager>() == null)
			{
				SoundManager manager = SoundManager.GetOrCreateGameObject().AddComponent<SoundManager>();
				manager.SetupDebug();
			}
			SoundManager.configured = true;
		}

		public static IEnumerator Reconfigure()
		{
			if(!SoundManager.configured) {
				Debug.LogError("sound manager not configured.");
				yield break;
			}
			// Clearing the flag first makes PlayBGM below use Top_BGM on the TOP sheet that was
			// just re-added, so music keeps playing while the other sheets are removed and
			// downloaded again.
			SoundManager.configured = false;

			CriAtom criAtom = SoundManager.GetOrCreateGameObject().GetComponent<CriAtom>();

			SoundManager.AddTopCueSheet(criAtom);
			SoundManager.PlayBGM("BGM_001");

			SoundManager.RemoveSource(CUE_SHEET_BGM);
			SoundManager.RemoveSource(CUE_SHEET_SE);
			SoundManager.RemoveSource(CUE_SHEET_CV);

			criAtom.RemoveCueSheetInternal(CUE_SHEET_BGM);
			criAtom.RemoveCueSheetInternal(CUE_SHEET_SE);
			criAtom.RemoveCueSheetInternal(CUE_SHEET_CV);

			yield return SyGlobal.BeginCoroutine(SoundManager.Configure());
		}

		// ロビーへ再登録後には解放。
		public static void ReleaseTopAudio() 
		{
			CriAtom criAtom = SoundManager.GetOrCreateGameObject().GetComponent<CriAtom>();

			// Returns early once the TOP sheet has already been released, so a second call does
			// nothing.
			if(criAtom.GetCueSheetInternal(CUE_SHEET_TOP) == null) {
				return;
			}

			//総時間を取る為に、一旦取得しておく
			CriAtomSource topBgmSource = SoundManager.GetSource(CUE_SHEET_TOP, Sy.Util.SyAudio.BGMVolume, true, "Top_BGM");

			const float MAX_LOOP_TIME = 16613f;	//下3ケタは再生時間、上は再生回数
			float total_time = topBgmSource.time;
			int start_time = 0;
			if(total_time >= 0) {
				// Wraps the playback time into one loop length; for example 20000 gives 20000 -
				// 1*16613 = 3387, while 5000 stays 5000 and a negative time gives 0.
				start_time = total_time <= MAX_LOOP_TIME ? (int)total_time : Mathf.CeilToInt(total_time - Mathf.Floor(total_time / MAX_LOOP_TIME) * MAX_LOOP_TIME);
			}
			string cue_name = topBgmSource.cueName;
			
			// The sources are removed before their cue sheet so that no source is left pointing at
			// a sheet that has been removed.
			SoundManager.RemoveSource("Top_BGM");
			SoundManager.RemoveSource("Top_CV");
			SoundManager.RemoveSource("Top_SE");

			criAtom.RemoveCueSheetInternal(CUE_SHEET_TOP);

			// The TOP cue is restarted on the main BGM source at the wrapped position, which
			// carries playback over to the downloaded sheet.
			GetBgmSource().startTime = start_time;
			SoundManager.PlayBGM(cue_name);
			GetBgmSource().startTime = 0;	// 戻しておかないと、再開タイミングによって次のBGMが最初から再生されなくなるため。
		}

		public static void PlayBGM(string cueName)
		{
			CriAtomSource source = null;
			//Topで流されるBGMに関しては、できるだけ認知コストを下げる為、TOP用を優先的に使用する
			if(configured) {
				source = GetBgmSource();
			} else {
				source = GetSource(CUE_SHEET_TOP, Sy.Util.SyAudio.BGMVolume, true, "Top_BGM");
			}
			
			//余裕があるならStatusで判断したかったが、現状Statusが誤った動作をするので、CueName固定。
			if(source.status == CriAtomSource.Status.Playing && source.cueName == cueName)
			{
				return;
			}
			
			source.Stop();
			source.cueName = cueName;
			source.Play();
		}

		public static void StopTopBGM()
		{
			GetTopBgmSource().Stop();
		}

		public static void StopBGM()
		{
			GetBgmSource().Stop();
		}

		public static void PlaySE(string cueName)
		{
			if(configured) {
				// SE and CV play through Play(cueName) on a shared source without changing its
				// cueName, so one source can play several cues.
				GetSeSource().Play(cueName);
			} else {
				GetSource(CUE_SHEET_TOP, Sy.Util.SyAudio.SEVolume, false, "Top_SE").Play(cueName);
			}
		}
		
		public static void StopSE()
		{
			// Like StopBGM and StopCV, this creates the main-sheet source if it does not exist
			// yet, even before Configure.
			GetSeSource().Stop();
		}

		public static void PlayCV(string cueName)
		{
			if(configured) {
				GetCvSource().Play(cueName);
			} else {
				GetSource(CUE_SHEET_TOP, Sy.Util.SyAudio.CVVolume, false, "Top_CV").Play(cueName);
			}
		}
		
		public static void StopCV()
		{
			GetCvSource().Stop();
		}

		private static CriAtomSource GetTopBgmSource()
		{
			return GetSource(CUE_SHEET_TOP, Sy.Util.SyAudio.BGMVolume, true, "Top_BGM");
		}

		private static CriAtomSource GetBgmSource()
		{
			return SoundManager.GetSource(CUE_SHEET_BGM, Sy.Util.SyAudio.BGMVolume, true);
		}
		
		private static CriAtomSource GetSeSource()
		{
			return SoundManager.GetSource(CUE_SHEET_SE, Sy.Util.SyAudio.SEVolume, false);
		}

		private static CriAtomSource GetCvSource()
		{
			return SoundManager.GetSource(CUE_SHEET_CV, Sy.Util.SyAudio.CVVolume, false);
		}

		private static CriAtomSource GetSource(string cueSheet, float volume, bool loop, string sourceName = null)
		{
			string key = sourceName != null ? sourceName : cueSheet;
			CriAtomSource source;
			if(!sourceList.TryGetValue(key, out source)) {
				GameObject go = null;
				// Looping sources each get their own child object, made persistent across scene
				// loads and kept inactive while being set up; non-looping sources are added as
				// extra components on the shared manager object.
				if(loop) {
					go = NGUITools.AddChild(SoundManager.GetOrCreateGameObject());
					GameObject.DontDestroyOnLoad(go);
					go.name = key;
					go.SetActive(false);
				} else {
					go = SoundManager.GetOrCreateGameObject();
				}
				source = go.AddComponent<CriAtomSource>();
				source.cueSheet = cueSheet;
				// Volume and loop are applied only when the source is created; a cached source
				// keeps its current settings.
				source.volume = volume;
				source.loop = loop;
				sourceList.Add(key, source);
				go.SetActive(true);
			}
			return source;
		}

		private static void RemoveSource(string sourceName)
		{
			CriAtomSource source;
			if(sourceList.TryGetValue(sourceName, out source)) {
				sourceList.Remove(sourceName);
				//生成された場合のみ削除
				//sourceがCRIWAREになってるのはCRI側のバグ(か謎仕様)
				if(source.gameObject.name != "CRIWARE")
				{
					GameObject.Destroy(source.gameObject);
				}
				else
				{
					GameObject.Destroy(source);
				}
			}
		}

		private static GameObject GetOrCreateGameObject()
		{
			// Fetched once from CriWare.managerObject and kept across scene loads; later calls
			// return the cached reference.
			if(SoundManager.go == null) {
				go = CriWare.managerObject;
				GameObject.DontDestroyOnLoad(SoundManager.go);
			}
			return SoundManager.go;
		}

		private void SetupDebug()
		{
			// Takes the cue lists from the three downloaded sheets for the debug buttons; it only
			// works after Configure has registered them.
			bgmCueInfoList = CriAtom.GetAcb(CUE_SHEET_BGM).GetCueInfoList();
			seCueInfoList = CriAtom.GetAcb(CUE_SHEET_SE).GetCueInfoList();
			cvCueInfoList = CriAtom.GetAcb(CUE_SHEET_CV).GetCueInfoList();
			setupDebugDone = true;
		}

		private void OnGUI()
		{
			//SyDebuggerの表示をONにしたタイミングで、デバッグ移動ボタンが表示されるように更に条件を追記
			if(setupDebugDone == false || Global.CanDisplayDebugObject == false) {
				return;
			}

			const int BUTTON_WIDTH = 120;
			const int BUTTON_HEIGHT = 30;
			
			int index = 0;
			// Three scroll views are stacked at y = 10, 70 and 130, each showing two 30-pixel
			// buttons; the content height is the cue count times 30.
			bgmScrollPosition = GUI.BeginScrollView(new Rect(10, 10, BUTTON_WIDTH + 30, BUTTON_HEIGHT * 2), bgmScrollPosition, new Rect(0, 0, BUTTON_WIDTH + 10, bgmCueInfoList.Length * BUTTON_HEIGHT));
			foreach(CriAtomEx.CueInfo cueInfo in bgmCueInfoList) {
				if(GUI.Button(new Rect(0, index * BUTTON_HEIGHT, BUTTON_WIDTH, BUTTON_HEIGHT), cueInfo.name)) {
					SoundManager.PlayBGM(cueInfo.name);
				}
				index++;
			}
			index = 0;
			GUI.EndScrollView();
			
			seScrollPosition = GUI.BeginScrollView(new Rect(10, BUTTON_HEIGHT * 2 + 10, BUTTON_WIDTH + 30, BUTTON_HEIGHT * 2), seScrollPosition, new Rect(0, 0, BUTTON_WIDTH + 10, seCueInfoList.Length * BUTTON_HEIGHT));
			foreach(CriAtomEx.CueInfo cueInfo in seCueInfoList) {
				if(GUI.Button(new Rect(0, index * BUTTON_HEIGHT, BUTTON_WIDTH, BUTTON_HEIGHT), cueInfo.name)) {
					SoundManager.PlaySE(cueInfo.name);
				}
				index++;
			}
			index = 0;
			GUI.EndScrollView();

			cvScrollPosition = GUI.BeginScrollView(new Rect(10, BUTTON_HEIGHT * 4 + 10, BUTTON_WIDTH + 30, BUTTON_HEIGHT * 2), cvScrollPosition, new Rect(0, 0, BUTTON_WIDTH + 10, cvCueInfoList.Length * BUTTON_HEIGHT));
			foreach(CriAtomEx.CueInfo cueInfo in cvCueInfoList) {
				if(GUI.Button(new Rect(0, index * BUTTON_HEIGHT, BUTTON_WIDTH, BUTTON_HEIGHT), cueInfo.name)) {
					SoundManager.PlayCV(cueInfo.name);
				}
				index++;
			}
			index = 0;
			GUI.EndScrollView();

			// Destroying the component stops the GUI; a later Configure adds a new one because it
			// finds the component missing.
			if(GUI.Button(new Rect(10, BUTTON_HEIGHT * 6 + 10, BUTTON_WIDTH, BUTTON_HEIGHT), "Destroy Component")) {
				GameObject.Destroy(this);
			}
		}
	}
}
