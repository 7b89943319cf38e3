/*
 * Runs the scene for visiting another user's kitchen. OnLoad takes the user from the request or
 * fetches it by uid, builds the stoves, then binds my avatar and the friend's avatar in turn,
 * waiting for each texture to load. Help taps on stoves are batched: each tap plays its own start
 * animation, and the first tap's routine waits until every start animation has ended, then empties
 * the queue into a single help request. RequestHelp keeps only one request in flight, marks the
 * cached stoves as helped, plays the result animations side by side, and turns input back on once
 * they end. Header, footer and colliders stay disabled from the tap until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.Kitchen;
using App.Service;
using App.Util;
using App.View;
using App.View.Kitchen;
using App.View.Common.Bind;
using UnityEngine;
using App.Controller.My;
using App.Controller.Common;
using App.View.Navi;
using Sy.Util;

namespace App.Controller.Kitchen {

public class KitchenOtherController : SceneController
{
	public const int ICON_INDEX_GREET= 1 ;
	[SerializeField]
	protected StatusDialogController statusDialog;
	[SerializeField]
	protected MyAvatarContainerView myAvatarContainer;
	[SerializeField]
	protected FriendAvatarView friendAvatar;
	[SerializeField]
	private List<GameObject> icons;
	[SerializeField]
	private BoxCollider[] colliders;
	[SerializeField]
	private DirectiveTutorialManager helpDTManager;
	[SerializeField]
	private DirectiveTutorialManager randomVisitDTManager;
	private Service.KitchenService kitchenService = new Service.KitchenService();
	private Service.HelpService helpService = new Service.HelpService();
	private User otherUser;
	private Stoves stoves;
	/// <summary>
	/// Taps are queued here until the batch is sent. The two id lists hold the stoves whose start
	/// or result animations are still playing, and an empty list means none is running.
	/// </summary>
	private Queue<StoveStatusHelp> helpStatusQueue = new Queue<StoveStatusHelp>();
	private List<int> helpAnimeStoveIds = new List<int>();
	private List<int> helpResultAnimeStoveIds = new List<int>();
	private bool isReadFeatureRatingFuncTutorial;
	private bool isRequesting;
	private bool isPrevRoomDirectiveTutorial ;

	public override IEnumerator OnLoad(ControllerRequest request)
	{
		loadAnimationCompleted = OnAnimationCompleted;
		
		yield return StartCoroutine(GetOtherUser(request));
		// A null user means GetOtherUser already showed an error, so loading stops here.
		if(otherUser == null)yield break;

		yield return StartCoroutine(LoadStoves());
		
		Dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
		Dispatcher.Notify();
		while(!myAvatarContainer.AvatarView.CompleteLoadTexture)
		{
			yield return new WaitForEndOfFrame();
		}
		// Help state is cleared on every load, so nothing queued before carries over into this
		// visit.
		isRequesting = false;
		helpStatusQueue.Clear();
		helpAnimeStoveIds.Clear();
		helpResultAnimeStoveIds.Clear();
		Dispatcher.UnRegist(myAvatarContainer.AvatarView);
		
		Dispatcher.Set("FriendAvatar", otherUser.avatar);
		Dispatcher.Notify();
		
		HeaderNavi.GetInstance().UpdateTitle(otherUser.nickname);
		
		while(!friendAvatar.CompleteLoadTexture)
		{
			yield return new WaitForEndOfFrame();
		}
		
		MyController.SetMyrstnCache(null);
		
		// The help tutorial appears only for a user whose IsMio is true, whose stoves loaded, and
		// who can still be helped.
		if(helpDTManager.IsShow(() => otherUser.IsMio() && stoves != null && stoves.CanHelpMore()))
		{
			helpDTManager.Show();
		}
	}

	/// <summary>
	/// Runs after the load animation. Input is turned on only at the end, after my avatar has
	/// appeared and any feature-rating tutorial has finished.
	/// </summary>
	private IEnumerator OnAnimationCompleted()
	{
		if(otherUser == null)yield break;
		
		friendAvatar.PlayOneShot(AvatarAnimation.BYEBYE);
		yield return StartCoroutine(myAvatarContainer.Appear());

		if(stoves.HasFeatureRating(true))
		{
			yield return  StartCoroutine(TryLoadFeatureRatingFuncTutorial())  ;
		}
		
		SetActiveButtons(true);
	}

	private IEnumerator GetOtherUser(ControllerRequest request)
	{
		otherUser = request.Get<User>("User");
		isPrevRoomDirectiveTutorial = request.Get<bool>("IsPrevRoomDirectiveTutorial");

		// A user passed in the request skips the network fetch.
		if(otherUser != null)yield break;
		
		int uid = request.TryGetUid();
		// A uid of 0 falls back to 1 in debug builds. Otherwise an error dialog is shown and
		// awaited until it closes, which leaves otherUser null.
		if(uid == 0)
		{
			if(Debug.isDebugBuild)
			{
				uid = 1;
			}
			else
			{
				Sy.SyApiError error = new Sy.SyApiError(Sy.HttpStatusCode.InternalServerError, "Kitchen other error");
				var coroutine = SySingleton<ErrorManager>.GetInstance().ShowErrorDialog(error, null, null);
				SyGlobal.BeginCoroutine(coroutine);
				while(SySingleton<ErrorManager>.GetInstance().IsShowErrorDialog
				|| SySingleton<ErrorManager>.GetInstance().IsShowingErrorDialog)
				{ yield return 0; }
				yield break;
			}
		}
		yield return StartCoroutine(Global.UserService.RequestOtherUser(uid.ToString()));
		otherUser = Global.UserService.OtherUser;
	}

	private IEnumerator LoadStoves()
	{
		// When the user data already holds stoves, they are built from it and then copied field by
		// field, so the scene works on its own Stoves object. Otherwise they are requested from
		// the server.
		if(otherUser.stoves != null)
		{
			Stoves workStoves = new Stoves();
			workStoves.InitStovesFromUserData(otherUser);
			stoves = CopyStoves(workStoves);
		}
		else
		{
			yield return StartCoroutine(kitchenService.RequestLoad(otherUser.uid));
			stoves = kitchenService.Stoves;
		}
		if(stoves != null)
		{
			Dispatcher.Set("Stoves", stoves.stove);
			// Icons are shown when no more help is possible, or when the stoves could not be
			// loaded.
			IconControl(!stoves.CanHelpMore());
		}
		else
		{
			IconControl(true);
		}
	}

	public void showBbs()
	{
		var cReq = ControllerRequest.Create("LastScene", "KitchenOther");
		cReq.Set("Uid",otherUser.uid);
		cReq.Set("OtherUser", otherUser);
		Global.SceneManager.LoadScene("SocialFeedOther", cReq);
	}

	private void OnHelp(StoveStatusHelp status)
	{
		StartCoroutine(HelpRoutine(status));
	}

	private void OnLoadStatusDialog()
	{
		Global.SceneManager.InstantiateDialog(statusDialog.gameObject, ControllerRequest.Create("Uid", otherUser.uid));
	}

	private IEnumerator HelpRoutine(StoveStatusHelp st)
	{
		// Input is disabled on every tap and turned back on only inside RequestHelp. For example,
		// if stove 3 is tapped and stove 5 is tapped during 3's animation, 5 is only queued, and
		// 3's WaitAndRequest later sends [3, 5] together.
		SetActiveButtons(false);
		if(IsHelpStartAnimationRunning())
		{
			AddHelpQueueAndRunHelpAnimation(st);
		}
		else
		{
			yield return StartCoroutine(WaitAndRequest(st));
		}
	}

	protected void AddHelpQueueAndRunHelpAnimation(StoveStatusHelp st)
	{
		helpStatusQueue.Enqueue(st);
		StartCoroutine(RunHelpStartAnimation(st));
	}

	protected IEnumerator WaitAndRequest(StoveStatusHelp st)
	{
		AddHelpQueueAndRunHelpAnimation(st);
		while(IsHelpStartAnimationRunning())
		{
			yield return new WaitForFixedUpdate();
		}

		var reqList = new List<StoveStatusHelp>();
		// This drains every status queued while the animations ran, its own included.
		while(helpStatusQueue.Count > 0)
		{
			reqList.Add(helpStatusQueue.Dequeue());
		}
		yield return StartCoroutine(RequestHelp(reqList));
	}

	protected IEnumerator RunHelpStartAnimation(StoveStatusHelp st)
	{
		helpAnimeStoveIds.Add(st.stove.stove_id);
		yield return StartCoroutine(st.HelpAnimation());
		helpAnimeStoveIds.Remove(st.stove.stove_id);
	}

	protected bool IsHelpStartAnimationRunning()
	{
		return helpAnimeStoveIds.Count > 0;
	}

	private IEnumerator RequestHelp(List<StoveStatusHelp> statuses)
	{
		// Waits while another batch is still in flight, so two help requests never overlap.
		while(isRequesting)
		{
			yield return new WaitForFixedUpdate();
		}

		isRequesting = true;
		var stoveIds = new List<int>();
		foreach(var st in statuses)
		{
			stoveIds.Add(st.stove.stove_id);
		}
		yield return StartCoroutine(helpService.RequestDo(otherUser.uid, stoveIds));
		isRequesting = false;

		// Marks the matching stoves in the cached user data as helped, the same data LoadStoves
		// copies from.
		if(otherUser.stoves != null)
		{
			foreach(var stove in otherUser.stoves)
			{
				if(stoveIds.Contains(stove.stove_id))
				{
					stove.HasHelped();
				}
			}
		}
		// With no responses for these ids, the screen is reloaded and input is turned back on,
		// with no animations.
		if(!helpService.HasReponces(stoveIds))
		{
			Global.History.Reload();
			SetActiveButtons(true);
			yield break;
		}
		
		foreach(var st in statuses)
		{
			HelpResult helpResult;
			if(helpService.HelpResultDict.TryGetValue(st.stove.stove_id, out helpResult))
			{
				// Result animations start together, one for each stove that has a result. Stoves
				// with no entry play nothing.
				StartCoroutine(RunHelpResultAnimation(st, helpResult));
			}
		}

		while(IsHelpResultAnimationRunning())
		{
			yield return new WaitForFixedUpdate();
		}
		SetActiveButtons(true);

		// Once no more help is possible, the friend bows unless every help failed, the icons are
		// shown, and the random-visit tutorial may appear.
		if(stoves.CanHelpMore())yield break;
		if(!helpService.IsAllFailed())
		{
			friendAvatar.PlayOneShot(AvatarAnimation.BOW, AvatarAnimation.STAND);
			SyAudio.PlayCV("VC_019");
		}
		IconControl(true);
		if(randomVisitDTManager.IsShow(() => otherUser.IsMio()))
		{
			randomVisitDTManager.Show();
		}
	}

	protected bool IsHelpResultAnimationRunning()
	{
		return helpResultAnimeStoveIds.Count > 0;
	}

	private IEnumerator RunHelpResultAnimation(StoveStatusHelp status, HelpResult helpResult)
	{
		// The id stays in the list for the whole animation, so RequestHelp waits for both the
		// success and the failure paths.
		helpResultAnimeStoveIds.Add(status.stove.stove_id);
		
		if(helpService.IsSuccess(status.stove.stove_id))
		{
			myAvatarContainer.AvatarView.PlayOneShot(AvatarAnimation.FROLIC);
			friendAvatar.PlayOneShot(AvatarAnimation.FROLIC);
			SyAudio.PlaySE("SE_008");
			yield return StartCoroutine(status.HelpResultAnimation(helpResult));
			yield return StartCoroutine(HeaderNavi.GetInstance<MainHeaderNavi>().TryWaitLevelup());
			if(helpResult.feature_rating > 0)
			{
				yield return StartCoroutine( TryLoadFeatureRatingFuncTutorial() );
			}
		}
		else
		{
			yield return StartCoroutine(status.HelpFailAnimation());
		}

		helpResultAnimeStoveIds.Remove(status.stove.stove_id);
	}

	private IEnumerator TryLoadFeatureRatingFuncTutorial()
	{
		if(isReadFeatureRatingFuncTutorial)yield break;
		// The flag is set before waiting, so animations running side by side, or
		// OnAnimationCompleted, open the tutorial at most once per scene instance.
		isReadFeatureRatingFuncTutorial = true;
		
		yield return StartCoroutine(
			TutorialFuncManager.TryLoadDialogModalByTutorialFunc(kitchenService.tutorialFunc));
	}

	/// <summary>
	/// icons are matched by position. When uid is 1, the entry at ICON_INDEX_GREET is skipped and
	/// keeps whatever active state it had.
	/// </summary>
	private void IconControl(bool active)
	{
		var cnt = 0;
		foreach (var icon in icons) {
			if(cnt == ICON_INDEX_GREET && otherUser.uid == 1 )
			{
				//リズムチューターに「よろしく」アイコンを非表示
				cnt++;
				continue;
			}
			icon.SetActive(active);
			cnt++;
		}
	}

	private void SetActiveButtons(bool isActive)
	{
		HeaderNavi.GetInstance<MainHeaderNavi>().SetActiveButtons(isActive);
		CommonFooterController.GetCommonFooterController().SetActiveButtons(isActive);
		foreach(var collider in colliders)
		{
			collider.enabled = isActive;
		}
	}

	void OnLoadMyOhterScene()
	{
		Global.SceneManager.LoadScene("MyOther", ControllerRequest.Create("RandomHelp", true, "IsPrevRoomDirectiveTutorial", isPrevRoomDirectiveTutorial ));
	}

	void OnLoadBbsScene()
	{
		var cReq = ControllerRequest.Create("Uid", otherUser.uid);
		cReq.Set("OtherUser", otherUser);
		Global.SceneManager.LoadScene("SocialFeedOther", cReq);
	}

	void OnTimerCompletedEvent(StoveStatusHelp status)
	{
		// A finished timer shows the icons only when no stove can be helped any more.
		if(stoves.CanHelpMore())return;
		IconControl(true);
	}

	/// <summary>
	/// Counts are copied, num_empty_table is reset to 0, served_food_ids starts empty, and each
	/// stove is copied with CopyStove.
	/// </summary>
	protected Stoves CopyStoves(Stoves orgStoves)
	{
		Stoves copy = new Stoves();

		copy.total_num  = orgStoves.total_num;
		copy.buy_num 	= orgStoves.buy_num;
		copy.cook_num 	= orgStoves.cook_num	;
		copy.hitotema_num 	= orgStoves.hitotema_num;
		copy.cleanup_num   = orgStoves.cleanup_num;
		copy.serve_num 	= orgStoves.serve_num;
		copy.num_empty_table 	= 0;
		copy.served_food_ids 	= new List<int>();
		copy.stove = new List<Stove>();

		for(int i = 0; i < orgStoves.stove.Count ; i++)
		{
			copy.stove.Add(	CopyStove(orgStoves.stove[i]) );
		}
		return copy;
	}
	protected Stove CopyStove(Stove s)
	{
		Stove copy = new Stove();
		copy.stove_id = s.stove_id;
		copy.level = s.level;
		// Null status strings stay null, and the others are copied with string.Copy.
		copy.status = s.status == null ? null :  string.Copy(s.status);
		copy.after_upgrade_status = s.after_upgrade_status == null ? null : string.Copy(s.after_upgrade_status);
		copy.food_id= s.food_id;
		copy.cook_time= s.cook_time;
		copy.num = s.num;
		
		copy.rating = s.rating;
		copy.confirmed_rating = s.confirmed_rating;
		copy.feature_rating = s.feature_rating;
		copy.confirmed_feature_rating = s.confirmed_feature_rating;

		copy.time_for_expand = s.time_for_expand;
		copy.time_for_upgrade = s.time_for_upgrade;
		copy.cooking_remain_time = s.cooking_remain_time;
		copy.upgrade_remain_time = s.upgrade_remain_time;
		copy.expand_remain_time = s.expand_remain_time;
		copy.master = s.master;
		copy.can_help = s.can_help;
		copy.unlock = s.unlock;
		copy.m_CookingLastCheckTime = s.m_CookingLastCheckTime;
		copy.m_ExpandLastCheckTime = s.m_ExpandLastCheckTime;
		copy.m_UpgradeLastCheckTime = s.m_UpgradeLastCheckTime;

		return copy;
	}
}

}
