/*
 * Drives the title scene: boots the app and the FB SDK, loads configuration and masters in OnLoad,
 * and then either shows the start buttons or runs a data-migration dialog flow. The migration flow
 * is a state machine: Migration loops over the shared `migration` field, and each step coroutine
 * shows one modal dialog whose callback writes the next state, until Exit. `backProcess` and
 * `showUrl` let the web-view step return to whichever step opened it. Go and Resume carry a
 * started game into the next scene, after the terms check, loading and tutorial progress;
 * ConfirmInherit lets a player log in with an inheritance code and then re-enters Go or the
 * migration flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using App.Model;
using App.Service;
using App.UnityWrap;
using App.View.Common;
using App.Controller.Common;
using Sy;
using App.Util;
using App.View.Top;

namespace App.Controller
{
	public class TopController : SceneController
	{
		private const string PAYBACK_URL = "/webview/payback/top";
		private const string TRIAL_URL   = "/webview/migration/trial";
		/// <summary>
		/// Number of migration requests MigrationExecute sends before it gives up; each failed
		/// attempt is followed by a DELAY-second wait.
		/// </summary>
		private const int RETRY = 3;
		private const int DELAY = 5;

		private const string MAIL_TO    = "support@contact.example";
		private const string MAIL_TITLE = "データ移行の障害について";
		private const string MAIL_BODY  = "データの移行が完了できません\n-----------\n以下は、消さないでください\nuid:{0}";

		private const int TAG_AVATAR = 1430406000;

		[SerializeField] protected GameObject       loadingBar;
		[SerializeField] protected GameObject       loadingText;
		[SerializeField] protected GameObject       screenMask;
		[SerializeField] protected DialogController loginController;

		[SerializeField] protected GameObject tips     = null;
		[SerializeField] protected UnityEngine.UI.Text tipsLabel = null;

		[SerializeField] protected WebImageView logoImage = null;
		[SerializeField] protected GameObject   termConfirmDialog = null;

		[SerializeField] protected GameObject   uiRoot;

		[SerializeField] protected GameObject[] loginButtons;
		[SerializeField] protected GameObject   InheritSelectDialogController = null;
		[SerializeField] protected GameObject   InheritDialogController = null;

		[SerializeField] protected GameObject   refundDialog = null;

		[SerializeField] protected BoxCollider[]   buttonColliders;

		[SerializeField] private UILabel version;

		[SerializeField] protected ScreenMaskView screenMaskView;

		[SerializeField] private CriManaPlayer       mplayer;
		[SerializeField] private OpeningMovieView    movieView;
		[SerializeField] protected App.Util.TutorialLoader tutorialLoader = null;

		/// <summary>
		/// Debug-only map of API label to domain, filled by GetApis; null means the selector in
		/// OnGUI is hidden.
		/// </summary>
		private Dictionary<string, string> apis;

		[SerializeField] protected MigrationDetailDialogController  migrationDetailDialog;
		[SerializeField] protected MigrationSelectDialogController  migrationConfirmDialog;
		[SerializeField] protected MigrationSelectDialogController  newGameConfirmDialog;
		[SerializeField] protected MigrationInfoDialogController    migrationInfoDialog;
		[SerializeField] protected ReplayGameConfirmDialogController replayGameConfirmDialogController;
		[SerializeField] protected CommonWebViewDialogController    webView;

		/// <summary>
		/// Current step of the migration state machine; the Migration loop reads it and the dialog
		/// callbacks overwrite it.
		/// </summary>
		private MigrationProcess     migration;
		private MigrationService.MigrationInfo migrationInfo;
		/// <summary>
		/// Step that MigrationWebView returns to once the web view closes; set by BrowsePayback and
		/// MigrationFinish.
		/// </summary>
		private MigrationProcess backProcess;
		private string           showUrl;

		protected Tips TipsModel = new Tips();

		/** チュートリアルサービス **/
		private TutorialService tutorialService = new TutorialService();

		/// <summary>
		/// Starts true, so SetActiveButtons treats the player as a guest until OnLoad copies
		/// AppInitialize.isGuest.
		/// </summary>
		protected bool isGuest = true;

		/// <summary>
		/// Steps of the migration flow; Exit ends the Migration loop, and Detail is 0, which
		/// NewGameConfirm compares against.
		/// </summary>
		protected enum MigrationProcess : int
		{
			Detail = 0,
			Confirm,
			Term,
			Execute,
			Finish,
			New,
			NewConfirm,
			Admit,
			Exit,
			WebView,
		}

		/// <summary>
		/// Boots the app first, then initialises the FB SDK with the release or debug app id; if
		/// the SDK is already initialised, the completion handler runs at once.
		/// </summary>
		public override void Awake()
		{
			base.Awake();
			AppInitialize.Boot();
            
			string appID = "YOUR_FACEBOOK_APP_ID";
			
			if(UnityEngine.Debug.isDebugBuild){
				appID = "YOUR_FACEBOOK_DEBUG_APP_ID";
			}
			
			if (!FB.IsInitialized)
			{
				FB.Init(OnInitFacebookComplete, appID: appID, cookie:true, logging:true, status:true, xfbml:false, frictionlessRequests:true );
			}
			else
			{
				OnInitFacebookComplete();
			}
		}

		/// <summary>
		/// Logs a failure and stops if initialisation did not succeed; otherwise it logs the login
		/// state and reports an app activation.
		/// </summary>
		void OnInitFacebookComplete()
		{
			if(!FB.IsInitialized)
			{
				UnityEngine.Debug.LogError("FB.Init failed");
				return;
			}
			
			UnityEngine.Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
			
			FB.ActivateApp();
        }

		/// <summary>
		/// Runs the load only once: PrepareLoad, then Load, then LoadAnimation, one after another,
		/// and skipped when loadCalled is already set.
		/// </summary>
		public override IEnumerator Start()
		{
			if (!this.loadCalled)
			{
				yield return PrepareLoad();
				yield return Load (null, true, false);
				yield return LoadAnimation();

			}
		}

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// Button colliders stay off until the end of OnLoad; every early exit below leaves
			// them disabled.
			SetButtonCollidersEnable(false);
			tipsLabel.gameObject.SetActive(false);
			movieView.gameObject.SetActive(false);

			version.text = "ver." + SyServerConfig.CurrentAppVersion;

			Global.TipsService.LoadTipsByConfig();

			bool isChangeMasterVersion = request.Get<bool>("IsChangeMasterVersion");
			bool showButton = !isChangeMasterVersion;
			// On a master-version change, the buttons stay hidden and the master reload is handed
			// to the inherited loadAnimationCompleted hook instead of the normal
			// initialise-and-BGM path.
			if(isChangeMasterVersion)
			{
				loadingText.SetActive(true);
				loadAnimationCompleted = ReloadNewVersionMaster;
				yield return SyServerConfig.Initialize();
			}
			else{
				yield return AppInitialize.Initialize();
				yield return AppInitialize.Initialize();
				SoundManager.PlayBGM("BGM_001");
			}


			// A server flag decides whether the refund dialog is shown; this branch ends OnLoad,
			// so no buttons, fade or migration check follow.
			if (!SyAnalyticsManager.IsNotRakutenApp()
			    && SyServerConfig.RakutenCoinRefundDialog) { // 楽天がIDFAを取得してくれずに返戻訴求が出来ていない為、一時的にサーバー設定で対応
				yield return StartCoroutine(RakutenFinish()); // ドッグイヤーより楽天レシートが申請されていれば、移行成功時に返戻訴求を行う
				yield break;
			}
			// Without authorisation, OnLoad ends here with the buttons and colliders still in
			// their disabled state.
			if (!AppInitialize.authorized)
			{
				yield break;
			}

			isGuest = AppInitialize.isGuest;
			// Publishes guest state, uid and movie size to the Dispatcher before the buttons are
			// shown.
			Dispatcher.Set("IsGuest", isGuest);
			Dispatcher.Set("Uid", GameConfig.uid);
			Dispatcher.Set("movieWidth",  (int)mplayer.width);
			Dispatcher.Set("movieHeight", (int)mplayer.height);
			Dispatcher.Notify();

		    SetActiveButtons(showButton);
		    HideTips();

		    yield return StartCoroutine(screenMaskView.Fade());
		    screenMask.SetActive(false);

			if(isGuest){
                yield return StartCoroutine(PlayOpeningMovie());
                yield return StartCoroutine(tutorialService.RequestStepDone ("movie"));
            }

			if (SyServerConfig.IsLowVersion) {
				yield return SyGlobal.BeginCoroutine (SySingleton<ErrorManager>.GetInstance ().ShowAppVersionUpDialog (), false);
			}

			// When SyCert.IsMigration is false, the migration flow runs from its Detail step
			// before the buttons become usable.
			if (!SyCert.IsMigration) {
				yield return StartCoroutine(Migration(MigrationProcess.Detail));
			}

			SetButtonCollidersEnable(true);
			StartCoroutine(UpdateTips());
		}
		/// <summary>
		/// Reloads only the masters whose version changed, records the new versions, and then
		/// continues into the next scene through Resume.
		/// </summary>
		IEnumerator ReloadNewVersionMaster()
		{
			// A low-version client stops here, before any reload, with loadingText still showing.
			if (SyServerConfig.IsLowVersion) {
				yield break;
			}
			if(Global.VersionManager.IsChangeAudioVersion)
			{
				yield return StartCoroutine(SoundManager.Reconfigure());
			}
			if(Global.VersionManager.IsChangeAvatarVersion)
			{
				yield return StartCoroutine(Global.AvatarMasterService.RequestAvatarMaster());
			}
			if(Global.VersionManager.IsChangeInteriorVersion)
			{
				InteriorItemService.UseCache = false;
				yield return StartCoroutine(Global.InteriorItemService.InitializeInteriorMaster());
			}
			if(Global.VersionManager.IsChangeShopVersion)
			{
				yield return StartCoroutine(Global.ShopMasterService.RequestShopMaster());
			}
			if(Global.VersionManager.IsChangeFoodVersion)
			{
				yield return StartCoroutine(Global.FoodMasterService.RequestFoodMaster());
			}
			if(Global.VersionManager.IsChangeFeatureVersion)
			{
				yield return StartCoroutine(Global.MasterService.RequestAll());
			}
			// Runs after every reload above, so the stored versions are only updated once those
			// masters have been fetched.
			Global.VersionManager.CopyFromServerConfig();
			loadingText.SetActive(false);
			Resume();
		}

		/// <summary>
		/// Waits until the tips panel is shown, then replaces its text with a fresh tip every 6
		/// seconds for as long as the panel stays active.
		/// </summary>
		protected IEnumerator UpdateTips()
		{
			while(!tips.activeSelf){
				yield return null;
			}

			while(tips.activeSelf){
				yield return new WaitForSeconds(6);
				TipsModel.Initialize();
				tipsLabel.text = TipsModel.GetTipsOne();
			}
		}

		/// <summary>
		/// Picks one tip and shows it together with the loading bar; Go calls this before
		/// AppInitialize.Load.
		/// </summary>
		protected void  ShowTipsAndLoadingBar() {
			TipsModel.Initialize();
			tipsLabel.text = TipsModel.GetTipsOne();
			tips.SetActive(true);
			tipsLabel.gameObject.SetActive(true);
			loadingBar.SetActive(true);
		}

		protected void HideTips() {
			loadingBar.SetActive(false);
			tips.SetActive(false);
		}

		// ----- オープニングムービー -----

        private IEnumerator PlayOpeningMovie() {
            yield break;
		}

		public IEnumerator SkipMovie()
		{
			mplayer.Stop();
			yield return null;
		}





		// ----- ログイン関連 -----

		// 開始ボタンが押されたとき
		public IEnumerator Go() {
			// Hides every login button so the start cannot be pressed twice while terms and
			// loading are in progress.
			SetActiveButtons(false);
			// 初回 or 未ログインユーザの折には同意ダイアログ表示
			Boolean termChecked = false;
			// The terms status arrives through a callback; either the success or the error handler
			// sets termChecked, and the loop below polls it each fixed update.
			Sollevik.Service.GetService<Sollevik.ITermsService>().GetStatus( (Sollevik.Terms terms) => {
				Global.Terms = terms;
				termChecked = true;
			},(Sollevik.Error error) => {
				termChecked = true;
			});
			while(!termChecked)
			{
				yield return new WaitForFixedUpdate();
			}
			// Null or unaccepted terms open the terms dialog.
			if(Global.Terms == null || (Global.Terms != null && !Global.Terms.App))
			{
				yield return StartCoroutine(
					Global.SceneManager.InstantiateDialogModal(
						termConfirmDialog,
						null,
						uiRoot,
						null,
						null
						)
					);
			}
			// Checked again after the dialog closes: if terms are still missing or unaccepted, the
			// buttons come back and the start is abandoned.
			if(Global.Terms == null || (Global.Terms != null && !Global.Terms.App))
			{
				SetActiveButtons(true);
				yield break;
			}

			ShowTipsAndLoadingBar ();

			yield return AppInitialize.Load ();

			App.Controller.Floor.FloorController.SetSaleCache(null); // 本読み込み時に本が出たらイベント促すので、ここでセールキャッシュを落とす. 他に副作用あるかも

			// チュートリアル進行状況があればyield return
			if(Global.UserService.OwnUser.IsOpen() == false){
				yield return StartCoroutine(tutorialService.RequestProgress());
			}

			loadingBar.SetActive (false);
			Resume();
		}

		// 引き継ぎボタンが押されたとき
		public IEnumerator Inherit()
		{
			yield return StartCoroutine(ConfirmInherit());
		}

		/// <summary>
		/// Picks the next scene and loads it. An open user goes to a saved resume scene or "My";
		/// any other user goes to the scene stored in tutorial progress.
		/// </summary>
		private void Resume() {
			// 復旧処理
			String scene;
			ControllerRequest req = ControllerRequest.Create();
			if (Global.UserService.OwnUser.IsOpen()){
				// The resume keys are deleted and saved as soon as they are read, so a saved scene
				// is used only once.
				if (Sy.SyPlayerPrefs.Has("IsResume")) {
					scene = Sy.SyPlayerPrefs.GetString("ResumeScene", "My");
					req.Set("Uid", Sy.SyPlayerPrefs.GetInt("ResumeUid", 0));

    				Sy.SyPlayerPrefs.Delete("IsResume");
    				Sy.SyPlayerPrefs.Delete("ResumeScene");
    				Sy.SyPlayerPrefs.Delete("ResumeUid");
    				Sy.SyPlayerPrefs.Save();

					// An empty saved scene, "Top", or any name starting with "Tutorial" is
					// replaced by "My"; for example, a saved "Tutorial2" leads to "My".
					if(string.IsNullOrEmpty(scene) || (scene == "Top") || (Regex.IsMatch(scene, "^Tutorial"))) {
						scene = "My";
					}
				} else {
					scene = "My";
				}
                tutorialLoader.DestroyObject();
			} else {
				if(tutorialService.tutorialProgress != null){
					scene = tutorialService.tutorialProgress.scene;
					StartCoroutine(tutorialService.RequestStepDone("load"));
                    TutorialLoader.StartDownload();
				} else {
					App.UnityWrap.Debug.LogError("tutorial progress is null.");
					return;
				}
			}

			SoundManager.ReleaseTopAudio();

			Global.SceneManager.LoadScene(scene, req);
		}

		#region Logo
		/// <summary>
		/// Requests the logo URL and repaints the image only when a logoImage is assigned.
		/// </summary>
		private IEnumerator LoadLogoImage()
		{
			TopService topService = new TopService();
			yield return StartCoroutine(topService.RequestLogo());

			if(logoImage != null){
				logoImage.ImageUrl = topService.logoImageUrl;
				logoImage.Repaint();
			}
		}
		#endregion

		#region   デバッグ用
		/// <summary>
		/// When activating, it skips "Continue" for a guest and "NewGame" for a returning player,
		/// so each sees one of the two. When deactivating, every button is hidden.
		/// </summary>
		private void SetActiveButtons(bool active) {
			foreach(var button in loginButtons) {
				if(active && ((isGuest && button.name == "Continue") || (!isGuest && button.name == "NewGame"))) {
					continue;
				}
				button.SetActive(active);
			}
		}

		/// <summary>
		/// Debug overlay, drawn only in debug builds after authorisation: the terms and guest
		/// state, test buttons, and an API switcher.
		/// </summary>
		void OnGUI()
		{
			if (!UnityEngine.Debug.isDebugBuild || !AppInitialize.authorized) {
				return;
			}

			Boolean isTerm = (Global.Terms != null ? Global.Terms.App : false);
			int x = 10;
			int y = 30;

			GUI.TextField(new Rect(x, y, 100, 50), string.Format("isTerm:{0}\nisGuest:{1}", isTerm.ToString(), isGuest));
			x += 110;
			if (GUI.Button(new Rect(x, y, 140, 50), "PlayOpeningMovie"))
			{
				StartCoroutine(PlayOpeningMovie());
			}

			x += 150;
			if (GUI.Button(new Rect(x, y, 140, 50), "ShowTermConfirm"))
			{
				StartCoroutine(Global.SceneManager.InstantiateDialogModal(
					termConfirmDialog,
					null,
					uiRoot,
					null,
					null
				));
			}

			x = 120;
			y = 90;
			if (GUI.Button(new Rect(x, y, 110, 40), "Reset User"))
			{
				StartCoroutine(ResetUser());
			}

			x += 120;
			if (GUI.Button(new Rect(x, y, 110, 40), "Reset Prefs"))
			{
				SecuredPlayerPrefs.DeleteAll();
			}

			x += 120;
			if (GUI.Button(new Rect(x, y, 110, 40), "Change API"))
			{
				if (this.apis == null) {
					StartCoroutine( GetApis() );
				} else {
					this.apis = null;
				}
			}
			// Lists each known API domain and marks the current one with asterisks; choosing one
			// stores it as DomainApp and quits the app.
			if (this.apis != null) {
				Rect baseRect       = new Rect(x, 140, 110, 40);
				Rect currentRect    = baseRect;
				foreach(KeyValuePair<string, string> pair in this.apis) {
					string label = pair.Key;
					if (Sy.SyConfig.DomainApp == pair.Value) {
						label = "*** " + label + " ***";
					}
					if (GUI.Button(currentRect, label)) {
						Sy.SyConfig.DomainApp = pair.Value;
						Application.Quit();
					}
					currentRect.y += 40;
				}
			}

		}

		IEnumerator GetApis()
		{
			DebugApiService api = new DebugApiService();
			yield return StartCoroutine( api.GetApis() );
			this.apis = api.domains;
		}

		private IEnumerator ResetUser()
		{
			UserService user_service = new UserService();
			yield return StartCoroutine(user_service.ResetUser());
			Application.Quit();
		}
		#endregion
		#region   便利処理
		/// <summary>
		/// Turns every collider in buttonColliders on or off; an empty array does nothing.
		/// </summary>
		protected void SetButtonCollidersEnable(bool isEnabled)
		{
			if(buttonColliders.Length > 0)
			{
				foreach (BoxCollider collider in buttonColliders)
				{
					collider.enabled = isEnabled;
				}
			}
		}

		/// <summary>
		/// Fetches the diamond balances and passes them to the refund dialog with the
		/// server-provided message, button name and link, centred at the origin; with no
		/// refundDialog assigned, it does nothing.
		/// </summary>
		public IEnumerator RakutenFinish()
		{
		    if (refundDialog != null) {
				yield return StartCoroutine(Global.UserService.RequestDiamondCurrency());

				ControllerRequest req = ControllerRequest.Create(
					"Dia",        Global.UserService.DiamondCurrency.currency.ToString(),
				    "PaidDia",    Global.UserService.DiamondCurrency.paidCurrency.ToString(),
				    "FreeDia",    Global.UserService.DiamondCurrency.freeCurrency.ToString(),
				    "Message",    SyServerConfig.RakutenCoinRefundDialogMessage,
				    "ButtonName", SyServerConfig.RakutenCoinRefundDialogButtonName,
				    "LinkUrl",    SyServerConfig.RakutenCoinRefundDialogUrl
				);
				GameObject dialog = Global.SceneManager.InstantiateDialog(refundDialog, req);
				dialog.transform.localPosition = Vector3.zero;
			}
			yield break;
		}

		// 引き継ぎ処理
		protected IEnumerator Migration(MigrationProcess entry = MigrationProcess.Detail)
		{
			yield return StartCoroutine(GetMigrationInfo());

			if (this.migrationInfo == null)
			{
				yield break;
			}

			migration = entry;
			while (migration != MigrationProcess.Exit) {
				switch (migration) {
				case MigrationProcess.Detail:
					yield return StartCoroutine(MigrationDetail());
					break;
				case MigrationProcess.Confirm:
					yield return StartCoroutine(MigrationConfirm());
					break;
				case MigrationProcess.Term:
					yield return StartCoroutine(MigrationTerm());
					break;
				case MigrationProcess.Execute:
					yield return StartCoroutine(MigrationExecute());
					break;
				case MigrationProcess.Finish:
					yield return StartCoroutine(MigrationFinish());
					break;
				case MigrationProcess.New:
					yield return StartCoroutine(NewGame());
					break;
				case MigrationProcess.NewConfirm:
					yield return StartCoroutine(NewGameConfirm());
					break;
				case MigrationProcess.Admit:
					yield return StartCoroutine(NewGameAdmit());
					break;
				case MigrationProcess.WebView:
					yield return StartCoroutine(MigrationWebView());
					break;
				}
				yield return 0;
			}
		}

		// 引き継ぎ
		protected IEnumerator MigrationDetail()
		{
			// Builds the thumbnail URL from the old uid and the TAG_AVATAR value given as the ts
			// parameter.
			string imageUrl     = ServerConfig.ServerApiUrl + "/image/getthumbOld?uid=" + migrationInfo.uid + "&ts=" + TAG_AVATAR;
			ControllerRequest req    = ControllerRequest.Create(
				"image",  imageUrl
			);

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				migrationDetailDialog.gameObject,
				req,
				null,
				(dialog) => {
					bool migration = (dialog as MigrationDetailDialogController).IsSelectedMigration;
					// Choosing migration moves to Confirm; the other choice moves to New.
					this.migration = migration ? MigrationProcess.Confirm : MigrationProcess.New;
				}
			));
		}

		// 引継ぎ確認
		protected IEnumerator MigrationConfirm()
		{
			// The two placeholders receive the paid and free diamond counts from migrationInfo.
			string desc = "「ぼくのレストラン3」のデータを引き継いで\nゲームをはじめます。\n\n以下のダイヤデータにつきましては、\n「ぼくのレストラン3DX」のダイヤに\n振り替えて、ゲームを開始できます。\n\nデータを引き継ぐ前であれば、\n有料ダイヤ分を現金で払戻しを受ける事が可能です。\n現金での払戻しを受ける場合は、以下の\n「払戻しに関して」をタップしてください。\n\n有料ダイヤ数 : {0}個\n無料ダイヤ数 : {1}個";
			desc = string.Format(desc, migrationInfo.paid, migrationInfo.free);

			ControllerRequest req    = ControllerRequest.Create(
				"Text",        desc,
				"LeftButton",  new ButtonSetting("データを引き継いで\n始める",  null),
				"RightButton", new ButtonSetting("払戻しに関して", null),
				"CenterButton", new ButtonSetting("もう一度考える", null)
			);

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				migrationConfirmDialog.gameObject,
				req,
				null,
				(dialog) => {
					switch ((dialog as MigrationSelectDialogController).Selected) {
					case MigrationSelectDialogController.SelectedButton.Left:
						migration = MigrationProcess.Term;
						break;
					case MigrationSelectDialogController.SelectedButton.Right:
						// The payback button records the current step, so MigrationWebView returns
						// to Confirm after the payback page.
						BrowsePayback();
						break;
					case MigrationSelectDialogController.SelectedButton.Center:
						migration = MigrationProcess.Detail;
						break;
					}
				}
			));
		}

		// 利用登録
		protected IEnumerator MigrationTerm()
		{
			// Terms are cleared before the dialog, so a non-null value afterwards means they were
			// accepted in this dialog; otherwise the flow returns to Detail.
			Global.Terms = null;
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				termConfirmDialog,
				null,
				uiRoot,
				null,
				null
			));
			migration = (Global.Terms == null ? MigrationProcess.Detail : MigrationProcess.Execute);
		}

		// 引継ぎ実施
		protected IEnumerator MigrationExecute()
		{
			string desc = "現在、データの移行中です。\n少々お待ちください。\n\n時間を置いても、画面が切り替わらない場合は、\n以下のボタンからお問い合わせください。\n※ メーラーが起動します";

			ControllerRequest req    = ControllerRequest.Create(
				"Text",  desc,
				"Button", new ButtonSetting("お問い合わせ", MailContact),
				"Color", "btn_blue"
			);

			((MigrationInfoDialogController)migrationInfoDialog).gameObject.name = "MigrationExecute";

			// Non-modal info dialog that stays open while the requests run below; its contact
			// button opens the mail composer.
			GameObject instance = Global.SceneManager.InstantiateDialog(
				migrationInfoDialog.gameObject,
				req,
				null,
				() => { return; }
			);

			// 引継ぎ申請API実行
			MigrationService service = new MigrationService();
			// Up to RETRY attempts: ok or skip closes the info dialog and moves to Finish. Any
			// other result waits DELAY seconds, so three failures take three requests and 15
			// seconds of waiting.
			for (int index = 0;index < RETRY;++index) {
				yield return StartCoroutine(service.RequestProcess());
				switch (service.ProcessResult) {
				case ProcessStatus.ok:
				case ProcessStatus.skip:
					this.migration = MigrationProcess.Finish;
					MigrationInfoDialogController infoDialog = instance.GetComponent<MigrationInfoDialogController>();
					infoDialog.CloseDialog();
					break;
				}
				if (this.migration == MigrationProcess.Finish) {
					break;
				}
				yield return new WaitForSeconds(DELAY);
			}

			// After all attempts fail, an error dialog is shown. `migration` stays at Execute, so
			// the Migration loop runs this step again once the dialog closes.
			if (this.migration != MigrationProcess.Finish) {
				MigrationInfoDialogController infoDialog = instance.GetComponent<MigrationInfoDialogController>();
				infoDialog.CloseDialog();

				// エラーダイアログ表示
				req    = ControllerRequest.Create(
					"Text",  "エラーの為、データの移行ができませんでした。\n以下からお問い合わせください。",
					"Button", new ButtonSetting("お問い合わせ", MailContact),
					"Color", "btn_blue"
				);

				((MigrationInfoDialogController)migrationInfoDialog).gameObject.name = "MigrationError";

				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
					migrationInfoDialog.gameObject,
					req,
					null,
					null,
					null
				));
			}
		}

		// 引継ぎ完了
		protected IEnumerator MigrationFinish()
		{
			string desc = "データの移行が終わりました。\n「ぼくのレストラン3DX」をお楽しみください。";

			ControllerRequest req    = ControllerRequest.Create(
				"Text",  desc,
				"Button", new ButtonSetting("ゲームを開始", ExitMigration),
				"Color", "btn_green"
			);

			((MigrationInfoDialogController)migrationInfoDialog).gameObject.name = "MigrationFinish";
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				migrationInfoDialog.gameObject,
				req,
				null,
				(dialog) => {
					return;
				}
			));

			// Once the finish dialog closes, the trial web page is shown, and its return state is
			// Exit, which ends the loop.
			this.backProcess = MigrationProcess.Exit;
			this.migration   = MigrationProcess.WebView;
			this.showUrl     = TRIAL_URL;
		}

		/// <summary>
		/// Button callback for the finish dialog; it closes only a MigrationInfoDialogController
		/// and ignores anything else.
		/// </summary>
		protected void ExitMigration(object dialog)
		{
			MigrationInfoDialogController controller = dialog as MigrationInfoDialogController;
			if (controller == null)
			{
				return;
			}

			controller.CloseDialog();
		}

		// 新規プレイ
		protected IEnumerator NewGame()
		{
			// The two placeholders receive the paid and free diamond counts from migrationInfo.
			string desc = "新しいシェフとしてゲームをはじめます。\nダイヤデータ以外は引き継がれません。\n\n新しいシェフとしてゲームをはじめます。\nダイヤデータ以外は引き継がれません。\n\n以下のダイヤデータにつきましては、\n「ぼくのレストラン3DX」のダイヤに\n振り替えて、ゲームを開始できます。\n\nダイヤを振り替える前であれば、\n有料ダイヤ分を現金で払戻しを受ける事が可能です。\n現金での払戻しを受ける場合は、以下の\n「払戻しに関して」をタップしてください。\n\n有料ダイヤ数 : {0}個\n無料ダイヤ数 : {1}個\n\n※ チュートリアル突破後に\nダイヤの数が反映されます。";
			desc = string.Format(desc, migrationInfo.paid, migrationInfo.free);

			ControllerRequest req    = ControllerRequest.Create(
				"Text",        desc,
				"LeftButton",  new ButtonSetting("ダイヤを振り替えて\n新しく始める",  null),
				"RightButton", new ButtonSetting("払戻しに関して", null),
				"CenterButton", new ButtonSetting("もう一度考える", null)
			);

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				migrationConfirmDialog.gameObject,
				req,
				null,
				(dialog) => {
					switch ((dialog as MigrationSelectDialogController).Selected) {
					case MigrationSelectDialogController.SelectedButton.Left:
						// Left asks for a second confirmation, Right opens the payback page and
						// then returns to New, and Center goes back to Detail.
						migration = MigrationProcess.NewConfirm;
						break;
					case MigrationSelectDialogController.SelectedButton.Right:
						BrowsePayback();
						break;
					case MigrationSelectDialogController.SelectedButton.Center:
						migration = MigrationProcess.Detail;
						break;
					}
				}
			));
		}

		// 新規プレイ確認
		protected IEnumerator NewGameConfirm()
		{
			string desc = "本当に新しいシェフとしてゲームを\n開始してよろしいですか？\n\n※ ダイヤデータにつきましては、\n「ぼくのレストラン3DX」のダイヤへと\n振り替えてゲームを開始します。\n\n有料ダイヤ数 : {0}個\n無料ダイヤ数 : {1}個\n";
			desc = string.Format(desc, migrationInfo.paid, migrationInfo.free);

			ControllerRequest req    = ControllerRequest.Create(
				"Text",       desc,
				"LeftButton", new ButtonSetting("ダイヤを振り替えて\n新しく始める", null),
				"RightButton", new ButtonSetting("やっぱり考えなおす", null)
			);

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				newGameConfirmDialog.gameObject,
				req,
				null,
				(dialog) => {
					switch ((dialog as MigrationSelectDialogController).Selected) {
					case MigrationSelectDialogController.SelectedButton.Left:
						migration = MigrationProcess.Admit;
						break;
					case MigrationSelectDialogController.SelectedButton.Right:
						migration = MigrationProcess.Detail;
						break;
					}
				}
			));

			// A value of 0 is MigrationProcess.Detail, set by the reconsider button, so the terms
			// dialog is skipped and the loop shows the detail dialog again.
			if (this.migration == 0)
			{
				yield break;
			}

			// Same pattern as MigrationTerm: terms cleared, then accepted terms lead to Admit and
			// anything else falls back to Detail.
			Global.Terms = null;
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				termConfirmDialog,
				null,
				uiRoot,
				null,
				null
			));
			migration = (Global.Terms == null ? MigrationProcess.Detail : MigrationProcess.Admit);
		}

		// 新規プレイ承認
		protected IEnumerator NewGameAdmit()
		{
			// Resets the user, initialises again, logs in through SyCert and refreshes the terms,
			// in that order, before leaving the flow.
			yield return StartCoroutine(new UserService().ResetUser());

			yield return AppInitialize.Initialize();
			yield return Sy.SyCert.Login();

			AppInitialize.GetTerm();

			migration = MigrationProcess.Exit;
		}

		// 払い戻し画面閲覧
		protected void BrowsePayback()
		{
			this.backProcess = migration;

			migration = MigrationProcess.WebView;
			showUrl   = PAYBACK_URL;
		}

		// WebView
		protected IEnumerator MigrationWebView()
		{
			// The dialog is given showUrl as its path; once it closes, the state returns to the
			// step saved in backProcess.
			ControllerRequest req = ControllerRequest.Create("Path", showUrl);
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				webView.gameObject,
				req,
				null,
				null,
				null
			));
			migration = backProcess;
		}

		// お問い合わせ
		protected void MailContact(object dialog)
		{
			// Puts the old uid into the body and URI-escapes the subject and body before opening
			// the mailto link.
			string body    = string.Format(MAIL_BODY, migrationInfo.uid);
			string mailUrl = string.Format("mailto:{0}?subject={1}&body={2}", MAIL_TO, Uri.EscapeUriString(MAIL_TITLE), Uri.EscapeUriString(body));
			Application.OpenURL( mailUrl );
		}

		// 引き継ぎ確認
		protected IEnumerator ConfirmInherit()
		{
			yield return StartCoroutine(GetMigrationInfo());

			// 引継ぎ前なら引継ぎ期限日時表示
			if (migrationInfo != null && migrationInfo.status == MigrationStatus.Migration) {
				string desc = migrationInfo.close_date.ToString("yyyy/MM/dd") + "まで\n「ぼくのレストラン3」「ぼくのレストラン3DX」の\n引き継ぎコードを利用可能です。\n\n※ 「ぼくのレストラン3」で購入した有料ダイヤの払戻し\nを希望する場合は、「ぼくのレストラン3」アプリから\n手続きをお願いします。\nデータ引き継ぎ完了後は払戻しができません。";
				ControllerRequest req_ = ControllerRequest.Create(
					"Text",       desc,
					"Button",     new ButtonSetting("続ける", null),
					"Color",      "btn_green",
					"Close",      true
				);
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
					migrationInfoDialog.gameObject,
					req_,
					null,
					null,
					null
				));
			}

			ControllerRequest req    = ControllerRequest.Create(
				"NoAction",  true
			);

			bool isSuccess = false;
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
				InheritDialogController.gameObject,
				req,
				null,
				(dialog) => {
					// The inheritance dialog reports success through its InheritResult, read in
					// the close callback.
					isSuccess = (dialog as InheritLoginDialogController).InheritResult;
				}
			));
			if (!isSuccess) {
				yield break;
			}

			// Forces a fresh fetch, because the login just performed can change the account that
			// the cached info belongs to.
			yield return StartCoroutine(GetMigrationInfo(true));

			if (this.migrationInfo == null)
			{
				yield break;
			}

			// An account already on bkrs3dx starts normally through Go. Otherwise, migration
			// resumes at Detail if its status is still Migration, and at Execute in any other
			// state.
			if (this.migrationInfo.app_type == AppType.bkrs3dx) {
				yield return StartCoroutine(Go());
			} else {
				MigrationProcess entry;
				if (migrationInfo.status == MigrationStatus.Migration) {
					entry = MigrationProcess.Detail;
				} else {
					entry = MigrationProcess.Execute;
				}
				yield return StartCoroutine(Migration(entry));
			}
		}

		// 引継ぎ情報の取得
		protected IEnumerator GetMigrationInfo(bool force = false)
		{
			// Reuses the cached info unless forced; after a request, the cache takes whatever
			// MigrationService.Info holds, which may be null.
			if (!force && migrationInfo != null)
			{
				yield break;
			}
			yield return StartCoroutine(new MigrationService().RequestGet());

			migrationInfo = MigrationService.Info;
		}
		#endregion

	}
}
