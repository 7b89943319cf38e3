/*
 * Shows the daily login bonus dialog. OnLoad takes the LoginBonus from the request, or fetches it
 * through MyrstnService when the request has none, then setUpView picks either the start-dash view
 * or the normal seven-day view. The normal view turns each day's reward list into a dictionary
 * keyed by day string and then by reward key, and publishes it through the dispatcher.
 * tapActionState is shared by the view setup and TapAction: the normal view starts at CanProceed,
 * so the first tap shows tomorrow's reward and the second tap closes. The start-dash view starts
 * at CloseDialog, so one tap closes it.
 */
namespace App.Controller.My
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using App.Model.Users;
	using App.Service;
	
	public class MyLoginBonusController : DialogController
	{
		public enum TapActionState
		{
			Disabled,
			CanProceed,
			CloseDialog
		}

		[SerializeField] protected Transform TapCollider;
		[SerializeField] protected Transform Ballon;
		[SerializeField] protected Transform Stars;
		[SerializeField] protected Transform Table;
		[SerializeField] protected Transform Frame;
		
		private MyrstnService myRstnService = new MyrstnService();
		private LoginBonus loginBonus = null;
		private Dictionary<string, Dictionary<string, LoginBonusReward>> loginBonusRewardList = new Dictionary<string, Dictionary<string, LoginBonusReward>>();
		private TapActionState tapActionState;
		
		/// <summary>
		/// 初期読み込み
		/// </summary>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return base.OnLoad(request);
			// A bonus passed in the request takes precedence; the service is only called when the
			// request carries none.
			this.loginBonus = request.Get<LoginBonus>("LoginBonus");
			if (loginBonus == null)
			{
				yield return StartCoroutine(myRstnService.Request());
				loginBonus = myRstnService.Myrstn.login_bonus;

			}
			// If the service also returned no bonus, nothing is bound and the coroutine just
			// yields once, leaving the dialog empty.
			if (loginBonus == null)
			{
				// ログインボーナスを持っていない
				yield return 0;
			}
			else
			{
				setUpView();
			}
		}

		protected void setUpView()
		{
			if (this.loginBonus.IsStartDashBonus)
			{
				initStartDashBonusView();
			}
			else
			{
				// The normal view runs as its own coroutine, so OnLoad finishes without waiting
				// for NotifyAsync to complete.
				StartCoroutine(initNormalBonusView());
			}
		}

		protected void initStartDashBonusView()
		{
			tapActionState = TapActionState.CloseDialog;
			dispatcher.Set("IsNormalBonus", false);
			dispatcher.Set("StartDashImage", loginBonus.login_image);
			dispatcher.Notify();
		}
		
		public void TableReposition(int imageHeight)
		{
			Table.GetComponent<UITable>().Reposition();
			// The frame is sized to the image plus a fixed margin of 200, for example an image
			// height of 400 gives a frame height of 600.
			Frame.GetComponent<UISprite>().height = imageHeight + 200;
		}

		protected IEnumerator initNormalBonusView()
		{
			dispatcher.Set("IsNormalBonus", true);
			// IsNormalBonus is notified on its own before the other bindings are set; those are
			// published later by NotifyAsync.
			dispatcher.Notify();
			tapActionState = TapActionState.CanProceed;
			
			// ナビキャラ設定
			dispatcher.Set("NaviAvatar", loginBonus.avatar);
			
			// 今日のログインインデックス
			int loginIndex = loginBonus.login_index;
			dispatcher.Set("LoginIndex", loginIndex);
			
			// 各日の報酬
			foreach(string bonusDay in loginBonus.login_reward.Keys) {
				// loginBonusRewardList is a field that lives across calls, so days already
				// converted are skipped; Dictionary.Add would throw on a duplicate key.
				if (loginBonusRewardList.ContainsKey(bonusDay))
				{
					continue;
				}
				loginBonusRewardList.Add(bonusDay, LoginBonusReward.FromList(loginBonus.login_reward[bonusDay]));
			}
			// The lookup needs an entry for today's index as a string and an inner key "1", for
			// example login_index 3 reads ["3"]["1"]; a missing key throws KeyNotFoundException.
			dispatcher.Set("RewardUrl", loginBonusRewardList[loginIndex.ToString()]["1"].image);
			dispatcher.Set(("LoginBonusRewards"), loginBonusRewardList);
			// TapActionState is bound only here, as CanProceed; TapAction changes the field later
			// without binding it again.
			dispatcher.Set("TapActionState", tapActionState);
			dispatcher.Set("Stars", Stars);
			
			// 吹き出しのセリフ
			dispatcher.Set("BonusText", "今日のログインボーナスは" + loginBonusRewardList[loginIndex.ToString()]["1"].item_name + "だよ！明日は・・・");
			yield return StartCoroutine(dispatcher.NotifyAsync());
		}

		public IEnumerator TapAction()
		{
			// A tap in CanProceed swaps the image and text to the NextLoginIndex reward and moves
			// to CloseDialog; a tap in CloseDialog closes the dialog; Disabled does nothing.
			switch(tapActionState){
			// 翌日の画像表示に進める
			case TapActionState.CanProceed:
				// 翌日の画像
				dispatcher.Set("RewardUrl", loginBonusRewardList[loginBonus.NextLoginIndex.ToString()]["1"].image);
				dispatcher.Set("BonusText", "明日はこれだよ！7日目を目指してね！");
				dispatcher.Notify();

				// 次回のタップアクションをダイアログ閉じるにしておく
				tapActionState = TapActionState.CloseDialog;
				break;
				// ダイアログを閉じる
			case TapActionState.CloseDialog:
				Global.SceneManager.CloseDialog(this);
				break;
			default:
				break;
			}
			// Every path ends with the same single yield, so callers can always start this as a
			// coroutine.
			yield return 0;
		}
	}
}
