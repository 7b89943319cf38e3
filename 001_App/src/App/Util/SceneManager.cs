/*
 * Coordinates switching between Unity scenes, panels and dialogs, and blocks touch input while a
 * transition runs. LoadScene rewrites the requested name from the request's uid, saves resume data
 * and starts LoadSceneRoutine. That routine hides or unloads the old scene, then reuses the target
 * from cachedScenes or loads it additively through PrepareScene. It waits for a user fetch when
 * one is needed, then loads and animates the new scene. The loading, touchEnabled,
 * isErrorChangeScene and status fields are shared state between these coroutines, and each scene
 * load or reload resets the per-EventType callback lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.View;
using App.Controller;
using App.Util;
using App.View.Animation;
using App.Controller.My;
using App.Controller.Floor;
using App.Controller.Kitchen;
using Sy;
using Sy.Global;
using Sollevik;

namespace App.Util
{
	public class SceneManager
	{
		/// <summary>
		/// Scene treated as active: set when a load succeeds or when RegistScene receives a
		/// non-preloaded scene, and cleared on a failed load or a reload.
		/// </summary>
		public SceneController currentScene { get; private set; }

		protected PanelController currentPanel;
		/// <summary>
		/// Target name recorded as soon as LoadScene accepts a request, used as the source path of
		/// the next tap log; unlike _currentSceneName it does not wait for the load to finish.
		/// </summary>
		private string currentSceneName = "src not set";

		/// <summary>
		/// Tells RegistScene which name and display mode to use for the scene controller being
		/// loaded.
		/// </summary>
		protected class SceneLoadStatus
		{
			public bool IsPreload;
			protected String sceneName;

			public String SceneName
			{
				get
				{
					// With no name assigned, falls back to the level Unity reports as loaded and
					// keeps it.
					if (sceneName == null)
					{
						sceneName = Application.loadedLevelName;
					}
					return sceneName;
				}
				set { sceneName = value; }
			}
		};

		public string nowSceneName;
		protected string _currentSceneName = string.Empty;
		public string CurrentSceneName { get { return _currentSceneName; } }
		protected bool loading = false;
		protected SceneLoadStatus status = new SceneLoadStatus();
		/// <summary>
		/// Scene controllers keyed by scene name; Floor, Kitchen and My entries survive scene
		/// changes, while others are destroyed when a non-cached scene is left.
		/// </summary>
		protected Dictionary<string, SceneController> cachedScenes =
			new Dictionary<string, SceneController>();
		/// <summary>
		/// One dialog instance per prefab name; all are destroyed on every scene change.
		/// </summary>
		protected Dictionary<string, GameObject> cachedDialogs =
			new Dictionary<string, GameObject>();

		private bool touchEnabled = true;

		/// <summary>
		/// Set by ReloadScene so LoadSceneRoutine reloads even when the target equals the current
		/// scene, and keeps a failed scene in the cache.
		/// </summary>
		protected bool isReloadSceneEnable = false;
		public bool IsReloadSceneEnable
		{
			get { return isReloadSceneEnable; }
			set { isReloadSceneEnable = value; }
		}

		protected bool isErrorChangeScene = false;
		public bool IsErrorChangeScene {
			get {
				return isErrorChangeScene;
			}
			// Setting this true during a load drops the current scene and its name, so a retry of
			// the same scene is not skipped as already shown; LoadSceneRoutine resets it just
			// before newScene.Load and reads it afterwards to detect failure.
			set {
				isErrorChangeScene = value;
				if (isErrorChangeScene && loading) {
					currentScene = null;
					currentSceneName = string.Empty;
				}
			}
		}

		public void AddEventHundler(EventType type, Action<ControllerRequest> callback)
		{
			// The dictionary is built lazily; ClearEventHundler adds a list for each of the four
			// EventType values, so the indexing here always finds a list.
			if (!initedEventHandler) ClearEventHundler();
			eventHandler[type].Add(callback);
		}
		public void DelEventHundler(EventType type)
		{
			if (!initedEventHandler) ClearEventHundler();
			eventHandler[type].Clear();
		}
		public void DelEventHundler(EventType type, Action<ControllerRequest> callback)
		{
			if (!initedEventHandler) ClearEventHundler();
			eventHandler[type].Remove(callback);
		}
		public void ClearEventHundler()
		{
			// Replaces every list with an empty one, dropping all callbacks; since LoadScene and
			// ReloadScene call this, subscriptions last only until the next scene change.
			eventHandler = new Dictionary<EventType, List<Action<ControllerRequest>>>()
			{
				{EventType.OnLevelUp, new List<Action<ControllerRequest>>()},
				{EventType.OnHeaderOutSide, new List<Action<ControllerRequest>>()},
				{EventType.OffHeaderOutSide, new List<Action<ControllerRequest>>()},
				{EventType.ChefExpGainOnHeaderOutSide, new List<Action<ControllerRequest>>()},
			};
			initedEventHandler = true;
		}
		public void CallEventHundler(EventType type, ControllerRequest req = null)
		{
			if (!initedEventHandler) ClearEventHundler();
			// Callbacks run in registration order; null entries are skipped and req may be null.
			foreach (var cb in eventHandler[type])
			{
				if (cb != null) cb(req);
			}
		}

		bool initedEventHandler;
		private Dictionary<EventType, List<Action<ControllerRequest>>> eventHandler = new Dictionary<EventType, List<Action<ControllerRequest>>>();

		public enum EventType
		{
			OnLevelUp,
			OnHeaderOutSide,
			OffHeaderOutSide,
			ChefExpGainOnHeaderOutSide,
		}

		/// <summary>
		/// 別のSceneに切り替えます
		/// </summary>
		/// <param name="sceneName">シーン名</param>
		/// <param name="request">ControllerRequest。Load時に受け渡す引数</param>
		public void LoadScene(string sceneName, ControllerRequest request = null)
		{
			ClearEventHundler();
			// A request made while another load runs is ignored, unless that load was marked
			// failed through IsErrorChangeScene, which lets a retry through.
			if (loading && !isErrorChangeScene) return;

			loading = true;
			touchEnabled = false;
			// Empty, so the logged destination is just "/" plus the scene name.
			var appType = string.Empty;

			// Tap操作ログ送信
			SendTapActionLog("/" + currentSceneName, "/" + sceneName + appType);

			StampPicker.Instance.Teardown();


			// 現状My→MyOtherを切り替えたり、MyOtherから戻ってくる際に、uidを考慮したシーン切替が必要。
			// ここでuidパラメータに応じたシーン切替を行うことにした。
			if (sceneName == "My" || sceneName == "MyOther") {
				// The rewrite needs a request with a uid above zero; with own uid 100, "My" plus
				// uid 200 becomes "MyOther", while "MyOther" plus uid 100 becomes "My".
				if (request != null) {
					int _uid = request.TryGetUid();
					if (_uid > 0) {
						// uid=自分の場合は、"My"。uidが自分以外の場合は、"MyOther"に切り替える。
						if (sceneName == "My") {
							if (Global.UserService.OwnUser.uid != _uid) sceneName = "MyOther";
						}
						else if (sceneName == "MyOther") {
							if (Global.UserService.OwnUser.uid == _uid) sceneName = "My";
						}
					}
				}
			}
			else if (sceneName == "SocialFeed" || sceneName == "SocialFeedOther" || sceneName == "Bbs") {
				// 過去種別の"Bbs"が渡ってきた場合も考慮し、"SocialFeed"にしておきたい。
				sceneName = "SocialFeed";
				// "Bbs" and "SocialFeedOther" have already collapsed to "SocialFeed"; with own uid
				// 100, a uid of 200 yields "SocialFeedOther", while 100, zero or no request keeps
				// "SocialFeed".
				if (request != null) {
					int _uid = request.TryGetUid();
					// uidありの判定であれば"SocialFeedOther"に設定
					if (_uid > 0 && Global.UserService.OwnUser.uid != _uid) {
						sceneName += "Other";
					}
				}
			}

			// ロード先のシーンを保存。回線エラー画面でのリトライ用
			currentSceneName = sceneName;
			// "ResumeUid" is written only when a request exists; if any step here throws, the
			// flags are restored so a later LoadScene is not blocked.
			try {
				SyPlayerPrefs.SetString("ResumeScene", sceneName);
				if (request != null)
					SyPlayerPrefs.SetInt ("ResumeUid", request.TryGetUid ());
				BgmManager.PlayBySceneName(sceneName);
				SyGlobal.BeginCoroutine(LoadSceneRoutine(sceneName, request));
				Global.History.PushScene(sceneName, request);
				nowSceneName = sceneName;
			}
			catch (Exception) {
				loading = false;
				touchEnabled = true;
			}
		}

		public void ReloadScene()
		{
			ClearEventHundler();
			// The flag makes the next LoadSceneRoutine rebuild even the current scene; a pending
			// load is abandoned by clearing the loading state before the history replays its
			// entry.
			isReloadSceneEnable = true;
			if (loading) {
				loading = false;
				currentScene = null;
				currentSceneName = string.Empty;
			}
			Global.History.Reload();
		}


		/// <summary>
		/// メンテナンス画面に切り替えます
		/// </summary>
		public void LoadMaintenance(SyApiError error)
		{
			var SCENE = "Maintenance";
			// The error text travels under the "Message" key; clearing authorized makes
			// LoadSceneRoutine neither start nor wait for a user fetch.
			var request = ControllerRequest.Create(new object[] {
				"Message", error.Message,
			});

			AppInitialize.authorized = false;
			SyGlobal.BeginCoroutine(LoadMaintenanceRoutine(SCENE, request));
		}

		private IEnumerator LoadMaintenanceRoutine(string scene, ControllerRequest request)
		{
			// Polls each fixed update until a running scene load finishes, then calls
			// LoadSceneRoutine directly, without LoadScene's name rewriting, logging, resume
			// saving or history push.
			while (loading)
			{
				yield return new WaitForFixedUpdate();
			}
			yield return SyGlobal.BeginCoroutine(LoadSceneRoutine(scene, request));
		}

		protected IEnumerator UnloadAssets()
		{
			yield return Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}

		protected IEnumerator LoadSceneRoutine(String sceneName, ControllerRequest request = null)
		{
			// 床と台所をリロードするかチェック
			bool floorReload = false;
			if (request != null) {
				string needReload = request.Get<string>("Reload");
				// True only for a non-empty "Reload" value with "Floor" as target; "Reload" sent
				// to "Kitchen" leaves it false.
				floorReload = !string.IsNullOrEmpty(needReload) && sceneName == "Floor";
				if (floorReload) {
					FloorController.DeleteSaleCache();
				}
			}

			// Before any load has completed through this routine, adopts the name of a scene
			// already registered, so the same-scene check and cache rules below see it.
			if (string.IsNullOrEmpty(_currentSceneName) && status != null && cachedScenes.ContainsKey(status.SceneName)) {
				_currentSceneName = status.SceneName;
			}

			// Skips work when the target is already shown, unless this is a reload or a forced
			// Floor reload; "SocialFeedOther" is always rebuilt.
			if ((!isReloadSceneEnable) && (currentScene != null) && (sceneName == _currentSceneName) && !floorReload && sceneName != "SocialFeedOther") {
				loading = false;
				touchEnabled = true;
				yield break;
			}

			// Disabled for the whole transition and re-enabled after a one-unit delay at the end
			// of a successful or failed load.
			GCRunner.SetGCEnableFlag(false);

			bool isCallUserget = true;

			// ここでユーザ取得コール
			if( this.IsNeedUserGet(sceneName) == false ){
				// ユーザ取得不要なシーンではスキップ
				isCallUserget = false;
				// Marked finished up front so the wait before newScene.Load does not block for
				// scenes that skip the fetch.
				m_IsSceneLoaduserGetEnd = true;
			}

			// The fetch runs alongside the unloading below and is awaited only before the new
			// scene loads.
			if( AppInitialize.authorized ){
				if( isCallUserget ){
					SyGlobal.BeginCoroutine( StartUserGet() );
				}
			}

			var oldScene = currentScene;
			var oldSceneName = _currentSceneName;

			bool isSceneCacheEnable = true;
			bool isSceneCache = false;
			var lowMemDevice = Device.IsLowMemoryDevice();
			lowMemDevice = false;
			// Kitchen to Floor and Floor to Kitchen use the outgoing controller's move animation
			// and, further down, the incoming controller's slide-in; the casts rely on those names
			// mapping to those controller types.
			if (oldSceneName == "Kitchen" && sceneName == "Floor") {
				SceneAnimation.SetTransitionType(
					new LoadingTypeAttribute()._dic["読み込み中..."]
				);
				((KitchenController)oldScene).StartFloorMoveAnimation();
			} else if (oldSceneName == "Floor" && sceneName == "Kitchen") {
				SceneAnimation.SetTransitionType(
					new LoadingTypeAttribute()._dic["読み込み中..."]
				);
				((FloorController)oldScene).StartKitchenMoveAnimation();
			} else {
				SceneAnimation.SetTransitionType(
					new LoadingTypeAttribute()._dic["Jonny"]
				);
			}
			// With lowMemDevice false at this point, leaving Floor, Kitchen or My keeps the old
			// scene cached and hidden instead of unloaded.
			if (isSceneCacheEnable) {
				switch (oldSceneName) {
				case "Floor":
				case "Kitchen":
					isSceneCache = true;
					break;
				case "My":
					if (!lowMemDevice) {
						isSceneCache = true;
					}
					break;
				}
			}
			if (oldScene != null) {
				// A kept scene plays only its unload animation; any other old scene is also
				// unloaded first.
				if (isSceneCache) {
					// シーン表示状態にしておく
					yield return oldScene.UnloadAnimation();
				} else {
					yield return oldScene.Unload();
					yield return oldScene.UnloadAnimation();
				}
			}

			if (!isSceneCache) {
				// Destroys every cached scene except Floor, Kitchen and My; keys are gathered
				// first because the dictionary cannot change while enumerated.
				var delList = new List<string>();
				foreach (var kv in cachedScenes) {
					if (isSceneCacheEnable
					    && (kv.Key == "Floor" || kv.Key == "Kitchen" || (!lowMemDevice && kv.Key == "My"))) {
						continue;
					}
					GameObject.Destroy(kv.Value.gameObject);
					delList.Add(kv.Key);
				}
				foreach (var delKey in delList) {
					cachedScenes.Remove(delKey);
				}

				foreach (var kv in cachedDialogs) {
					GameObject.Destroy(kv.Value);
				}
				cachedDialogs.Clear();
			} else {
				foreach (var kv in cachedDialogs) {
					GameObject.Destroy(kv.Value);
				}
				cachedDialogs.Clear();
				// The kept scene gets its deactivation callback, a reset dialog count, and is
				// hidden until it is reused.
				if (oldScene != null) {
					oldScene.OnDeactiveCacheScene();
					oldScene.DialogCount = 0;
					oldScene.gameObject.SetActive(false);
				}
				AnimationRoot.ResetCache();
				yield return 0;
			}

			// ダイアログチェインをクリアする
			Global.History.ClearDialogStack();

			// テクスチャキャッシュをクリアする
			Sy.AssetLoader.Instance.ClearTextureCache();
			
			// 低スペック端末ならキャッシュクリア(完全じゃなさげ)
			if (Device.IsLowMemoryDevice()) {
				yield return 0;
				yield return SyGlobal.BeginCoroutine(UnloadAssets());
			}

			SceneController newScene;
			// An uncached target is loaded by PrepareScene and must register itself under this
			// name, or the routine ends here; only a freshly built scene gets PrepareLoad, while a
			// cached one is reactivated and notified a frame later.
			if (!cachedScenes.TryGetValue(sceneName, out newScene)) {
				yield return SyGlobal.BeginCoroutine(PrepareScene(sceneName, isSceneCache));
				if (!cachedScenes.TryGetValue(sceneName, out newScene)) {
					yield break;
				}
				yield return newScene.PrepareLoad(request);
			} else {
				newScene.gameObject.SetActive(true);
				yield return 0;
					newScene.OnActiveCacheScene();
			}

			if (oldSceneName == "Kitchen" && sceneName == "Floor") {
				((FloorController)newScene).SetSlidInStart();
			} else if (oldSceneName == "Floor" && sceneName == "Kitchen") {
				((KitchenController)newScene).SetSlidInStart();
			}

			if( AppInitialize.authorized ){
				if( m_IsSceneLoaduserGetEnd == false ){
					// Waits frame by frame until StartUserGet marks the fetch finished.
					for( ;; ){
						if( m_IsSceneLoaduserGetEnd ){
							break;
						}
						yield return 0;
					}
				}
			}

			// Reset through the property just before Load, so any failure flagged during Load or
			// UnloadAssets is seen below.
			IsErrorChangeScene = false;

			yield return newScene.Load(request);
			yield return SyGlobal.BeginCoroutine(UnloadAssets());
			// On success the scene becomes current before its load animation, and touch returns
			// only after it; on failure the new scene is dropped from the cache unless reloading,
			// and loading stays set.
			if (!isErrorChangeScene) {
				loading = false;
				currentScene = newScene;
				_currentSceneName = sceneName;
				yield return newScene.LoadAnimation();
				touchEnabled = true;
			} else {
				if (!isReloadSceneEnable) {
					GameObject.Destroy(newScene.gameObject);
					cachedScenes.Remove(sceneName);
				}
				currentScene = null;
				currentSceneName = string.Empty;
			}
			// この後裏で色々ロード走る処理があるので少し遅らせる
			GCRunner.SetCGEnableDelay(1);
		}

		/// <summary>
		/// Waits for the given instruction, then runs finish.
		/// </summary>
		protected IEnumerator CallRoutine(YieldInstruction routine, Action finish)
		{
			yield return routine;
			finish();
		}

		/// <summary>
		/// シーンの登録
		/// </summary>
		/// <param name="scene">登録するシーン</param>
		public void RegistScene(SceneController scene)
		{
			// Filed under the name in status; PrepareScene always marks additive loads as
			// preloads, so only a registration made with a fresh status becomes current here.
			cachedScenes[status.SceneName] = scene;
			// プリロードの場合は表示状態にしない。
			if (status.IsPreload) {
				scene.gameObject.SetActive(false);
			} else {
				currentScene = scene;
			}
		}

		public IEnumerator PrepareScene(string sceneName, bool isSceneCache)
		{
			var f = true;
			// An already cached scene is not loaded again; status is set after the load starts and
			// before waiting on it, so a registration during the load uses this name.
			if (!cachedScenes.ContainsKey(sceneName)) {
				if (!Device.IsLowMemoryDevice() || isSceneCache || f) {
					var loadScene = Application.LoadLevelAdditiveAsync(sceneName);
					status.IsPreload = true;
					status.SceneName = sceneName;
					yield return loadScene;
				}
				else {
					Application.LoadLevel("Empty");
					Application.LoadLevel(sceneName);
					status.IsPreload = true;
					status.SceneName = sceneName;
					yield return 0;
				}
			}
		}

		/// <summary>
		/// パネルシーンの登録
		/// </summary>
		/// <param name="newPanel">登録する前面シーン</param>
		public void RegistPanel(PanelController newPanel)
		{
			currentPanel = newPanel;
		}

		/// <summary>
		/// The history records the panel at once, before the transition coroutine finishes.
		/// </summary>
		public void LoadPanel(PanelController newPanel, App.Controller.ControllerRequest request = null)
		{
			if (currentPanel != null) {
				SyGlobal.BeginCoroutine(TransitPanel(currentPanel, newPanel, request));
			} else {
				SyGlobal.BeginCoroutine(LoadPanelRoutine(newPanel, request));
			}
			Global.History.PushPanelScene(newPanel, request);
		}

		public IEnumerator LoadPanelRoutine(PanelController newPanel, ControllerRequest request = null)
		{
			yield return newPanel.Load(request);
			yield return newPanel.LoadAnimation();
		}

		protected IEnumerator TransitPanel(PanelController oldScene, PanelController newScene, ControllerRequest request)
		{
			// The old panel unloads, the new one loads, both animations run together, and the old
			// panel is hidden last.
			yield return oldScene.Unload();
			yield return newScene.Load(request);
			yield return SyGlobal.MultiCoroutine(oldScene.UnloadAnimation(), newScene.LoadAnimation());
			oldScene.gameObject.SetActive(false);
		}

		/// <summary>
		/// ダイアログシーンを登録
		/// </summary>
		public GameObject InstantiateDialog(GameObject dialogPrefab, ControllerRequest request = null, GameObject parent = null, Action onLoaded = null)
		{
			// Reuses the cached instance for the prefab's name and starts its load without waiting
			// for it.
			var newDialog = InstantiateNewDialog(dialogPrefab, parent);
			LoadDialog(newDialog.GetComponent<DialogController>(), request, onLoaded);
			return newDialog;
		}

		public IEnumerator InstantiateDialogModal(GameObject dialogPrefab, ControllerRequest request = null, GameObject parent = null, Action<DialogController> callback = null, string layerName = null)
		{
			var newDialog = InstantiateNewDialog(dialogPrefab, parent, layerName);
			var controller = newDialog.GetComponent<DialogController>();
			yield return SyGlobal.BeginCoroutine(CallLoadDialog(controller, request));
			// Waits until the dialog is hidden or destroyed; the callback runs only if the dialog
			// object still exists.
			while (newDialog != null && newDialog.activeSelf) {
				yield return 0;
			}
			if (callback != null && newDialog != null) {
				callback(controller);
			}
		}

		protected GameObject InstantiateNewDialog(GameObject dialogPrefab, GameObject parent = null, string layerName = null)
		{
			// The prefab name is the cache key, so one instance exists per name; an entry whose
			// object was destroyed is replaced.
			var key = dialogPrefab.name;
			var isCache = cachedDialogs.ContainsKey(key);
			if (!isCache || cachedDialogs[key] == null) {
				if (parent == null) {
					if (currentScene == null) {
						return null;
					}
					// Without a parent, the dialog goes under the UIRoot of the current scene, and
					// nothing is created when no scene is current.
					parent = currentScene.GetComponentInChildren<UIRoot>().gameObject;
				}
				// The prefab is deactivated before cloning, so the copy starts inactive; the
				// prefab itself stays inactive afterwards.
				dialogPrefab.SetActive(false);
				var dialog = NGUITools.AddChild(parent, dialogPrefab);
				if (!string.IsNullOrEmpty(layerName)) {
					dialog.layer = LayerMask.NameToLayer(layerName);
				} else {
					dialog.layer = dialogPrefab.layer;
				}

				if (!isCache) {
					cachedDialogs.Add(key, dialog);
				}
				else {
					cachedDialogs[key] = dialog;
				}
			}
			return cachedDialogs[key];
		}

		public void LoadDialog(DialogController controller, ControllerRequest request = null, Action onLoaded = null)
		{
			SyGlobal.BeginCoroutine(CallLoadDialog(controller, request, onLoaded));
		}

		public IEnumerator LoadDialogModel<T>(T controller, ControllerRequest request = null) where T : DialogController
		{
			// Ignored while a scene is loading; otherwise waits until the dialog is hidden or
			// destroyed.
			if (loading)
				yield break;

			yield return SyGlobal.BeginCoroutine(CallLoadDialog(controller, request));
			while (controller != null && controller.gameObject.activeSelf) {
				yield return 0;
			}
		}

		protected IEnumerator CallLoadDialog(DialogController controller, ControllerRequest request = null, Action onLoaded = null)
		{
			// Touch stays off through the dialog's load and load animation; onLoaded runs only
			// after both.
			touchEnabled = false;
			yield return controller.Load(request);
			yield return controller.LoadAnimation();
			touchEnabled = true;
			if (onLoaded != null) {
				onLoaded();
			}
		}

		/// <summary>
		///  指定されたダイアログを破棄する
		/// </summary>
		/// <param name="controller">閉じるダイアログのコントローラ</param>
		public void CloseDialog(DialogController controller)
		{
			// One coroutine plays the unload steps and hides the dialog, while the other polls
			// each fixed update until it is hidden or destroyed and then turns touch back on.
			touchEnabled = false;
			SyGlobal.BeginCoroutine(WaitCloseDialog(controller));
			SyGlobal.BeginCoroutine(CallCloseDialog(controller));
		}

		public void CloseAndInstantiateDialog(DialogController controller, GameObject dialogPrefab, ControllerRequest request = null, GameObject parent = null)
		{
			SyGlobal.BeginCoroutine(CloseAndInstantiateRoutine(controller, dialogPrefab, request, parent));
		}

		public IEnumerator CloseAndInstantiateRoutine(DialogController controller, GameObject dialogPrefab, ControllerRequest request = null, GameObject parent = null)
		{
			CloseDialog(controller);
			// Waits a fixed 0.2 seconds after the close begins, not until it finishes, before
			// opening the next dialog.
			yield return new WaitForSeconds(0.2f);
			InstantiateDialog(dialogPrefab, request, parent);
		}

		protected IEnumerator CallCloseDialog(DialogController controller)
		{
			yield return controller.Unload();
			yield return controller.UnloadAnimation();
			controller.gameObject.SetActive(false);
		}

		protected IEnumerator WaitCloseDialog(DialogController controller)
		{
			var go = controller.gameObject;
			while (go != null && go.activeSelf) {
				yield return new WaitForFixedUpdate();
			}
			touchEnabled = true;
		}

		public bool TouchEnabled()
		{
			return touchEnabled;
		}

		public void SetTouchEnabled(bool f)
		{
			touchEnabled = f;
		}

		public string GetCurrentSceneName()
		{
			// Name of the last scene that finished loading, not the target LoadScene last
			// accepted.
			return _currentSceneName;
		}

#region ユーザ取得処理


		/// <summary>
		/// False while StartUserGet runs; LoadSceneRoutine waits on it before loading the new
		/// scene.
		/// </summary>
		private bool m_IsSceneLoaduserGetEnd = false;

		/// <summary>
		/// ユーザー取得(/user/get)
		/// </summary>
		public IEnumerator StartUserGet()
		{
			// Cleared first so a waiting LoadSceneRoutine blocks until the request and timestamp
			// update are done.
			m_IsSceneLoaduserGetEnd = false;
			yield return SyGlobal.BeginCoroutine( Global.UserService.RequestOwnUser() );
			MyController.UpdateLastUserGetTime();
			m_IsSceneLoaduserGetEnd = true;
		}


#endregion


		//==============================
		/**
		 * ダイアログ表示状態にあるかチェック
		 * 
		 * @param   None
		 * @return  bool
		 */
		//==============================
		public bool IsDialogShow()
		{
			foreach( var dialogdata in this.cachedDialogs )
			{
				// True as soon as any cached dialog still exists and is active.
				if( this.cachedDialogs[dialogdata.Key] != null && dialogdata.Value.activeSelf ){
					return true;
				}
			}
			
			return false;
		}

		public SceneController GetCurrentScene()
		{
			return this.currentScene;
		}

		/**
		 * タップログを送信する
		 * 
		 * @param	string			_src		遷移元のパス（遷移元がない時は空文字列やnull）
		 * @param	string			_dst		遷移先のパス
		 */
		public void SendTapActionLog(string src, string dst)
		{
			IActionLogService _actionLogService;
			_actionLogService = Sollevik.Service.GetService<IActionLogService>();

			// Tap操作
			_actionLogService.LogTap(src, dst);
		}


#region User_Get_Check
		/**
		 * シーン切替時にユーザ取得するかチェック
		 * 
		 * @param	string		シーン名
		 * @return	ユーザ取得を行う　true
		 */
		public bool IsNeedUserGet( string sceneName )
		{
			// Checks in order: no own user, a failed earlier reload, then MyController's own rule;
			// after that the listed scenes skip the fetch, and any other name such as
			// "Maintenance" requires it.
			if( Global.UserService.OwnUser == null ){
				return true;
			}

			if( Global.UserService.IsErrorReloadOwnUser ){
				// ユーザ取得に失敗しているのでリトライ
				return true;
			}

			if( MyController.CheckUserGet(sceneName) ){
				return true;
			}

			if( sceneName == "Floor" || sceneName == "Kitchen" || sceneName == "My" ||
				sceneName == "Shop" || sceneName == "ShopAvatar" || sceneName == "ShopInterior" || sceneName == "Closet" || sceneName == "DecoRoomEdit" ||
				sceneName == "Bbs" || sceneName == "Gacha" || sceneName == "KitchenOther" || sceneName == "MyOther" || sceneName == "SettingMenu" || sceneName == "FriendList" || sceneName == "History" ||
				sceneName == "SocialFeed" || sceneName == "SocialFeedOther" ){
				return false;
			}

			return true;
		}
#endregion
		
#region ReleaseCachedScene

		/**
		 * キャッシュされたSceneの解放
		 * 
		 * ※低メモリ端末ではキャッシュせず、Sceneを破棄する。
		 */
		public IEnumerator ReleaseCachedScene()
		{
			// キャッシュすることが可能なデバイス以外ではキャッシュSceneの解放を行う。
			if( !Device.IsLowMemoryDevice() ){
				yield break;
			}

			var delLIst = new List<string>();
			foreach (var kv in this.cachedScenes) {
				// 現在のシーンは解放しない
				if (kv.Key == this.GetCurrentSceneName() ){
					continue;
				}
				if (kv.Key == "Floor" || kv.Key == "Kitchen") {
					GameObject.Destroy(kv.Value.gameObject);
					delLIst.Add(kv.Key);
				}
			}
			foreach (var delKey in delLIst) {
				this.cachedScenes.Remove(delKey);
			}

			yield return SyGlobal.BeginCoroutine( UnloadAssets() );
		}
#endregion

		public void RemoveDialog(GameObject target)
		{
			// Looks up by the target's name, so it destroys whichever cached instance holds that
			// name.
			if (this.cachedDialogs.ContainsKey(target.name)) {
				UnityEngine.Object.Destroy(this.cachedDialogs[target.name].gameObject);
				this.cachedDialogs.Remove(target.name);
			}
		}

		public void ReleaseCacheByKey(string key)
		{
			SceneController _ctrl;
			// Destroys and forgets the cached scene for this key; an unknown key is ignored.
			if(this.cachedScenes.TryGetValue(key, out _ctrl))
			{
				GameObject.Destroy(_ctrl.gameObject);
				this.cachedScenes.Remove(key);
			}
		}
	}
}
