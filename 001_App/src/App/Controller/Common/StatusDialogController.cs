/*
 * Shows a user's profile and the actions allowed for that user. OnLoad takes the user from the
 * request, fetches one by uid from the server, or falls back to the own user, then pushes labels
 * to the dispatcher and logs views of other users' profiles. Button visibility is set only after
 * the load animation, when ButtonControll runs. Friend removal asks through a modal confirm
 * dialog, sends the remove request and tells the passed friend list to rebuild itself.
 */
using System.Collections;
using UnityEngine;
using App;
using App.Model;
using App.Service;
using App.Controller;
using App.Controller.FriendList;

namespace App.Controller.Common {
/// <summary>
/// StatusDialogController
/// </summary>
public class StatusDialogController : DialogController {
	//基本データ取得
	protected User user;
	/// <summary>
	/// Taken from the request; when true the restaurant and comment edit buttons are hidden.
	/// </summary>
	protected bool isMyOther = false;
	/// <summary>
	/// Compared with user.uid to hide the BBS button when the viewed user is this owner.
	/// </summary>
	protected int ownerId;
	/// <summary>
	/// Optional; when given, it is refreshed after a friend is removed.
	/// </summary>
	protected FriendListController friendList;

	//注文口（BBS）
	[SerializeField]
	protected GameObject bbsButtonObj;
	//厨房化リクエスト
	[SerializeField]
	protected GameObject restaurantButtonObj;
	//フレンドになる（未フレンドのみ
	[SerializeField]
	protected GameObject friendRequestButtonObj;
	//コメント編集（自ユーザーのみ
	[SerializeField]
	protected GameObject commentEditButtonObj;
	[SerializeField]
	protected GameObject otherStatusObj;

	[SerializeField]
	protected GameObject dialog;
	[SerializeField]
	protected GameObject helpButtonObj;

	[SerializeField]
	protected DialogController friendRelationDialogController;

	[SerializeField]
	protected CustomUILabel levelLabel;
	[SerializeField]
	protected UILocalize friendRelationship;

	[SerializeField]
	protected GameObject friendRemoveButtonObj;
	[SerializeField]
	protected DialogController removeConfirmDialog;
	
	//dispatcher設定
	public const string KEY_STATUS_DIALOG_NICKNAME_SUFFIX = "Status_Dialog_Nickname_Suffix";

	public override IEnumerator OnLoad(ControllerRequest request) {
		loadAnimationCompleted = OnAnimationCompleted;
		isBack = true;
		user = request.Get<User>("User");
		isMyOther = request.Get<bool>("IsMyOther");
		ownerId = request.Get<int>("OwnerId");
		object isBackEnable = request.Get<object>("IsBack");
		// The "as" cast leaves this null for any object that isn't a FriendListController.
		friendList = request.Get<object>("FriendList") as FriendListController;
		if (isBackEnable != null && isBackEnable is bool) {
			isBack = (bool)isBackEnable;
		}

		if(user == null) {
			// Without a User object, a nonzero uid other than the own one is fetched from the
			// server; a zero or own uid, or a fetch that yields no user, falls back to the own
			// user.
			int uid = request.Get<int>("Uid");
			if(uid != 0 && uid != Global.UserService.OwnUser.uid) {
				yield return StartCoroutine( Global.UserService.RequestOtherUser( uid.ToString() , false ) );
				user =  Global.UserService.OtherUser;
			}
			if(user == null) {
				user = Global.UserService.OwnUser;
			}
		}

		// Stops before touching the view if even the own user is missing.
		if(user == null) {
			yield break;
		}
		levelLabel.text = user.level.ToString();
		string nickname = user.nickname;
		if(user.uid != 1) {
			// The shown count is FriendNum plus one, e.g. FriendNum 4 is shown as "5".
			Dispatcher.Set("FriendsNumber", (user.FriendNum + 1).ToString());
			Dispatcher.Set("MaxFriendsNumber", (user.max_friend_num).ToString());
			if(!user.IsOwn)
			{
				friendRelationship.key = GetRelationship();
			}
			//ダ・ビがない場合は" （ゲスト）"をつく
			if(!user.IsDx) {
				//フレンド紹介時もこちらのプロフィールに飛ばすので
				//user.nicknameを直接変更しない
				string suffix = Localization.Localize(KEY_STATUS_DIALOG_NICKNAME_SUFFIX);
				// Only the local copy gets the suffix, e.g. a guest named "A" is shown as "A"
				// followed by the localized suffix.
				nickname += suffix;
			}
		} else {
			//uid=1のときは常に"－（ひみつ）"とする
			//他人のクライアントもこの処理を通過するので"非表示"とする。
			string disp = Localization.instance.Get("Common_Label_Secret");
			Dispatcher.Set("FriendsNumber", disp);
			Dispatcher.Set("MaxFriendsNumber", disp);
			//シェフを名乗ると言いながらプロフィールはゲストさんの仕様
			friendRelationship.key = "Status_Dialog_Label_Friend";
		}
		Dispatcher.Set("Nickname", nickname);
		Dispatcher.Set("Profile", user.profile);
		Dispatcher.Set("LikeColor", user.like_color);
		Dispatcher.Set("LikeRecipe", user.like_recipe);
		dispatcher.Set("Avatar", user.avatar);
		if(string.IsNullOrEmpty(user.title_name)) {
			Dispatcher.Set("SubTitleLabel", string.Empty);
		} else {
			Dispatcher.Set("SubTitleLabel", user.title_name);
		}
		
		dispatcher.Notify();

		//プロフィール閲覧ログ取得
		//ログ記録先は被ユーザ
		if(user.uid != Global.UserService.OwnUser.uid) {
			// Only profiles of other users are logged, and the entry is recorded against the
			// viewed user.
			App.Util.ActionLog.Social.LogDo(user,"view_profile");
		}
	}

	private IEnumerator OnLoadFriendRelationDialog()
	{

		// This dialog closes before the relation dialog opens as a modal with the same user.
		Global.SceneManager.CloseDialog(this);
		
		yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(friendRelationDialogController.gameObject,ControllerRequest.Create(new object[]{"User", user})));

	}

	/// <summary>
	/// アニメーション終了時のコールバック
	/// </summary>
	private IEnumerator OnAnimationCompleted()
	{
		ButtonControll();
		yield return 0;
	}

	/// <summary>
	/// ボタンの表示をコントロール
	/// </summary>
	private void ButtonControll()
	{
		//注文口（BBS）
		bbsButtonObj.SetActive(!user.IsOwn && ownerId != user.uid && user.uid != 1);
		//厨房化リクエスト
		restaurantButtonObj.SetActive(!user.IsOwn && !isMyOther);
		otherStatusObj.SetActive(!user.IsOwn);
		helpButtonObj.SetActive(user.isCanHelp);
		
		//フレンドになる（未フレンドのみ
		friendRequestButtonObj.SetActive(!user.IsOwn);
		
		
		
		//ボタンの制御
		bool enable = !user.IsOwn && user.CanFriendRequest() && !user.IsFriendWaiting();
		// The collider follows the same test as the sprite tint, so a greyed button also ignores
		// taps.
		friendRequestButtonObj.GetComponent<BoxCollider>().enabled = enable;
		
		if(!user.IsOwn)
		{
			// Grey tint for a button that cannot send a request right now; the sprites are white
			// when it can.
			UnityEngine.Color c = new UnityEngine.Color(100f / 255f, 100f / 255f, 100f / 255f, 1f);
			
			UISprite[] sps = friendRequestButtonObj.GetComponentsInChildren<UISprite>();
			
			foreach( UISprite sp in sps )
			{
				sp.color = user.CanFriendRequest() && !user.IsFriendWaiting() ? new UnityEngine.Color(255f / 255f, 255f / 255f, 255f / 255f, 1f) : c;
			}
		}

		//他人でフレンドならフレンド解除ボタンを表示
		if(!user.IsOwn && user.uid != 1 && !user.IsDx)
		{
			// For another user who is not uid 1 and not IsDx, this overrides the settings above so
			// that only the remove button is shown.
			bbsButtonObj.SetActive(false);
			restaurantButtonObj.SetActive(false);
			friendRequestButtonObj.SetActive(false);
			friendRemoveButtonObj.SetActive(true);
		}
		else
		{
			friendRemoveButtonObj.SetActive(false);
		}
		

		//コメント編集（自ユーザーのみ）
		commentEditButtonObj.SetActive(user.IsOwn && !isMyOther);
	}

	/// <summary>
	/// マイプロフィール編集のボタン
	/// </summary>
	public void OnClickMyProfileEditButton()
	{
		// Does nothing if no edit dialog is assigned; otherwise it opens that dialog and closes
		// this one.
		if(dialog == null) { return; }
		Global.SceneManager.InstantiateDialog(dialog.gameObject);
		Global.SceneManager.CloseDialog(this);
	}

	/// <summary>
	/// マイお店ボタンタッチ
	/// </summary>
	public void OnClickMyOtherButton()
	{
		if(user.IsOwn) { return; }
		Global.SceneManager.LoadScene("MyOther", ControllerRequest.Create(new object[]{"User", user, "LuckyBox", Global.UserService.LuckyBox }));
	}

	/// <summary>
	/// 掲示板へ飛ぶ処理
	/// </summary>
	public void OnClickBbsButton()
	{
		if(user.IsOwn) { return; }

		// An empty request is filled with the user's uid and user object for the social feed
		// scene.
		var controllerRequest = ControllerRequest.Create(new object[0]);
		controllerRequest.Set("Uid", user.uid);
		controllerRequest.Set("OtherUser", user);
		//ソーシャルフィードへ飛ぶ
		Global.SceneManager.LoadScene("SocialFeedOther", controllerRequest);
	}

	public string GetRelationship()
	{
		// Returns a localization key rather than text; the view shows the matching label.
		if(!user.is_friend)
		{
			return "Status_Dialog_Label_Other";
		}
		else
		{
			return "Status_Dialog_Label_Friend";
		}
	}

	public void LoadFriendKitchen()
	{
		Global.SceneManager.LoadScene("KitchenOther", ControllerRequest.Create(new object[]{"User", user }));
	}


	/// <summary>
	/// フレンド解除logic
	/// </summary>
	public IEnumerator OnRemoveFriend()
	{
		
		
		// Disabling this component during the confirmation keeps it from reacting to other input
		// until the answer arrives.
		this.enabled = false;
		//確認ダイアログ
		bool isOk = false;
		ControllerRequest tgt = ControllerRequest.Create(new object[]{"Text", Localization.instance.Get ("Status_Dialog_Label_Text")});
		yield return StartCoroutine( Global.SceneManager.InstantiateDialogModal(removeConfirmDialog.gameObject,tgt,null, (DialogController dialog) => { 
			ConfirmDialogController c = dialog as ConfirmDialogController;
			// isOk is filled by the modal's close callback, so it is only read after the coroutine
			// returns.
			isOk = c.IsOk();
		} ));
		
		//もしOKならば、フレンド解除し、フレンドリストを更新
		if(isOk){
			yield return StartCoroutine( new FriendListService().RequestFriendRemove( user.uid.ToString() ) );
			
			if(friendList != null) {
				// SendMessage calls InitializeFriendList by name with true, so the list must have
				// a method of that name.
				friendList.SendMessage("InitializeFriendList",true);	
			}
			Global.SceneManager.CloseDialog(this);
			
		}
		else
		{
			// On cancel the component is enabled again and the dialog stays open.
			this.enabled = true;
		}
		
	}
	
}
}
