/*
 * Drives the footer's badge counters and button states from the signed-in user's data. OnLoad
 * waits until the user service has an own user, hides the examination-only objects in examination
 * mode, and subscribes once to user updates. It then draws the badges and, when a castle event is
 * running, makes the join-status and recipe-panel requests. Afterwards, user-update events and the
 * public Update* methods route through GetUser or the cached user into the two private redraw
 * methods. UpdateUserDataForFooter draws the quest, stove and social badges, and
 * UpdateFooterMenuBadge draws the menu badge. OnDestroy removes the subscription.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.View.Common;
using Sy.Util;
using Sy;
using App.Model;
using App.Model.Kitchen;
using App.Util;

namespace App.Controller.Common
{
		public class CommonFooterController : StaticController
		{

				[SerializeField]
				private GameObject badgeClearQuest;

				// 窯多数表示
				[SerializeField]
				private SingleText badgeStoveFinish;

				// コミュニケーション機能全てのバッジ
				[SerializeField]
				private SingleText badgeSocial;

				// 掲示板未読件数
				[SerializeField]
				private SingleText badgeBbsUnread;

				// 申請中のフレンド数
				[SerializeField]
				private SingleText badgeFriendWaiging;
			
				// ガチャフィーバー中のバッジ
				[SerializeField]
				private SingleText badgeGachaFever;

				// その他全てのバッジ
				[SerializeField]
				private SingleText badgeMenu;

				[SerializeField]
				private BoxCollider menuButtonCollider;

				[SerializeField]
				private BoxCollider[] buttonColliders;

				[SerializeField]
				protected GameObject[] examinationHideObjects;

				public string buttonGachaIconNomal = "button_gacha_0"; // 通常状態
				public string buttonGachaIconFever = "button_gacha_1"; // フィーバー中
				//上記のボタンの画像
				[SerializeField]
				protected UISprite buttonGachaIcon;

				protected User user;

				private bool m_IsInitEnd = false;

				/// <summary>
				/// Finds the footer by its "CommonFooter" tag, so the footer object must carry that
				/// tag.
				/// </summary>
				public static GameObject GetCommonFooter()
				{
						GameObject footer = GameObject.FindGameObjectWithTag ("CommonFooter");
						return footer;
				}

				public static CommonFooterController GetCommonFooterController ()
				{
						GameObject footer = GetCommonFooter ();
						return footer.GetComponent<CommonFooterController> ();
				}

				public override IEnumerator OnLoad (ControllerRequest request)
				{
						// Polls once per frame until the own user exists, because every badge
						// below reads fields from it.
						while (Global.UserService.OwnUser == null) {
								yield return 0;
						}

				// In examination mode every listed object is deactivated; a null or empty array
				// skips this step.
				if (Sy.SyServerConfig.IsExamination)
				{
					if(examinationHideObjects != null && examinationHideObjects.Length > 0)
					{
						foreach (var target in examinationHideObjects)
						{
							target.SetActive(false);
						}
					}
				}

						this.user = Global.UserService.OwnUser;

						// 初期化 
						if (!m_IsInitEnd)
						{
				Global.UserService.onUserUpdate += OnChangeUserModel;
			}

						m_IsInitEnd = true;

						this.UpdateUserDataForFooter ();
						this.UpdateFooterMenuBadge ();

						// The anchor camera is filled in one frame later, from a Camera on the
						// parent, and only when none was assigned.
						yield return 0;

						UIAnchor anchor = this.GetComponent<UIAnchor> ();
						if (anchor.uiCamera == null) {
								anchor.uiCamera = anchor.transform.parent.GetComponent<Camera> ();
						}


					// 野望の勲章呼び出しタイミング
					if(Global.CastleTeamService.IsCastleOnEvents() )
					{
						// フッター確認して初回のみ呼び出し
						if(!Global.CastleTeamService.IsTeamJoin())
						{
							yield return StartCoroutine(Global.CastleTeamService.RequestCastleGetJoinStatus());
						}
						
						// フッター確認して初回のみ呼び出し
						if(Global.CastleTeamService.IsTeamJoinEventActive ())
						{
							if(!Global.CastleTeamService.IsRecipePanelButtonShow())
							{
								yield return StartCoroutine(Global.CastleTeamService.RequestCastleRecipePanel() );
							}
						}
					}
				}

				/// <summary>
				/// 窯の表示数が変わったときに通知を受け取るコールバック関数.
				/// </summary>
				public void UpdateStoves (List<Stove> stoves)
				{
						GetUser ().stoves = stoves;
						UpdateUserDataForFooter ();
				}

				/// <summary>
				/// フレンド申請中の数が変わったとき
				/// GetUserで取れるフレンド申請中の数が更新されてない場合はこちらを呼ぶ.
				/// </summary>
				/// <param name="num">Number.</param>
				public void UpdateFriendNumWaiging (int num)
				{
						GetUser ().num_waiting = num;
						UpdateUserDataForFooter ();
						UpdateFooterMenuBadge ();
				}

				/// <summary>
				/// フッターの表示をアップデートする.
				/// </summary>
				/// <param name="user">User.</param>
				public void UpdateUserDataForFooter (User user)
				{
						this.user = user;
						this.UpdateUserDataForFooter ();
						this.UpdateFooterMenuBadge ();
				}

				/// <summary>
				/// Redraws only the quest and stove badges; the menu badge is left as it is.
				/// </summary>
				public void UpdateQuest ()
				{
						this.UpdateUserDataForFooter ();
				}

				/// <summary>
				/// フッターメニューボタンを有効/無効にセット.
				/// </summary>
				/// <param name="enabled">If set to <c>true</c> enabled.</param>
				public void SetEnabledMenuButton (bool enabled)
				{
						this.menuButtonCollider.enabled = enabled;
				}

				/// <summary>
				/// 有効/無効ボタンを設定
				/// </summary>
				/// <param name="isActive">If set to <c>true</c> is active.</param>
				public void SetActiveButtons (bool isActive)
				{
						this.SetEnabledMenuButton (isActive);
						foreach (var col in this.buttonColliders) {
								col.enabled = isActive;
						}

				}

				/// <summary>
				/// Reads the cached user field directly, so it must be set by OnLoad, GetUser or an
				/// update before this runs.
				/// </summary>
				private void UpdateUserDataForFooter ()
				{
						this.badgeClearQuest.gameObject.SetActive (Global.UserService.existClearQuest);

						//窯の完了数
						int num_stove_finish = user.NumStoveFinish ();
						this.badgeStoveFinish.SetText (num_stove_finish.ToString ());
						this.badgeStoveFinish.gameObject.SetActive (num_stove_finish > 0);

						// The social badge sums pending friend requests and unread posts: with 0
						// and 3 it shows, with 0 and 0 it hides. It gets no text, only visibility.
						if (user.num_waiting + user.num_unread_bbs <= 0) {
								this.badgeSocial.gameObject.SetActive (false);
						} else {
								this.badgeSocial.gameObject.SetActive (true);
						}

						this.badgeFriendWaiging.SetText (user.num_waiting.ToString ());
						if (user.num_waiting <= 0) {
								this.badgeFriendWaiging.gameObject.SetActive (false);
						} else {
								this.badgeFriendWaiging.gameObject.SetActive (true);
						}

						this.badgeBbsUnread.SetText (user.num_unread_bbs.ToString ());
						if (user.num_unread_bbs <= 0) {
								this.badgeBbsUnread.gameObject.SetActive (false);
						} else {
								this.badgeBbsUnread.gameObject.SetActive (true);
						}

				}

				/// <summary>
				/// Only pending friend requests drive the menu badge; unread posts and stoves do
				/// not.
				/// </summary>
				private void UpdateFooterMenuBadge ()
				{
						this.badgeMenu.gameObject.SetActive (false);
					
						if( user.num_waiting > 0 )
						{	
							this.badgeMenu.gameObject.SetActive (true);
						}
				}

				/// <summary>
				/// Lazily fills the cache from the user service, so the callbacks above work even
				/// before OnLoad has stored a user.
				/// </summary>
				private User GetUser ()
				{
						if (user == null) {
								user = Global.UserService.OwnUser;
						}
		
						return user;
				}

				// オブジェクト消失時の処理
				void OnDestroy ()
				{
						Global.UserService.onUserUpdate -= OnChangeUserModel;
				}

				/// <summary>
				/// Swaps in the service's current user object before redrawing, so badges reflect
				/// the latest model rather than the old cached one.
				/// </summary>
				private void OnChangeUserModel ()
				{
						user = Global.UserService.OwnUser;
						this.UpdateUserDataForFooter ();
						this.UpdateFooterMenuBadge ();
				}

				/// <summary>
				/// Resets to the normal sprite and hides the badge first; the fever look is applied
				/// only when fever info exists and reports fever.
				/// </summary>
				public void ChangeIsFever()
				{
						buttonGachaIcon.spriteName = buttonGachaIconNomal;
						badgeGachaFever.gameObject.SetActive(false);
						if(Global.GachaFeverService.FeverInfo != null && Global.GachaFeverService.FeverInfo.isFever())
						{
								buttonGachaIcon.spriteName = buttonGachaIconFever;
								badgeGachaFever.gameObject.SetActive(true);
						}
				}
		}
}
