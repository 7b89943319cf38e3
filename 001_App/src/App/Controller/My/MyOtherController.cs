/*
 * Drives the screen for visiting another user's room. OnLoad gets the visited user through
 * FetchOtherUser, which takes it from the request, fetches it by uid or asks for a random visitor.
 * OnLoad then sets the friend and bbs buttons, draws the main room and publishes the avatars and
 * lucky-box state through Dispatcher. OnAnimationCompleted plays the greeting and shows the
 * profile message or the help icon. After that, Update turns a tap into either opening the lucky
 * box or opening the user's status dialog. The public methods leave for other scenes with
 * otherUser, or reload this scene to get a new random user.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Util;
using ActionLog = App.Util.ActionLog;
using App.Controller.Common;
using Controller = App.Controller;
using Service = App.Service;

namespace App.Controller.My
{
  public class MyOtherController : MyBaseController
  {
    /// <summary>
    /// 最後にいたユーザー
    /// <summary>
    static private int wasVisitingUid = 0;

    /// <summary>
    /// 表示中のユーザー
    /// <summary>
    protected Model.User otherUser;

    /// <summary>
    /// ユーザーが変更されたか
    /// <summary>
    protected bool isUserChanged = false;

    /// <summary>
    /// 幸福の箱サービス
    /// <summary>
    protected Service.LuckyBoxService luckyBoxService;

    /// <summary>
    /// 幸福の箱
    /// <summary>
    protected Model.Myrstn.LuckyBox luckyBox;

    // ボタン
    protected GameObject visitorAvatarObj;
    protected GameObject luckyBoxObj;
    /// <summary>
    /// Shared guard for LoadStatusDialog and OnClickLuckyBox, so that only one of their modal
    /// dialogs is started at a time, however many taps arrive.
    /// </summary>
    protected bool isDialogShowing = false;
		/// <summary>
		/// Set in OnLoad. When true, TryShowTutorialDialog does nothing, and LoadKitchen forwards
		/// the value as IsPrevRoomDirectiveTutorial.
		/// </summary>
		private bool isShowDirectiveTutorial = false;

    /// <summary>
    /// 幸福の箱ダイアログのPrefab
    /// <summary>
    [SerializeField]
    protected DialogController luckyBoxAnimeDialogPrefab;

    /// <summary>
    /// 受け取った幸福の箱ダイアログのPrefab
    /// <summary>
    [SerializeField]
    protected DialogController luckyBoxResultDialogPrefab;

    // 幸福の箱上限数ダイヤログロード
    [SerializeField]
    protected App.Controller.Common.ItemMaxQuantityDialogController itemMaxQuantityDialogPrefab;

    // フレンドリレーションDialog
    [SerializeField]
    protected DialogController friendRelationDialogController;

    // ジャンプ位置
    public GameObject luckyBoxEffectPoint;

    // 絵生成オブジェクト
    [SerializeField]
    protected App.View.Common.GainPeco pecoView;

    [SerializeField]
    protected App.View.Common.GainDiamond diamondView;

    [SerializeField]
    protected App.View.Common.Button.MenuButton menuButton;

    /// <summary>
    /// 部屋
    /// <summary>
    [SerializeField]
    protected App.View.Interior.RoomInitializer roomView;

    /// <summary>
    /// プロフィールメッセージ
    /// <summary>
    public GameObject profileMessageObj;

    /// <summary>
    /// Moves from NONE to APPEARED in OnLoad when the box exists, and to OPENED on the first
    /// accepted tap. Only APPEARED lets OnClickLuckyBox go on, so a box opens once per load.
    /// </summary>
    protected LuckyBoxStatus luckyBoxStatus;

    public GameObject helpIconObj;

    public GameObject statusDialogPrefab;
    public GameObject dialogParent;

    // CollisionBoxSizeの関係で下記ボタンはBoxCollider
    public BoxCollider buttonFriendRelation;

    public GameObject friendReleas;
    public GameObject friendRequest;
    public GameObject friendReject;

    public GameObject bbsIcon;
    
		[SerializeField]
    protected string luckuBoxTapSE = "SE_001";

    // CvName
    public string CvName = "VC_033";

    // SEName
    public string seName = "SE_007";

		public DirectiveTutorialManager directiveTutorialManager;

    protected enum LuckyBoxStatus
    {
      NONE,
      APPEARED,
      OPENED
    }

    /// <summary>
    /// Load
    /// <summary>
    public override IEnumerator OnLoad(ControllerRequest request)
    {
      // アニメーション終了時の処理
      loadAnimationCompleted = OnAnimationCompleted;

      // ユーザーの変更フラグ
      isUserChanged = false;

      // 自ユーザー
      var user = Global.UserService.OwnUser;

      // 他ユーザー
      yield return StartCoroutine(FetchOtherUser(request));
      // FetchOtherUser leaves otherUser null when no user could be found, and the load stops here,
      // before any view or button reads it.
      if (otherUser == null)
      {
        yield break;
      }

      // 幸福の箱
      if (luckyBox != null && luckyBox.exist)
      {
        // When no box exists, the status is left as it was, which is NONE for a fresh instance.
        luckyBoxStatus = LuckyBoxStatus.APPEARED;
      }

      // Friend関連ボタン制御
      FriendButtonControl();

      // Bbs関連ボタン制御
      BbsButtonControll();

      // 部屋の表示
      yield return StartCoroutine(roomView.UpdateViewSync(otherUser.rooms.GetMainRoom()));

      // depatcher notify
      Dispatcher.Set("MyAvatar", user.avatar);
      Dispatcher.Set("OtherUserProfile", otherUser.profile);
      Dispatcher.Set("NaviAvatar", otherUser.avatar);
      // True only while the box is unopened. All the Set calls must come before Notify so that the
      // bound views see the whole state in one update.
      Dispatcher.Set("isLuckyBoxExist", luckyBoxStatus == LuckyBoxStatus.APPEARED);
      Dispatcher.Notify();

      // top部分のタイトルを更新
      View.Navi.HeaderNavi.GetInstance().UpdateTitle(otherUser.nickname);

			// isShowDirectiveTutorialをセット
			this.isShowDirectiveTutorial = directiveTutorialManager.IsShow(() => { return otherUser.uid == 1 && otherUser.isCanHelp; });

			// チュートリアルを表示
			if (this.isShowDirectiveTutorial) {
				// The predicate handed to IsShow is true only for the user whose uid is 1 and who
				// can be helped.
				directiveTutorialManager.Show();
			}

      yield return 0;
    }
    /// <summary>
    /// アニメーション終了時の処理
    /// <summary>
    IEnumerator OnAnimationCompleted() {
      // アバター再設定
      visitorAvatarView.ResetAvatar();
      myAvatarView.ResetAvatar();

      // チュートリアル表示
      yield return StartCoroutine( TryShowTutorialDialog() );

      // 挨拶
      if (! IsFormerSceneBbs())
      {
        // The greeting sound and voice are skipped when the previous scene in history is the feed
        // scene, but the greeting animations below still run.
        Sy.Util.SyAudio.PlaySE( seName );
        Sy.Util.SyAudio.PlayCV( CvName );
      }

      myAvatarView.Greet(false);
      visitorAvatarView.Greet(true);

      // プロフィールメッセージ表示
      if (otherUser.hasProfile() && !profileMessageObj.activeSelf)
      {
        // When the message is shown, OnProfileDisabled is not called from here. The help icon and
        // avatar Play therefore wait for whatever later hides the message.
        profileMessageObj.SetActive(true);
      }
      else
      {
        // With no profile, or with the message already active, this waits two seconds and then
        // shows the help icon and starts the avatars.
        yield return new WaitForSeconds(2.0f);
        OnProfileDisabled();
      }

      yield return 0;
    }

    protected bool IsFormerSceneBbs()
    {
      bool result = false;
      // Index 1 of the history is read here. The method is true only when that entry's name is
      // exactly "SocialFeedOther", and a null name gives false.
      string sceneName = Global.History.GetSceneNameAtHistory(1);
      result = (sceneName != null && sceneName == "SocialFeedOther") ? true : false;
      return result;
    }

    /// <summary>
    /// プロフィールメッセージ無効
    /// <summary>
    void OnProfileDisabled()
    {
      // プロフィールメッセージ無効
      if (profileMessageObj.activeSelf)
      {
        profileMessageObj.SetActive(false);
      }
      // ヘルプアイコン表示
      helpIconObj.SetActive(otherUser.isCanHelp);
      // キャラは動く
      myAvatarView.Play();
      visitorAvatarView.Play();
    }

    /// <summary>
    /// チュートリアルダイアログ
    /// <summary>
    protected IEnumerator TryShowTutorialDialog()
    {
			// ディレクティブチュートリアル中はスルー
			if (this.isShowDirectiveTutorial) {
				// Skipped during the directive tutorial. Otherwise the chain below opens at most
				// one unread tutorial, checked in the order 6, 7, 13: 6 needs the box to be
				// APPEARED and 7 needs otherUser.isCanHelp.
				yield break;
			}

      // 幸福の箱
      if ( luckyBoxStatus == LuckyBoxStatus.APPEARED && TutorialFuncManager.IsUnread(6) )
        { yield return StartCoroutine( TutorialFuncManager.TryLoadDialogModalById(6) ); }
      // 否応なく他人の部屋へ
      else if ( otherUser.isCanHelp && TutorialFuncManager.IsUnread(7) )
        { yield return StartCoroutine( TutorialFuncManager.TryLoadDialogModalById(7) ); }
      // みんなの部屋画面
      else if ( TutorialFuncManager.IsUnread(13) )
        { yield return StartCoroutine( TutorialFuncManager.TryLoadDialogModalById(13) ); }
    }

    /// <summary>
    /// 幸福の箱を押したかどうかを判定します。
    /// </summary>
    protected bool IsClickedLuckyBox ()
    {
      // RaycastAll returns every collider along the ray, not only the nearest one. The box is
      // therefore found even when another collider lies in front of it.
      Ray clickRay = Camera.main.ScreenPointToRay( Input.mousePosition );
      RaycastHit[] hits = Physics.RaycastAll( clickRay );

      foreach (var hit in hits) {
        if( hit.collider.gameObject.name == "LuckyBox"){

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// キッチンへ遷移
    /// <summary>
    public void LoadKitchen()
    {
			// Returns without loading when the current pointer ray hits an object named
			// "LuckyBox", so a tap on the box does not also go to the kitchen.
			if ( IsClickedLuckyBox() ) return;

			Global.SceneManager.LoadScene(
					"KitchenOther",
					ControllerRequest.Create("User", otherUser, "IsPrevRoomDirectiveTutorial", this.isShowDirectiveTutorial)
				);
    }

    /// <summary>
    /// 2F居間へ遷移
    /// <summary>
    public void LoadFloor()
    {
      // Only the user is passed on. Unlike LoadKitchen, this call does not forward the
      // directive-tutorial flag.
      Global.SceneManager.LoadScene("FloorOther", ControllerRequest.Create("User", otherUser));
    }

    /// <summary>
    /// ランダム表示のユーザーへ遷移
    /// <summary>
    public void LoadRandomVisitor()
    {
      // シーンリロード許可
      Global.SceneManager.IsReloadSceneEnable = true;

      // シーンリロード
      Global.SceneManager.LoadScene("MyOther");

      // シーンリロード許可を戻す
      Global.SceneManager.IsReloadSceneEnable = false;
    }

    /// <summary>
    /// ユーザー取得
    /// <summary>
    IEnumerator FetchOtherUser(ControllerRequest request)
    {
      // 初期化
      this.otherUser = null;
      
      // ユーザーをリクエストから取得
      Model.User otherUser = request.Get<Model.User>("User");
      // Only takes effect when the user is fetched remotely, where it is passed to
      // RequestOtherUser. The debug button reloads with this flag set.
      bool luckybox_force_appear = request.Get<bool>("LuckyBoxForceAppear");
      // A box given in the request is kept only when the request also carries the User. A remote
      // fetch replaces it with the service's box.
      luckyBox = request.Get<Model.Myrstn.LuckyBox>("LuckyBox");
      bool randomHelp = request.Get<bool>("RandomHelp");
			bool isPrevRoomDirectiveTutorial = request.Get<bool>("IsPrevRoomDirectiveTutorial");

      // 通信で取得
      if (otherUser == null)
      {
        // uidをリクエストから取得
        int uid = tryGetUid(request);

        // uidがない場合はランダム
        if (uid == 0)
        {
          // includeNpcをリクエストから取得
          bool includeNpc = false;
          // Read as object so that a missing or non-bool value leaves includeNpc false instead of
          // failing the cast.
          object includeNpcParam = request.Get<object>("IncludeNpc");
          if (includeNpcParam != null && includeNpcParam is bool)
          {
            includeNpc = (bool)includeNpcParam;
          }

          // ランダムユーザー取得
          yield return StartCoroutine( Global.UserService.RequestRandomVisitor(wasVisitingUid, includeNpc, GetRandomFromType(randomHelp, isPrevRoomDirectiveTutorial)) );
          uid = Global.UserService.RandomVisitorUid;

          // uidを取得できなかった場合は中止
          if (uid == 0) {
            // A zero uid from the random request ends the fetch with otherUser still null, and
            // OnLoad then stops.
            yield break;
          }
        }
        
        // ユーザー取得
        yield return StartCoroutine( Global.UserService.RequestOtherUser(uid.ToString(), luckybox_force_appear) );
        // The user and the box are read from Global.UserService after the request coroutine has
        // finished.
        otherUser = Global.UserService.OtherUser;
        luckyBox = Global.UserService.LuckyBox;
      }

      // ユーザーが変更された
      if (this.otherUser == null || this.otherUser.uid != otherUser.uid)
      {
        isUserChanged = true;
      }

      // ユーザー代入
      this.otherUser = otherUser;

      // ユーザーが取得できなかった場合は中止
      if (this.otherUser == null)
      {
        // A failed remote fetch leaves null here, so wasVisitingUid keeps the previous visit and
        // no log is written.
        yield break;
      }

      // ユーザー保存
      wasVisitingUid = this.otherUser.uid;

      // Log
      ActionLog.Social.LogDo(otherUser, "view_other");
    }

    /// <summary>
    /// Picks the first match in the order tutorial, help, room. For example, randomHelp true
    /// together with isPrevRoomDirectiveTutorial true gives "tutorial".
    /// </summary>
    private string GetRandomFromType(bool randomHelp, bool isPrevRoomDirectiveTutorial = false)
    {
      string randomFromType = string.Empty;
			if (isPrevRoomDirectiveTutorial) {
				randomFromType = "tutorial";
      } else if (randomHelp) {
        randomFromType = "help";
      }
      else {
        randomFromType = "room";
      }
      return randomFromType;
    }

    /// <summary>
    /// リクエストからuidを取得
    /// <summary>
    int tryGetUid(ControllerRequest request)
    {
      int uid = request.Get<int>("Uid");
      
      // intで取れない場合はstringで取る
      if (uid == 0)
      {
        // A zero from the int lookup falls back to a string value. For example, "123" gives 123,
        // an empty or missing string keeps 0 (random visitor), and a non-numeric string makes
        // int.Parse throw FormatException.
        var temp = request.Get<string>("Uid");
        if (!string.IsNullOrEmpty(temp))
        {
          uid = int.Parse(temp);
        }
      }

      return uid;
    }

    /// <summary>
    /// 更新
    /// <summary>
    void Update()
    {
      // アニメーション終了後に処理する
      if (!loadAnimationEnded || DialogCount > 0 ||
          (menuButton != null && menuButton.IsActive()))
      {
        // Taps are ignored until the load animation has ended, while any dialog is open and while
        // the menu button is active.
        return;
      }
      // 
      // ボタンを判定
      //
      if (Input.GetMouseButtonDown(0) ||
          Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
      {
        // The ray uses Input.mousePosition for touch as well as for mouse input.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        if (hits.Length <= 0)
        {
          return;
        }

        // Cleared on each tap so that a hit from an earlier tap cannot trigger an action.
        visitorAvatarObj = null;
        luckyBoxObj = null;

        // タッチ判定
        // 最初と最後にタッチされた「ヘルプ」の入ったものが配列に入るため
        // 全部のタッチ判定から「ヘルプ」を省く
        foreach (RaycastHit hit in hits)
        {
          GameObject clickedObject = hit.collider.gameObject;
          // Colliders named "Help" are skipped wherever they occur in the hit list, so they never
          // hide the box or the avatar behind them.
          if (clickedObject.name == "Help")
          {
            continue;
          }
          if (clickedObject.name == "LuckyBox")
          {
            luckyBoxObj = clickedObject;
          }
          else if (clickedObject.name == "ObjectVisitorAvatar")
          {
            visitorAvatarObj = clickedObject;
          }
        }

        // 幸福の箱クリック
        if (luckyBoxObj)
        {
          // When one ray hits both the box and the avatar, the box wins and the status dialog is
          // not opened.
          StartCoroutine(OnClickLuckyBox());
        }
        // ユーザークリック
        else if (visitorAvatarObj != null)
        {
          StartCoroutine(LoadStatusDialog());
        }
      }
    }

    protected IEnumerator LoadStatusDialog()
    {

      if (isDialogShowing)
      {
        yield break;
      }

      isDialogShowing = true;

      ControllerRequest req = ControllerRequest.Create(
        "User", otherUser,
        "IsMyOther", true,
        "IsBack", false
      );

      yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
        statusDialogPrefab, req, dialogParent)
      );
      // The flag is cleared only after the modal coroutine has finished, so repeated taps during
      // the dialog are dropped at the guard above.
      isDialogShowing = false;
    }

    public void showBbs()
    {
      // The feed scene gets the uid, the user object and "MyOther" as the scene to return to.
      ControllerRequest req = ControllerRequest.Create("LastScene", "MyOther");
      req.Set("Uid", otherUser.uid);
      req.Set("OtherUser", otherUser);
      Global.SceneManager.LoadScene("SocialFeedOther", req);
    }

    /// <summary>
    /// 幸福の箱をクリックしたとき
    /// </summary>
    protected IEnumerator OnClickLuckyBox()
    {
      // ダイアログ表示中
      if (isDialogShowing || luckyBoxStatus != LuckyBoxStatus.APPEARED)
      {
        yield break;
      }
      // The status is set before the null checks and before the server call, so any later tap
      // fails the status check even if opening stops early.
      luckyBoxStatus = LuckyBoxStatus.OPENED;

      if (luckyBoxObj == null || luckyBox == null)
      {
        yield break;
      }

      if (!string.IsNullOrEmpty(luckuBoxTapSE))
      {
        Sy.Util.SyAudio.PlaySE(luckuBoxTapSE);
      }

      // ダイアログ表示中
      isDialogShowing = true;

      App.View.Interior.LuckyBoxView luckyBoxView = luckyBoxObj.GetComponent<App.View.Interior.LuckyBoxView>();

      if (luckyBoxView != null)
      {
        luckyBoxView.ShowClickEffect();
      }

      // 幸運の箱開封リクエスト
      luckyBoxService = new Service.LuckyBoxService();
      // The server call to open the box runs before any dialog is shown. The dialogs below depend
      // on its result through IsSendPresnet.
      yield return StartCoroutine(luckyBoxService.OpenBox(luckyBox, otherUser.uid));

      // シーン切り替えが直っている場合はダイアログを表示しない
      if (Global.SceneManager.IsErrorChangeScene)
      {
        // When the scene change has failed, the method returns here. Neither dialog is shown, the
        // box object is not destroyed and isDialogShowing stays true.
        yield break;
      }

      // 幸福の箱開封ダイアログへ
      yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(luckyBoxAnimeDialogPrefab.gameObject));

      // 幸福の箱オブジェクトを消す
      Destroy(luckyBoxObj);

      // 最大値を越えた
      if (luckyBoxService.IsSendPresnet) {
        //上限数ダイヤログ
          Model.Common.ItemMaxQuantity itemMax = App.Model.Common.ItemMaxQuantity.CreateFromLuckyBox(luckyBox);
          // IsSendPresnet chooses the max-quantity dialog, built from the box by
          // ItemMaxQuantity.CreateFromLuckyBox. Otherwise the regular result dialog below gets the
          // box itself.
          ControllerRequest reqMax = App.Controller.ControllerRequest.Create(
                                       "Item",itemMax
                                     );
        
        yield return StartCoroutine(
                                    App.Global.SceneManager.InstantiateDialogModal(
                                      itemMaxQuantityDialogPrefab.gameObject,
                                      reqMax
                                    )
                                   );
      }
      // 最大値を越えていない
      else {

         // 幸福の箱結果ダイアログ
         ControllerRequest req = ControllerRequest.Create(
                                   "LuckyBox", luckyBox
                                 );
        // Whichever dialog was shown, isDialogShowing is cleared only after it closes. The gain
        // effect then starts at luckyBoxEffectPoint.
        yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
          luckyBoxResultDialogPrefab.gameObject, req));
      }
      
      // ダイアログ非表示
      isDialogShowing = false;

      // ポイント追加処理
      if (luckyBox.isPeco())
      {
        // The drop count is luckyBox.num. A box that is neither peco nor diamond plays no effect.
        App.View.Common.GainPeco gainPeco = pecoView.DropRand<App.View.Common.GainPeco>(luckyBoxEffectPoint, luckyBox.num);

        StartCoroutine(gainPeco.WaitAndPlay_CallHeader());
      }
			else if (luckyBox.isDiamond())
      {
        App.View.Common.GainDiamond gainDiamond = diamondView.DropRand<App.View.Common.GainDiamond>(luckyBoxEffectPoint, luckyBox.num);

        StartCoroutine(gainDiamond.WaitAndPlay_CallHeader());
			}
    }

    /// <summary>
    /// フレンドリレーションダイアログロード
    /// </summary>
    private IEnumerator OnLoadFriendRelationDialog()
    {
      yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
        friendRelationDialogController.gameObject,
        ControllerRequest.Create(
            "User", otherUser
        )
      ));
      // Called again after the relation dialog closes, so the buttons match any friend change made
      // in it.
      FriendButtonControl();
    }

    /// <summary>
    /// ボタン出し分け処理
    /// </summary>
    private void FriendButtonControl() 
    {
      //ボタンを一度非表示にしてから実行する
      buttonFriendRelation.enabled = false;
      // Everything is hidden first, so at most one of the three buttons ends up shown, checked in
      // the order friend, can request, waiting. The user with uid 1 gets none.
      friendReleas.SetActive(false);
      friendRequest.SetActive(false);
      friendReject.SetActive(false);

      if (otherUser.uid == 1) {
        return;
      }
      //フレンドのとき（解除ボタン表示）
      if (otherUser.is_friend)
      {
        buttonFriendRelation.enabled = true;
        friendReleas.SetActive(true);
      }
      //フレンドからのリクエストでないとき（リクエスト送信ボタン表示）
      else if (otherUser.CanFriendRequest())
      {
        buttonFriendRelation.enabled = true;
        friendRequest.SetActive(true);
      }
      //拒否ボタン表示
      else if (otherUser.IsFriendWaiting())
      {
        buttonFriendRelation.enabled = true;
        friendReject.SetActive(true);
      }
    }

    /// <summary>
    /// ボタン出し分け処理
    /// </summary>
    private void BbsButtonControll()
    {
      if (otherUser.uid == 1)
      {
        // The icon is only ever hidden here, never re-enabled. For other users it keeps the state
        // it had before.
        bbsIcon.SetActive(false);
      }
    }
    
#region デバッグ用ボタン処理
    void OnGUI() 
    {
      // Debug buttons are drawn only when Global.CanDisplayDebugObject is true. The stove reset
      // button appears only for the user with uid 1.
      if (Global.CanDisplayDebugObject) 
      {
        //幸福の箱表示ボタン
        if (GUI.Button( new Rect( 40,40,140,40 ), "Luckubox Appear" )) 
        {
          debugLuckyBoxForceAppear();
        }
        if (otherUser != null && otherUser.uid == 1 && GUI.Button(new Rect(200, 40, 140, 40), "Reset NpcStoves"))
        {
          StartCoroutine(debugResetNpcStoves());
        }
      }
    }

    //幸福の箱強制表示
    void debugLuckyBoxForceAppear() 
    {
      // Reloads this scene for the same uid, and FetchOtherUser then forwards LuckyBoxForceAppear
      // to RequestOtherUser.
      var reload_request = ControllerRequest.Create("Uid", otherUser.uid, "LuckyBoxForceAppear", true);
      Global.SceneManager.IsReloadSceneEnable = true;
      Global.SceneManager.LoadScene( "MyOther", reload_request );
      Global.SceneManager.IsReloadSceneEnable = false;
    }

    private IEnumerator debugResetNpcStoves()
    {
      // The reload starts only after the reset request has finished, so the new load fetches the
      // state after the reset.
      yield return StartCoroutine(new Service.KitchenService().RequestResetNpcStoves());
      var reload_request = ControllerRequest.Create("Uid", otherUser.uid);
      Global.SceneManager.IsReloadSceneEnable = true;
      Global.SceneManager.LoadScene("MyOther", reload_request);
      Global.SceneManager.IsReloadSceneEnable = false;
    }

#endregion

  }
}
