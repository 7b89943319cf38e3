/*
 * Drives the player's own restaurant screen: OnLoad fetches or reuses the restaurant data, loads
 * the room interior, sets up both avatars through Dispatcher, and waits for the avatar textures
 * and the background promotion request before it returns. When the scene's load animation ends,
 * OnLoadAnimationCompletedInit shows a series of dialogs one after another: start dash, login
 * bonuses, promotions, the story tutorial, the requested popup, and the quest-clear animation. It
 * waits for each dialog to close before the next one opens. UpdateIconList re-requests only the
 * counts for the given update type and rebuilds the icon status from the shared myrstn object.
 * Static fields keep the cached restaurant data and fetch times across scene loads, and the
 * cache-scene hooks pause and restore the screen while it is kept in memory.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Sy;
using Sy.Util;
using App;
using App.Controller.Common;
using App.Controller.Common.Rms;
using App.Controller.Kitchen;
using App.Util;
using App.Service;
using App.View;
using App.Prefs;
using App.View.My;
using App.View.My.MyIcon;
using App.View.Interior;
using App.Model.Myrstn;
using App.Model.Promotion;
using App.View.Navi;
using App.Model.Feature;
using App.View.Feature;
using App.View.Common;
using App.View.Common.Button;

namespace App.Controller.My
{
	public class MyController : MyBaseController
	{
		/// <summary>
		/// Time of the last restaurant fetch, in Time.realtimeSinceStartup seconds; -1 means never
		/// fetched. It is static, so it survives scene reloads, which lets OnLoad reuse
		/// cachedMyrstn for up to 300 seconds.
		/// </summary>
		protected static float myrstnLastGetTime = -1.0f;

		/// <summary>
		/// Set only by UpdateLastUserGetTime; CheckUserGet treats a value of zero or less as the
		/// first call.
		/// </summary>
		protected static float m_LastUserGetTime = -1f; //最終画面取得日時

		public bool IsQuestClearAnimationChecked {
			set {isQuestClearAnimationChecked = value;}
			get {return isQuestClearAnimationChecked;}
		}

		protected const bool IsReleaseUnuseTextures = true;
		private bool _isShowDialog = false;



		/// <summary>
		/// Selects which counts UpdateIconList re-requests. The values all, quest, present and
		/// thanksletter trigger requests; the others request nothing and only rebuild the icons
		/// from the current myrstn.
		/// </summary>
		protected enum IconListUpdateType
		{
			all,
			quest,
			recommend,
			bbs,
			present,
			thanksletter,
			banner,
		}

		// 依存オブジェクト.
		protected PromotionService promotionService = new PromotionService();
		protected QuestService questService = new QuestService();
		protected NoticeService noticeService = new NoticeService();
		protected InfoService infoService = new InfoService();
		protected ThanksLetterService thanksLetterService = new ThanksLetterService();

		// コントローラリクエスト.
		protected ControllerRequest request;

		[SerializeField]
		protected PromotionController promotionController;
		[SerializeField]
		protected StartdashController startdashController;
		[SerializeField]
		protected MyIconViewManager myIconViewManager;
		[SerializeField]
		protected MyPresentController presentDialog;
		[SerializeField]
		protected GameObject RmsClientPrefub;


		// ゲインマネージャ.
		[SerializeField]
		protected GainPeco gainPecoPrefab;
		[SerializeField]
		protected GainChefExp gainChefExpPrefab;

		// MyRoomの管理.
		[SerializeField]
		protected RoomInitializer roomView;

		// フォローボタン.
		[SerializeField]
		protected MenuButton menuButton;

		// インフォ情報ボタン.
		[SerializeField]
		protected GameObject footerInfoButton;

		// ログインボーナス画面.
		[SerializeField]
		protected GameObject loginDailyBonusDialog;

		// 固定ログインボーナス画面.
		[SerializeField]
		protected GameObject loginFixedBonusDialog;

		// Dialog生成位置.
		public GameObject dialogParent;

		// Dialog ドロップターゲット.
		public GameObject dropTarget;
		// Quest画面のプレファブ.
		public GameObject questDialogPrefab;

		public GameObject questboardDialogPrefab;

		public GameObject questStayDialogPrefab;

		public GameObject statusDialogPrefab;

		public PostReviewDialogController postReviewDialog;

		[SerializeField]
		private BoxCollider tapCollider;

		// プレゼント箱通知
		[SerializeField]
		protected GameObject presetBoxNavigation;

		/// <summary>
		/// Restaurant data for this load; after a fetch it is the same object as cachedMyrstn, so a
		/// change to one shows in the other.
		/// </summary>
		protected Myrstn myrstn;
		/// <summary>
		/// Shared across loads; when it is null, OnLoad fetches again no matter how much time has
		/// passed.
		/// </summary>
		protected static Myrstn cachedMyrstn;
		protected Visitor visitor;
		// ふきだし
		public GameObject profileMessageObj;

		public GameObject helpIconObj;

		protected MyIconsStatus myIconsStatus;

		// カメラのタップ対象のレイヤー
		[SerializeField]
		private LayerMask raycastLayer;

		// 指マーク画像.
		[SerializeField]
		protected GameObject fingureGesture;

		// お金表示
		[SerializeField]
		protected LoadShopCoinButton diamongButton;

		/// <summary>
		/// Taken from the request's isFirst value; UpdateIconList passes it to the icon views once
		/// and then clears it.
		/// </summary>
		private bool isFirst;
		
		//クエストボードの表示フラグ
		private bool isShowQuestBoardDialog;
		
		//ストーリークエストDTの表示フラグ
		private bool isPlayStoryQuestDT;

		[SerializeField]
		private BannerController banner;
		[SerializeField]
		private UIGrid otherIconGrid;
		[SerializeField]
		private FeatureIconView featureIcon;
		[SerializeField]
		private MyIconInfoView infoIcon;

		public IconMenuButton iconMenuButton;

		// クエストクリアアニメ.
		[SerializeField]
		protected GameObject QuestClearAnimationPrefab;

		[SerializeField]
		protected GameObject QuestboardClearAnimationPrefab;

		/// <summary>
		/// While false, Update stops toggling the finger gesture; OnUnload clears it and OnLoad
		/// sets it again.
		/// </summary>
		private bool checkGesture = true;

		/// <summary>
		/// Makes UpdateIconList hide the icon manager until its first rebuild. OnActiveCacheScene
		/// sets it again, so a reactivated scene also hides its old icons until they are rebuilt.
		/// </summary>
		private bool isFirstIconListLoad = true;

		/// <summary>
		/// Set once the scene is reactivated from cache. OnLoad then reloads the footer, rewinds
		/// the bubble tween, and does not subscribe the load-animation handler again.
		/// </summary>
		private bool m_IsCachedScene = false;
		
		//ストーリークエスト用ＤＴManager
		[SerializeField]
		private DirectiveTutorialManager storyQuestDTManager;

		//プロモーションの取得完了フラグ
		private bool m_IsPromotionGetEnd = false;

		protected bool isQuestClearAnimationChecked = false;

		public MyController ()
		{
		}

		/// <summary>
		/// Looks up the PromotionController among the children on first use when the serialized
		/// reference is empty, and keeps it for later calls.
		/// </summary>
		protected PromotionController PromotionController {
			get {

				if (promotionController == null) {
					promotionController = gameObject.GetComponentInChildren<PromotionController> ();
				}
				return promotionController;
			}
		}

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			yield return StartCoroutine(Global.LoginBonusService.RequestMaster());

			// 広告データ取得
			yield return StartCoroutine(Global.AdService.RequestLoad(null));

			// Subscribed on every load and removed by OnUnload and OnDeactiveCacheScene, so a
			// level-up refreshes the icons only while this screen is loaded.
			SetMainHeaderNaviLevelupEvent(true);

			if (!roomView.gameObject.activeSelf) {
				roomView.gameObject.SetActive (true);
			}

			GameObject dev_obj = GameObject.Find ("ForDevelop");
			if (dev_obj != null) {
				Destroy (dev_obj);
			}

			GameObject tap_obj = GameObject.Find ("GuideMarks_floor");
			if (tap_obj != null) {
				Destroy (tap_obj);
			}

			this.checkGesture = true;
			if (fingureGesture == null) {
				GameObject fingureGestureObj = GameObject.FindGameObjectWithTag ("FingureGesture");
				if (fingureGestureObj != null) {
					fingureGesture = fingureGestureObj;
				}
			}

			// On a reactivated cached scene, the footer is loaded again and the profile bubble's
			// scale tween is rewound so it plays from the start.
			if (m_IsCachedScene) {
				var footer = CommonFooterController.GetCommonFooterController ();
				if (footer != null) {
					yield return footer.Load(null, true, false);
				}
				var ts = profileMessageObj.GetComponent<TweenScale> ();
				if(ts != null){
					ts.Reset ();
					ts.enabled = true;
				}
			}

			isFirst = request.Get<bool> ("isFirst");
			var showPresentNavi = request.Get<bool>("ShowPresentNavi");

			// The quest board opens automatically only on the first load;
			// OnLoadAnimationCompletedInit clears this flag after showing it.
			isShowQuestBoardDialog = isFirst;
			if (isFirst) {
				//初ロード中はバナー取得しない
				banner.gameObject.SetActive(false);
			}
			AppInitialize.RemoveLoadingBarController ();

			this.request = request;
			profileMessageObj.GetComponent<InvokeDestroyView> ().isDestroyEnable = false;

			myAvatarView.gameObject.SetActive (false);
			visitorAvatarView.gameObject.SetActive (false);

			var user = App.Global.UserService.OwnUser;

			// Seconds since the last fetch. Example: a fetch at 100 s seen again at 350 s gives
			// 250, which is under the 300 s limit, so the cache is reused.
			var subTime = Time.realtimeSinceStartup - myrstnLastGetTime;

			if (cachedMyrstn == null || subTime >= 5*60) {  // 5分以上取得してない場合は再取得.
				// マイレストランデータをリクエストする.
				var myRstnService = new MyrstnService ();
				yield return StartCoroutine (myRstnService.Request ());
				if (myRstnService.Myrstn == null) {
					// A failed fetch ends the load here, before the room, icons and avatars are
					// set up.
					yield break;
				}
				myrstn = myRstnService.Myrstn;
				Global.MasterService.featureList = myrstn.feature_list;
				SetMyrstnCache(myRstnService.Myrstn);
				myrstnLastGetTime = Time.realtimeSinceStartup;
				if (myrstn.has_help) {		// Myrstn情報以外になにかあれば
					KitchenController.RequestHelpHistoryCheck ();
				}
				// Promotions load in the background, and the wait at the end of OnLoad polls
				// m_IsPromotionGetEnd. StartCoroutine runs the routine up to its first yield
				// immediately, so the flag is already false before OnLoad continues.
				StartCoroutine (StartPromotionListGet());
			} else {
				myrstn = cachedMyrstn;
				// Cached data makes no promotion request, so the flag is set here and the final
				// wait in OnLoad does not block.
				m_IsPromotionGetEnd = true;
			}
			
			// An empty stored room string means no interior is saved locally. In that case it is
			// fetched once from the server and saved; later loads read it from the local prefs.
			if (App.Prefs.Abstract<App.Prefs.Room>.GetInstance ().myRoomData == string.Empty) {
				// アイテムデータをリクエストする.
				var roomService = new RoomService ();
				yield return StartCoroutine (roomService.RequestLoad ());
				if (roomService.Rooms == null) {
					yield break;
				}
				
				roomView.LoadMyInteriorData (roomService.Rooms.GetMainRoom ());
				// ローカルに保存させる.
				roomView.SaveMyInteriorData ();
			}
			else {
				roomView.LoadMyInteriorData ();
			}
			
			// レイアウト.
			if (myrstn == null) {
				yield break;
			}
			
			// Started without waiting, so the icon requests run alongside the avatar loading
			// below.
			StartCoroutine (UpdateIconList (IconListUpdateType.all));

			if(!m_IsCachedScene) {
				// Subscribed only on a load that is not a cache reactivation.
				loadAnimationCompleted += OnLoadAnimationCompletedInit;
			}

			// アバターの設定.
			var myActionPattern = "";
			// The full-stamina check is tested before the low check; any other state plays the
			// normal pattern.
			if (user.IsStaminaFull ()) {
				myActionPattern = "stamina_full";
			} else if (user.IsStaminaLow ()) {
				myActionPattern = "stamina_empty";
			} else {
				myActionPattern = "normal";
			}
			
			myAvatarView.gameObject.SetActive (true);

			InitFeatureIcon();
			UpdateInfoIcon();

			var loadWebView = footerInfoButton.GetComponent<LoadWebViewDialogButton> ();
			loadWebView.callback = () => {
				StartCoroutine (OnCloseInfoWebView ());
			};

			otherIconGrid.Reposition();

			// All avatar values are set before the single Dispatcher.Notify call below.
			Dispatcher.Set ("MyAvatar", user.avatar);
			Dispatcher.Set("MyAvatarPattern", myActionPattern);

			visitor = myrstn.visitor;
			if (visitor != null) {
				visitorAvatarView.gameObject.SetActive (true);
				Dispatcher.Set ("OtherUserProfile", visitor.profile);
				Dispatcher.Set ("FriendAvatar", visitor.avatar);
				Dispatcher.Set("FriendAvatarPattern", "normal");
			} else {
				visitorAvatarView.gameObject.SetActive (false);
				Dispatcher.Set ("OtherUserProfile", null);
				Dispatcher.Set ("FriendAvatar", null);
				Dispatcher.Set("FriendAvatarPattern", null);
			}
			// With no visitor, the visitor values are set to null so data from an earlier visitor
			// is not left in place.
			Dispatcher.Set ("FriendActive", visitor != null);

			// アバター更新
			myAvatarView.ResetAvatar();
			visitorAvatarView.ResetAvatar();
			
			Dispatcher.Notify ();

			// Waits frame by frame for the own avatar texture, and for the visitor's only when a
			// visitor exists, before caching the own texture.
			while (!myAvatarView.AvatarView.CompleteLoadTexture) {
				yield return new WaitForEndOfFrame ();
			}

			if (visitor != null) {
				while (!visitorAvatarView.AvatarView.CompleteLoadTexture) {
					yield return new WaitForEndOfFrame ();
				}
			}

			// 自分アバタのテクスチャをキャッシュする
			MyAvatarCacheObj.CachePlayerAvater(myAvatarView.AvatarView.GetUseTexture());

			RmsController.Spawn (RmsClientPrefub);

			if (showPresentNavi) {
				//プレゼントを受け取っていたらプレゼントボックスから消す
				ShowPresentNavigation ();
			}

			// ショップにいく際、ゴールドタブに戻らないようにセット
			diamongButton.SetIsBackDialog (false);

			// タイトル設定
			HeaderNavi.GetInstance ().UpdateTitle (Global.UserService.OwnUser.nickname);

			// Keeps OnLoad open until the promotion list request has finished, so
			// OnLoadAnimationCompletedInit can read PromotionList.
			while(true) {
				if(m_IsPromotionGetEnd)
					break;

				yield return 0;
			}

			yield return 0;
		}

		/// <summary>
		/// 機能アンロック情報
		/// </summary>
		private void InitFeatureIcon()
		{
			// Hides the feature icon when the master feature list is null or empty.
			if (Global.MasterService.featureList == null || Global.MasterService.featureList.Count == 0) {
				featureIcon.gameObject.SetActive(false);
			} else {
				var isEnable = false;
				foreach (FeatureBase base_data in Global.MasterService.featureList) {
					featureIcon.UpdateWidget(base_data);
					isEnable = base_data.IsDisplayIcon();
				}
				featureIcon.gameObject.SetActive(isEnable);
			}
		}

		private void UpdateInfoIcon()
		{
			// Builds the info badge from myrstn.num_info and passes whether this is the first
			// load.
			infoIcon.UpdateWidget(MyIconsStatus.Status.Create(myrstn.num_info), isFirst);
		}

		public void UpdatePresentList(){
			StartCoroutine(UpdateIconList(IconListUpdateType.present));
		}

		protected IEnumerator UpdateIconList(IconListUpdateType type)
		{
			//iconをセットアップするまで表示しない
			if(isFirstIconListLoad){
				// The manager stays hidden until the first status is applied below.
				myIconViewManager.gameObject.SetActive(false);
				isFirstIconListLoad = false;
			}
			if (type == IconListUpdateType.all || type == IconListUpdateType.quest) {
				yield return StartCoroutine (questService.RequestJudgeQuest ());
				yield return StartCoroutine (questService.RequestCheck ());
			}

			// プレゼント数取得はまとめる(通知遅延発生のため)
			if (type == IconListUpdateType.all || type == IconListUpdateType.present) {
				MyrstnService myService = new MyrstnService ();
				yield return StartCoroutine (myService.RequestGetPresentNum ());
				// The count is stored only when restaurant data exists; the request runs either
				// way.
				if (myrstn != null) {
					myrstn.num_present = myService.PresentNum;
				}
			}

			// サンクス状態取得はまとめる(通知遅延発生のため)
			if (type == IconListUpdateType.all || type == IconListUpdateType.thanksletter) {
				yield return StartCoroutine (thanksLetterService.RequestStatus ());
				myrstn.thanksletter_status = thanksLetterService.GetStatus;
			}

			// If a scene change has failed in the meantime, the icons are left as they are.
			if(Global.SceneManager.IsErrorChangeScene){
				yield break;
			}

			// The quest count comes from the last RequestCheck. For update types other than all
			// and quest, it is the value left by an earlier request.
			int questStateNum = questService.canShowQuestDetail; 
			myIconsStatus = MyIconsStatus.Create (myrstn, questStateNum);
			//セットアップ中にfalseになる処理あり
			myIconViewManager.gameObject.SetActive(true);

			myIconViewManager.UpdateStatus (myIconsStatus, this.isFirst);
			// After the first rebuild, the icon views are updated without first-load handling.
			isFirst = false;
		}

		public void TryUpdateIconsOnLevelup() {
			StartCoroutine(TryUpdateIconsOnLevelupRoutine());
		}

		/// <summary>
		/// Refetches the restaurant data after a level-up. It refreshes the cache and its timestamp
		/// the same way OnLoad does, then rebuilds the feature icon and the quest icons.
		/// </summary>
		protected IEnumerator TryUpdateIconsOnLevelupRoutine() {
			MyrstnService myRstnService = new MyrstnService();
			yield return StartCoroutine(myRstnService.Request ());
			if (myRstnService.Myrstn == null) {
				yield break;
			}
			myrstn = myRstnService.Myrstn;
			SetMyrstnCache(myRstnService.Myrstn);
			myrstnLastGetTime = Time.realtimeSinceStartup;
			if (myrstn.has_help) {		// Myrstn情報以外になにかあれば
				KitchenController.RequestHelpHistoryCheck ();
			}
			InitFeatureIcon();
			yield return StartCoroutine (UpdateIconList(IconListUpdateType.quest));
		}

		protected IEnumerator TryShowDirectiveTutorialStory()
		{
			// The tutorial is considered only when its manager says it should show and quests are
			// unlocked. If the server reports the story quest as already open, the tutorial is
			// only marked as shown.
			if (storyQuestDTManager.IsShow (() => !App.Model.Quest.Quest.IsLocked ())) {
			
				// DTの条件を満たしているか検証
				yield return StartCoroutine(questService.RequestIsOpen());
				
				if( questService.isOpen ) {
					
					storyQuestDTManager.Shown();
					
				} else {
				
					// ポップアップを消すのを待つ
					while (DialogCount > 0) {
						yield return new WaitForFixedUpdate ();
					}

					// メニューが押されていた場合は閉じる
					iconMenuButton.ForceClose();
					
					// Makes OnLoadAnimationCompletedInit skip the popup, quest-clear and quest
					// board dialogs while the tutorial plays.
					isPlayStoryQuestDT = true;	//ストーリークエストDT表示フラグオン
					yield return StartCoroutine (storyQuestDTManager.ShowModal(null));
				}
			}
		}

		/// <summary>
		/// In C#, removing a handler that was never added does nothing, so a call with false is
		/// harmless even when nothing is subscribed.
		/// </summary>
		protected void SetMainHeaderNaviLevelupEvent(bool isActive)
		{
			if (isActive) {
				HeaderNavi.GetInstance<MainHeaderNavi> ().onLevelupDone += TryUpdateIconsOnLevelup;
			} else {
				HeaderNavi.GetInstance<MainHeaderNavi> ().onLevelupDone -= TryUpdateIconsOnLevelup;
			}
		}

		/// <summary>
		/// Runs after the load animation and waits through TryWaitCloseDialog after each dialog, so
		/// the dialogs appear one after another.
		/// </summary>
		protected IEnumerator OnLoadAnimationCompletedInit()
		{
			if (myrstn == null) {
				yield break;
			}
			yield return StartCoroutine (TryWaitCloseDialog ());

			// スタートダッシュ表示.
			if (myrstn.startdash != null) {
				yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (
					startdashController.gameObject,
					ControllerRequest.Create(new object[]{"Startdash", myrstn.startdash})));
				// After a fetch, myrstn and cachedMyrstn are the same object, so this also clears
				// the start dash for a cache reuse within 300 seconds.
				cachedMyrstn.startdash = null;
				yield return StartCoroutine (TryWaitCloseDialog ());
			}

			//ログインボーナス表示
			if ((Global.LoginBonusService.loginBonusModel.dailyBonus != null) &&
				Global.LoginBonusService.IsShowCall()) {
				yield return StartCoroutine(ShowLoginDailyBonusDialog(true));
				yield return StartCoroutine(TryWaitCloseDialog());
			}
			
			//固定ログインボーナス表示
			if ((Global.LoginBonusService.loginBonusModel.fixedBonus != null) &&
				Global.LoginBonusService.IsShowCallFixed()) {
				yield return StartCoroutine(ShowLoginFixedBonusDialog());
				yield return StartCoroutine(TryWaitCloseDialog());
			}

			// Each promotion is shown modally in list order. The list is then set to null so a
			// later pass does not show the promotions again.
			if (promotionService.PromotionList != null) {
				// プロモーション系をアクティブにして追加する.
				foreach (Promotion promotion in promotionService.PromotionList) {
					yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (
						PromotionController.gameObject,
						ControllerRequest.Create(new object[]{"Promotion", promotion})));
					yield return StartCoroutine (TryWaitCloseDialog ());
				}
				promotionService.PromotionList = null;
			}


			// Reset before the tutorial check, which sets it only when it actually plays the
			// tutorial.
			isPlayStoryQuestDT = false; 
			
			yield return StartCoroutine (TryShowDirectiveTutorialStory ());

			if (!isPlayStoryQuestDT) {

				yield return StartCoroutine(TryShowPopupDialog(request));

				yield return StartCoroutine (TryShowClearQuestDialog ());
				
				if(isShowQuestBoardDialog){
					yield return StartCoroutine (OnClickQuestboardIcon ());
					isShowQuestBoardDialog = false;
				}
			}
			
			// Always runs last, with restart false, so the greeting plays.
			yield return StartCoroutine (StartAvatarAnimation(false));
		}

		/// <summary>
		/// Opens the dialog named by the PopDialog value of the request stored by OnLoad; a missing
		/// or unknown name opens nothing. It returns early while a quest clear flag is stored,
		/// which leaves that case to TryShowClearQuestDialog.
		/// </summary>
		public IEnumerator TryShowPopupDialog(ControllerRequest request)
		{
			// クリアフラグが立っていたらダメ
			if ( App.Prefs.Abstract<App.Prefs.Quest>.GetInstance().ExistClearQuest() ) {
				yield break;
			}

			string popDialog = this.request.Get<string> ("PopDialog");

			switch (popDialog) {
			case "Present":
				yield return StartCoroutine (loadPresentDialog ());
				break;
			case "Quest":
				yield return StartCoroutine (OnClickQuestIcon ());
				break;
			case "Questboard":
				yield return StartCoroutine (OnClickQuestboardIcon ());
				break;
			case "PresentBox":
				yield return StartCoroutine (loadPresentDialog ());
				break;
			case "RecipeEvent" :
				yield return StartCoroutine (loadFeatureDialog());
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Picks the first quest type, in enum order, whose clear flag is set. It clears that flag
		/// and refreshes the footer marks, plays the matching clear animation, and then opens that
		/// quest's dialog.
		/// </summary>
		public IEnumerator TryShowClearQuestDialog(){
			if (!Global.UserService.existClearQuest) {
				yield break;
			}
			int clearQuest = 0;
			foreach (App.Prefs.Quest.QuestType qt in System.Enum.GetValues(typeof(App.Prefs.Quest.QuestType)))
			{
				// RecipeBook or Questかチェック
				if (App.Prefs.Abstract<App.Prefs.Quest>.GetInstance().IsClear(qt)) {
					clearQuest = (int)qt;
					break;
				}
			}

			App.Prefs.Quest.QuestType clearQuestType = (App.Prefs.Quest.QuestType)clearQuest;
			App.Prefs.Abstract<App.Prefs.Quest>.GetInstance().SetClearFlag(false, clearQuestType);
			// Quest/Questboardのマークを再取得
			CommonFooterController.GetCommonFooterController ().UpdateQuest ();

			GameObject clearPrefab = null;

			switch ((App.Prefs.Quest.QuestType)clearQuest) {
			case App.Prefs.Quest.QuestType.Quest:
				clearPrefab = QuestClearAnimationPrefab;
				break;
			case App.Prefs.Quest.QuestType.Questboard:
				clearPrefab = QuestboardClearAnimationPrefab;
				break;
			}
			yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (clearPrefab));

			switch ((App.Prefs.Quest.QuestType)clearQuest) {
			case App.Prefs.Quest.QuestType.Quest:
				yield return StartCoroutine (OnClickQuestIcon ());
				break;
			case App.Prefs.Quest.QuestType.Questboard:
				yield return StartCoroutine (OnClickQuestboardIcon ());
				break;
			}
		}

		//Dialog生成位置に置いてあるモーダルウインドをすべて閉じるまで待つ.
		public IEnumerator TryWaitCloseDialog ()
		{
			//ダイアログカウントが0ならすぐ終了.
			if (Global.History.DialogCount () > 0) {
				// Polls every frame until the dialog history is empty, then waits 0.4 s for the
				// fade; when nothing is open, it returns without any wait.
				while (Global.History.DialogCount () > 0) {
					yield return 0;
				}
				//フェイドの終了を待つ.
				yield return new WaitForSeconds (0.40f);
			}
		}

		/// <summary>
		/// The visitor avatar is played only when a visitor exists.
		/// </summary>
		public void RestartAvatarAnimation()
		{
			myAvatarView.Play ();
			if (visitorAvatarView != null && visitor != null) {
				visitorAvatarView.Play ();
			}
		}

		/// <summary>
		/// With a visitor and restart false, both avatars greet with sound. The profile bubble then
		/// opens if the visitor has a profile and the bubble is not already open. Otherwise, after
		/// 2 seconds, OnProfileDisabled starts idle play. Without a visitor, only the own avatar
		/// plays.
		/// </summary>
		protected IEnumerator StartAvatarAnimation(bool restart)
		{
			if (visitor != null) {
				if (!restart) {
					SyAudio.PlaySE ("SE_007");
					SyAudio.PlayCV ("VC_020");

					myAvatarView.Greet (false);
					visitorAvatarView.Greet (true);
				}

				if (visitor.hasProfile () && !restart && !profileMessageObj.activeSelf) {
					profileMessageObj.SetActive (true);
				} else {
					yield return new WaitForSeconds (2f);
					OnProfileDisabled ();
				}
			}  else {
				myAvatarView.Play ();
			}
		}

		/// <summary>
		/// Does nothing while this object is inactive. It closes the bubble, shows the help icon if
		/// the visitor can be helped, and plays both avatars. It reads visitor.canHelp, so a
		/// visitor must be set.
		/// </summary>
		public void OnProfileDisabled()
		{
			if (!this.gameObject.activeSelf) {
				return;
			}

			if (profileMessageObj.activeSelf) {
				profileMessageObj.SetActive (false);
			}

			helpIconObj.SetActive (visitor.canHelp);

			visitorAvatarView.Play ();
			myAvatarView.Play ();
		}

		/// <summary>
		/// Opens the status dialog with no Uid and IsBack false.
		/// </summary>
		public void LoadMyStatusDialog()
		{
			var req = ControllerRequest.Create(new object[]{
				"IsBack", false
			});

			Global.SceneManager.InstantiateDialog (statusDialogPrefab, req, dialogParent);
		}

		/// <summary>
		/// Returns when there is no visitor; otherwise opens the status dialog for the visitor's
		/// uid.
		/// </summary>
		public void LoadFriendStatusDialog()
		{
			if (visitor == null) {
				return;
			}
			var req = ControllerRequest.Create(new object[]{
				"Uid", visitor.uid,
				"IsBack", false
			});
			Global.SceneManager.InstantiateDialog (statusDialogPrefab, req, dialogParent);
		}

		/// <summary>
		/// Clears the restaurant cache before leaving, so the next OnLoad of this screen fetches
		/// fresh data.
		/// </summary>
		void OnLoadKitchenOther()
		{
			SetMyrstnCache(null);

			Global.SceneManager.LoadScene ("KitchenOther", ControllerRequest.Create(new object[]{
				"Uid", visitor.uid.ToString()
			}));
		}

		/// <summary>
		/// Does nothing while any dialog is open. If a quest can be challenged, the quest dialog is
		/// shown modally and all icons are refreshed once that call finishes; otherwise a non-modal
		/// wait dialog is shown.
		/// </summary>
		public IEnumerator OnClickQuestIcon()
		{
			if (DialogCount > 0) {
				// ダイアログを排他的に.
				yield break;
			}

			//Questのチャレンジ可能チェック
			if (questService.IsCanChallenge ()) {
				yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (questDialogPrefab,null,dialogParent));
				yield return StartCoroutine (UpdateIconList (IconListUpdateType.all));
			} else {
				Global.SceneManager.InstantiateDialog (questStayDialogPrefab);
			}
		}

		/// <summary>
		/// Returns at once while another dialog is open, so an automatic quest board open is
		/// skipped in that case.
		/// </summary>
		public IEnumerator OnClickQuestboardIcon ()
		{
			if (DialogCount > 0) {
				// ダイアログを排他的に.
				yield break;
			}

			yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (questboardDialogPrefab,null,dialogParent));
		}

		public IEnumerator OnClickMovieIcon ()
		{
			Debug.Log ("TEST");

			GameObject adfrikun = GameObject.Find ("MovieReword");
			if (adfrikun == null) {
				// 名称誤りに対するフォールバック処理
				adfrikun = GameObject.Find ("MovieReword");
			}
			adfrikun.SendMessage ("PlayMovieStert", this.gameObject);
			yield break;
		}

		/// <summary>
		/// Refreshes the present count when the movie closes.
		/// </summary>
		public IEnumerator OnCloseMovie ()
		{
			yield return StartCoroutine (UpdateIconList (IconListUpdateType.present));
		}

		/// <summary>
		/// Opens the Bbs scene for the player's own uid.
		/// </summary>
		public void OnClikcBbsIcon(){
			var req = ControllerRequest.Create(new object[]{
				"Uid", Global.UserService.OwnUser.uid
			});
			Global.SceneManager.LoadScene ("Bbs", req);
		}

		public IEnumerator OnCloseFeatureDialog(){
			yield return StartCoroutine (UpdateIconList (IconListUpdateType.present));
		}

		/// <summary>
		/// Re-requests the info count first, so the badge and the grid layout are updated before
		/// the present count is refreshed.
		/// </summary>
		public IEnumerator OnCloseInfoWebView () {
			yield return StartCoroutine(infoService.RequestNum());
			myrstn.num_info = infoService.numInfo;
			UpdateInfoIcon();

			//アイコンの位置再計算
			otherIconGrid.Reposition();

			yield return StartCoroutine (UpdateIconList (IconListUpdateType.present));
		}

		public void OnCloseThanksLetterDialog(){
			StartCoroutine (UpdateIconList (IconListUpdateType.thanksletter));
		}
		/// <summary>
		/// Marks the banner as not shown and reopens it. The analytics event is sent only when the
		/// interval flag is clear; the flag is then set and a 1800 timer clears it, so repeated
		/// reopens within that interval are counted once.
		/// </summary>
		public void OnReopenBanner () {
			myrstn.show_banner = false;

			banner.SendMessage ("OnReopen");

			if (!SyAnalyticsManager.openBannerCountInterval) {
				SyAnalyticsManager.SendEventCommon ("kuki7b");
			} 
			SyAnalyticsManager.openBannerCountInterval = true;

			Action timerCallBack = () => {
				Global.TimerManager.DeleteCommonTimerList (CommonEnum.TimerType.OpenBannerCountInterval);
				SyAnalyticsManager.openBannerCountInterval = false;
			};

			Global.TimerManager.SetCommonTimerList(CommonEnum.TimerType.OpenBannerCountInterval, 
				1800,
				timerCallBack);
		}
		/// <summary>
		/// Counterpart of OnReopenBanner: it sets show_banner to true and rebuilds the icons from
		/// myrstn. It limits its own analytics event with a separate flag and timer.
		/// </summary>
		public IEnumerator OnCloseBanner () {
			myrstn.show_banner = true;

			yield return StartCoroutine (UpdateIconList (IconListUpdateType.banner));

			if (!SyAnalyticsManager.closeBannerCountInterval) {
				SyAnalyticsManager.SendEventCommon ("751vuc");
			}
			SyAnalyticsManager.closeBannerCountInterval = true;

			Action timerCallBack = () => {
				Global.TimerManager.DeleteCommonTimerList (CommonEnum.TimerType.CloseBannerCountInterval);
				SyAnalyticsManager.closeBannerCountInterval = false;
			};

			Global.TimerManager.SetCommonTimerList(CommonEnum.TimerType.CloseBannerCountInterval, 
				1800, 
				timerCallBack);
		}

		public void LoadPresentDialog()
		{
			StartCoroutine(loadPresentDialog());
		}

		protected IEnumerator loadFeatureDialog(){
			
			if (featureIcon.gameObject.activeSelf) {
				featureIcon.LoadFeatureDialog ();
			}
			
			yield break;
		}

		/// <summary>
		/// Skips while a dialog is open. Otherwise it shows the present dialog modally, with
		/// PresentDialogCallback receiving its controller, and then re-requests the present count.
		/// </summary>
		protected IEnumerator loadPresentDialog()
		{

			if (DialogCount > 0) {
				yield break;
			}
			
			yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (
				presentDialog.gameObject, null, dialogParent, PresentDialogCallback));
			yield return StartCoroutine (UpdateIconList (IconListUpdateType.present));
		}

		/// <summary>
		/// Casts the controller to MyPresentController and copies its total into myrstn.
		/// </summary>
		public void PresentDialogCallback(DialogController controller) {
			var present = controller as MyPresentController;
			myrstn.num_present = present.total;
		}

		/// <summary>
		/// A promotion without a view name loads nothing.
		/// </summary>
		public void LoadPromotionEventScene(Promotion promotion) {
			// 初期表示から今の状態に移行した場合のために、チェック.
			if (promotion.view == null) {
				return;
			}

			Global.SceneManager.LoadScene (promotion.view, ControllerRequest.Create());
		}

		/// <summary>
		/// Shows the present box navigation only if it exists and is hidden.
		/// </summary>
		public void ShowPresentNavigation(){
			if (presetBoxNavigation != null && !presetBoxNavigation.activeSelf) {
				presetBoxNavigation.SetActive (true);
			}
		}

		public void MinimizeIconList() {
			myIconViewManager.MinimizeIconList();
		}

		/// <summary>
		/// Keeps the finger gesture shown only while no dialog is open. When the dialog state
		/// equals the gesture state, it flips the gesture; for example, if a dialog opens while the
		/// gesture is shown, the gesture is hidden.
		/// </summary>
		void Update() {

			if (checkGesture && fingureGesture != null) {
				var isDialogShown = DialogCount > 0;
				var isGestureShown = fingureGesture.activeSelf;
				if(isDialogShown == isGestureShown){
					fingureGesture.SetActive(!isGestureShown);
				}
			}
		}


		/// <summary>
		/// Called when the cached scene becomes active again. The flags set here make the next
		/// OnLoad take its cached-scene path and hide the icons until they are rebuilt.
		/// </summary>
		public override void OnActiveCacheScene ()
		{
			base.OnActiveCacheScene ();

			m_IsCachedScene = true;

			var footer = CommonFooterController.GetCommonFooterController ();
			if (footer != null) {
				footer.OnActiveCacheScene ();
			}
			
			myAvatarView.ResetAvatar ();
			visitorAvatarView.ResetAvatar ();
			_isShowDialog = false;
			isFirstIconListLoad = true;
		}

		/// <summary>
		/// Releases what the hidden scene holds: it removes the level-up refresh, closes the menu,
		/// clears the room items, and pauses both avatars and releases their textures. OnLoad loads
		/// the room and avatars again.
		/// </summary>
		public override void OnDeactiveCacheScene ()
		{
			// レベルアップコールバック削除
			SetMainHeaderNaviLevelupEvent(false);

			base.OnDeactiveCacheScene ();

			//閉じるボタンがおされていたら閉じる
			iconMenuButton.ForceClose();
			
			// インテリアデータをクリア
			roomView.ClearItems ();
			// アバターを止める
			myAvatarView.Pause ();
			myAvatarView.AvatarView.ReleaseTexture ();
			visitorAvatarView.Pause ();
			visitorAvatarView.AvatarView.ReleaseTexture ();
			helpIconObj.SetActive (false);
		}


		// プロモーション取得(背景リクエスト)
		public IEnumerator StartPromotionListGet(){

			// Cleared first, so OnLoad keeps waiting until RequestList has finished.
			m_IsPromotionGetEnd = false;
			// 広告データがあるかどうかチェック.
			yield return StartCoroutine (promotionService.RequestList (false));

			m_IsPromotionGetEnd = true;
		}

		private void OnGUI ()
		{
			// The debug buttons are drawn only while Global.CanDisplayDebugObject is true.
			if (Global.CanDisplayDebugObject) {

				// Turns the debug overlay off and sets BlockDebugViewButton.
				if(GUI.Button(new Rect(200f, 630f,150f, 50f), "All Debug Hide")){
					Global.CanDisplayDebugObject = false;
					Global.BlockDebugViewButton = true;
				}
				if(GUI.Button(new Rect(200f, 450f,150f, 50f), "Gacha Fever Start")){
					StartCoroutine(Global.GachaFeverService.RequestForceFever ());
				}
				if (GUI.Button (new Rect (200f, 510f, 150f, 50f), "Gacha Fever Init")) {
					StartCoroutine(Global.GachaFeverService.RequestInitFever ());
				}
				if (GUI.Button (new Rect (200f, 570f, 150f, 50f), "Gacha Fever LimitDateNearness")) {
					Global.GachaFeverService.FeverInfo.SetLimitDateNearness ();
				}
				if (GUI.Button (new Rect (300f, 110f, 110f, 40f), "Show Promotions")) {
					StartCoroutine(debugForceShowPromotionDialog());
				}

				if (GUI.Button (new Rect (40f, 480f, 60f, 40f), "Start")) {
					myAvatarView.Play ();
				}
				if (GUI.Button (new Rect (100f, 480f, 60f, 40f), "Pause")) {
					myAvatarView.Pause ();
				}

				if (visitor != null) {
					if (visitorAvatarView.gameObject.activeSelf) {
						if (GUI.Button (new Rect (40f, 520f, 100f, 40f), "Hide Other")) {
							visitorAvatarView.gameObject.SetActive (false);
						}
					} else {
						if (GUI.Button (new Rect (40f, 520f, 100f, 40f), "Show Other")) {
							visitorAvatarView.gameObject.SetActive (true);
						}
					}
				}

				// Each press doubles the time scale, capped at 100: 1, 2, 4, up to 64, then 128 is
				// cut to 100, and later presses stay at 100.
				if (GUI.Button (new Rect (40f, 560f, 60f, 40f), "Time " + Time.timeScale.ToString ())) {
					float value = Time.timeScale * 2f;
					Time.timeScale = (value <= 100f) ? value : 100f;
				}
				if (GUI.Button (new Rect (100f, 560f, 60f, 40f), "Reset")) {
					Time.timeScale = 1f;
				}
				
				// Stores a quest clear flag for the Quest type, as if a quest had been cleared.
				if (GUI.Button (new Rect (40f, 30f, 60f, 40f), "QuestClear")) {
					// クエストクリアアニメ抑留を回避する為にフラグを取得する
					var pre = App.Prefs.Abstract<App.Prefs.Quest>.GetInstance ();
					pre.SetClearFlag(true, App.Prefs.Quest.QuestType.Quest);
				}

				if (GUI.Button (new Rect (100f, 30f, 60f, 40f), "QuestboardClear")) {
					var pre = App.Prefs.Abstract<App.Prefs.Quest>.GetInstance ();
					pre.SetClearFlag(true, App.Prefs.Quest.QuestType.Questboard);
				}
			}
		}

		/// <summary>
		/// Removes the level-up handler and stops gesture toggling, leaving the gesture visible,
		/// before the base unload runs.
		/// </summary>
		public override IEnumerator OnUnload ()
		{
			SetMainHeaderNaviLevelupEvent(false);

			this.checkGesture = false;
			if (fingureGesture != null && !fingureGesture.activeSelf) {
				fingureGesture.SetActive (true);
			}

			yield return StartCoroutine(base.OnUnload ());
		}

		/// <summary>
		/// Finds the instance through its tag and returns null when no tagged object exists; the
		/// static dialog-flag setters below then do nothing.
		/// </summary>
		public static MyController getMyController(){
			GameObject obj = GameObject.FindGameObjectWithTag ("NGUI_MyRstrn");
			if (obj == null) {
				return null;
			}
			MyController IO_controller = obj.GetComponent<MyController> ();
			return IO_controller;
		}

		/// <summary>
		/// Returns the object tagged as the 3D restaurant root, or null.
		/// </summary>
		public static GameObject getRoot3DMyRstrn(){
			GameObject obj = GameObject.FindGameObjectWithTag ("3D_MyRstrn");
			if (obj == null) {
				return null;
			}
			return obj;
		}
		
		public static void setIsShowDialogTrue(){
			MyController my = getMyController ();
			if (my == null){
				return;
			}
			my._isShowDialog = true;
		}

		public static void setIsShowDialogFalse(){
			MyController my = getMyController ();
			if (my == null){
				return;
			}
			my._isShowDialog = false;
		}

		/// <summary>
		/// Ends at once outside debug builds. Otherwise it fetches the list with the debug flag and
		/// shows each promotion modally, waiting for each one to close.
		/// </summary>
		protected IEnumerator debugForceShowPromotionDialog() {
			// デバッグ用のAPI呼び出しなので、本番で呼ばれても実行されないようにする
			if (!UnityEngine.Debug.isDebugBuild)
				yield break;
			
			// デバッグ用API(プロモーションの一覧を再取得して、ダイアログを強制表示)
			App.Service.PromotionService svc = new PromotionService();
			
			yield return StartCoroutine(svc.RequestList(true));
			if (svc.PromotionList != null) {
				if (svc.PromotionList.Count > 0) {
					foreach (Promotion promotion in svc.PromotionList) {
						yield return StartCoroutine (Global.SceneManager.InstantiateDialogModal (
							PromotionController.gameObject,
							ControllerRequest.Create(new object[]{"Promotion", promotion})));
						yield return StartCoroutine (TryWaitCloseDialog ());
					}
				}
			}
		}

		/// <summary>
		/// Returns the flag set through the static setters; OnActiveCacheScene resets it to false.
		/// </summary>
		public bool IsShowDialog(){
			return _isShowDialog;
		}

		//status,footer通信
		public static bool CheckUserGet(string scene_name){

			// 他プレイヤーのレストランから帰る場合は、自前の情報も再リクエスト.
			if (scene_name != "My") {
				// Any scene name other than My returns false.
				return false;
			}

			// 初回はなにもしなくてOK.
			if (m_LastUserGetTime <= 0.0f) {
				// Before the first UpdateLastUserGetTime call the stored time is -1, so this
				// returns true.
				return true;
			}
			// Returns true once 300 seconds have passed. Example: stored at 60 s and asked at 400
			// s gives 340, so it returns true.
			var test = Time.realtimeSinceStartup - m_LastUserGetTime;	
			if (test >= 5 * 60)
				return true;
			return false;
		}

		public static void UpdateLastUserGetTime() {
			m_LastUserGetTime = Time.realtimeSinceStartup;
		}

		//myrstnキャッシュ
		public static void SetMyrstnCache(Myrstn m) {
			// Passing null makes the next OnLoad fetch again.
			cachedMyrstn = m;
		}

		/// <summary>
		/// Zeroes the unread bbs count in the cached data, so a load from cache does not show the
		/// old count.
		/// </summary>
		public static void ClearMyrstnBbsUnreadNum() {
			if (cachedMyrstn != null) {
				cachedMyrstn.num_unread_bbs = 0;
			}
		}


		// ログインボーナス画面表示.
		public IEnumerator ShowLoginDailyBonusDialog(bool isNews = false)
		{
			// Non-modal dialog carrying IsNews and the daily bonus description. The coroutine ends
			// at once, so callers wait with TryWaitCloseDialog; dailyBonus must be non-null.
			var req = ControllerRequest.Create(new object[]{
				"IsNews", isNews,
				"MessageText", Global.LoginBonusService.loginBonusModel.dailyBonus.description
			});
			
			GameObject dialog = Global.SceneManager.InstantiateDialog (loginDailyBonusDialog, req);
			dialog.transform.localPosition = Vector3.zero;
			yield break;
		}

		// 固定ログインボーナス画面表示.
		public IEnumerator ShowLoginFixedBonusDialog()
		{
			// Same pattern with the fixed bonus image URL; fixedBonus must be non-null, which
			// OnLoadAnimationCompletedInit checks first.
			var req = ControllerRequest.Create(new object[]{
				"ImageUrl", Global.LoginBonusService.loginBonusModel.fixedBonus.imageUrl
			});
			
			GameObject dialog = Global.SceneManager.InstantiateDialog (loginFixedBonusDialog, req);
			dialog.transform.localPosition = Vector3.zero;
			yield break;
		}

		//トップムービー再生
		public IEnumerator ShowMovieDialog()
		{
			yield break;
		}
	}
}
