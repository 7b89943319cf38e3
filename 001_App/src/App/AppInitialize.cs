/*
 * Runs startup in three stages, called in order: Boot creates the persistent managers and sound
 * once, Initialize loads the server config and logs in, and Load fetches the masters and the own
 * user. The stages share static flags: authorized gates Load, isGuest comes from the terms status,
 * and done turns true only after every Load step has finished. Initialize and Load return
 * YieldInstructions from SyGlobal.BeginCoroutine, so a caller can yield on them. The platform
 * login and the terms query are callback APIs, each turned into a coroutine by polling a finished
 * flag once per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sy;
using App.Util;
using App.Controller.Common;

namespace App
{
	/// <summary>
	/// 起動処理。Boot（一度だけ）→ Initialize（サーバー設定とログイン）→ Load（マスターとユーザー）
	/// </summary>
	public class AppInitialize
	{
		// 読み込み中のAPIの数だけ積まれる。各サービスがリクエスト前に積み、応答後に降ろす
		public static Queue<string> apiWaitQueue = new Queue<string>();

		/// <summary>
		/// Only Boot sets this, so a second Boot call returns at once.
		/// </summary>
		public static bool Booted { get; private set; }

		// ゲームサーバーにログインできたか
		public static bool authorized = false;

		// 規約に同意していない（まだ遊び始めていない）ユーザー
		public static bool isGuest = true;

		// Loadが終わり、各シーンが読み込みを始めてよい
		public static bool done = false;

		// Topを通らずに別のシーンから起動した（エディタでの確認用）
		public static bool isInitStartOtherScene = false;

		public static void Boot()
		{
			if (Booted) {
				return;
			}
			Booted = true;

			// シーンをまたいで使うマネージャーを先に作っておく
			var timerManager = Global.TimerManager;
			var cacheManager = Global.CacheManager;

			SoundManager.Initialize();
		}

		public static YieldInstruction Initialize()
		{
			return SyGlobal.BeginCoroutine(InitializeRoutine(), false);
		}

		private static IEnumerator InitializeRoutine()
		{
			yield return SyServerConfig.Initialize();

			// ゲームサーバーへのログインにはプラットフォームのセッションを使う
			if (Global.bridgeSession == null) {
				// The result of a fresh platform login is not checked here; SyCert.Login below
				// runs whether or not it worked.
				yield return SyGlobal.BeginCoroutine(BridgeLogin(null), true);
			}
			yield return SyCert.Login();

			// After a failed login the routine ends here, so isGuest keeps its earlier value (true
			// at start) and the terms are not fetched.
			authorized = SyCert.IsLogined();
			if (!authorized) {
				yield break;
			}

			yield return SyGlobal.BeginCoroutine(GetTermRoutine(), true);
			// A user counts as a guest when the terms could not be read (null) or App is false.
			isGuest = (Global.Terms == null || !Global.Terms.App);
		}

		/// <summary>
		/// マスターとユーザーデータを読み込む
		/// </summary>
		public static YieldInstruction Load()
		{
			return SyGlobal.BeginCoroutine(LoadRoutine(), false);
		}

		private static IEnumerator LoadRoutine()
		{
			// Without a login every request would fail, so nothing is loaded and done stays false.
			if (!authorized) {
				yield break;
			}

			// バージョン管理されているマスター（TopController.ReloadNewVersionMaster と同じもの）
			yield return SyGlobal.BeginCoroutine(SoundManager.Configure(), true);
			yield return SyGlobal.BeginCoroutine(Global.AvatarMasterService.RequestAvatarMaster(), true);
			yield return SyGlobal.BeginCoroutine(Global.InteriorItemService.InitializeInteriorMaster(), true);
			yield return SyGlobal.BeginCoroutine(Global.ShopMasterService.RequestShopMaster(), true);
			yield return SyGlobal.BeginCoroutine(Global.FoodMasterService.RequestFoodMaster(), true);
			yield return SyGlobal.BeginCoroutine(Global.MasterService.RequestAll(), true);
			Global.VersionManager.CopyFromServerConfig();
			yield return SyGlobal.BeginCoroutine(Global.IceBoxService.RequestGetMaster(), true);

			// ユーザー（レシピ・家具・アイテムも合わせて読まれる）
			Global.UserService.ReloadOwnUser = true;
			yield return SyGlobal.BeginCoroutine(Global.UserService.RequestOwnUser(), true);
			// ダウンロードするアセットの一覧（SyResources とリソース再取得が読む）
			if (!Sy.Util.SyAssetBundle.GetInstance().IsInitialized) {
				Sy.Util.SyAssetBundle.GetInstance().Initialize();
			}
			// 通知設定（設定画面と通知の可否が読む）
			yield return SyGlobal.BeginCoroutine(Global.SettingNoticeService.Initialize(), true);
			// 機能紹介の未読（各画面が TutorialFuncManager に尋ねる）。画像は待たずに先読みする
			yield return SyGlobal.BeginCoroutine(Global.TutorialFuncService.RequestLoad(), true);
			// This call is not yielded, so done can turn true while Warmup is still running.
			SyGlobal.BeginCoroutine(TutorialFuncManager.Warmup(), true);

			done = true;
		}

		public static Sollevik.IAuthorizationService AuthorizeInterface()
		{
			return Sollevik.Service.GetService<Sollevik.IAuthorizationService>();
		}

		/// <summary>
		/// 端末でプラットフォームにログインし、セッションを Global.bridgeSession に置く
		/// </summary>
		public static IEnumerator BridgeLogin(Action<bool> onFinish)
		{
			// The callbacks write both flags, and the loop below yields once per frame until one
			// of the three callbacks has fired.
			bool finished = false;
			bool result = false;
			AuthorizeInterface().AuthorizeWithDevice(
				LanguagePlugin.CurrentLanguage(),
				(Sollevik.Session session) => {
					Global.bridgeSession = session;
					result = true;
					finished = true;
				},
				() => {
					finished = true;
				},
				(Sollevik.Error error) => {
					Debug.LogWarning("bridge login failed: " + error.Code + " " + error.Message);
					finished = true;
				});

			while (!finished) {
				yield return null;
			}
			// onFinish is optional; InitializeRoutine passes null and reads Global.bridgeSession
			// instead.
			if (onFinish != null) {
				onFinish(result);
			}
		}

		/// <summary>
		/// 規約の同意状況を取り直して Global.Terms に置く
		/// </summary>
		public static void GetTerm()
		{
			// Callers cannot wait on this one; InitializeRoutine runs GetTermRoutine directly so
			// it can wait.
			SyGlobal.BeginCoroutine(GetTermRoutine(), false);
		}

		private static IEnumerator GetTermRoutine()
		{
			bool finished = false;
			// On an error the terms already held are kept.
			Sollevik.Service.GetService<Sollevik.ITermsService>().GetStatus(
				(Sollevik.Terms terms) => {
					Global.Terms = terms;
					finished = true;
				},
				(Sollevik.Error error) => {
					finished = true;
				});

			while (!finished) {
				yield return null;
			}
		}

		/// <summary>
		/// ダウンロード時に出したローディングバーを片付ける（入れ物は隠して残す）
		/// </summary>
		public static void RemoveLoadingBarController()
		{
			LoadingBarController loadingBar = LoadingBarController.GetLoadingBarController();
			if (loadingBar == null) {
				return;
			}
			// Destroy takes effect at the end of the frame, so the children being iterated stay in
			// place during the loop; the bar object itself is kept.
			foreach (Transform item in loadingBar.transform) {
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
	}
}
