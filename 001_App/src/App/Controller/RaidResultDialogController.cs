/*
 * Plays the raid result dialog: a clear animation, then a result view, then an optional
 * achievement view for defeat rewards. OnLoad caches the DialogAnimation components, binds the
 * message, rewards, elapsed time and visitor avatar, and leaves the result and achievement views
 * hidden. Play waits for the base effect, then waits for input, ending early on an accepted tap or
 * automatically after skipAnimationSlashold seconds, while timed calls show the tap message and
 * the pointing navigation. The close buttons then step from the result view to the achievement
 * view, when there are defeat rewards, and finally close the dialog.
 */
using System.Collections;
using App.Model.Floor.Events;
using App.View.Animation;
using Sy.Util;
using UnityEngine;
using App.Model.Floor;

namespace App.Controller
{
	/// <summary>
	/// レイドの結果ダイアログコントローラー
	/// </summary>
	public class RaidResultDialogController : EffectDialogController
	{
		/// <summary>レイド討伐時報酬表記用ロケーションキー</summary>
		private const string ACHIEVEMENT_REWARD_LABEL_LOC_KEY = "Gourmetwriter_Achievement_Reward_Label";

		/// <summary> 入力が無くても自動で演出を終えるまでの時間 </summary>
		[SerializeField]
		protected float skipAnimationSlashold = 6.0f;

		/// <summary> タップでスキップできるようになるまでの時間 </summary>
		[SerializeField]
		protected float noTouchSkipSlashold = 2.5f;

		/// <summary> MsgViewを表示するまでの時間 </summary>
		[SerializeField]
		protected float delayMsgViewShowTime = 1.2f;

		/// <summary> 指差しナビゲーションを表示するまでの時間 </summary>
		[SerializeField]
		protected float delayTouchNavigationTime = 3.0f;

		/// <summary> リザルトView </summary>
		[SerializeField]
		protected GameObject raidResultView;

		/// <summary> 栄光View </summary>
		[SerializeField]
		protected GameObject raidResultAchiveView;

		/// <summary>演出用アニメ </summary>
		[SerializeField]
		protected GameObject resultAnimeParent;

		/// <summary> クリア演出 </summary>
		[SerializeField]
		protected GameObject ClearAnimation;

		/// <summary> Tapしたら次に進むメッセージ </summary>
		[SerializeField]
		protected GameObject MsgView;

		/// <summary>指差しナビゲーション</summary>
		[SerializeField]
		protected GameObject TouchNavigation;

		/// <summary>指差しナビゲーションのポジション</summary>
		[SerializeField]
		protected Vector3 TouchNaviPosition;

		/// <summary>指差しナビゲーションの回転</summary>
		[SerializeField]
		protected Vector3 TouchNaviRotation;

		/// <summary> リザルト結果 </summary>
		protected RaidResult result;

		/// <summary> 入力を待っているか否か </summary>
		protected bool isWaitInput;

		/// <summary> キャッシュ済みのView内のAnimation </summary>
		protected DialogAnimation cachedResultDialogAnime;

		/// <summary> キャッシュ済みの栄光View内のAnimation </summary>
		protected DialogAnimation cachedAchieveDialogAnime;

		/// <summary> 内部で待っている時間 </summary>
		protected float waitedTime = 0.0f;

		/// <summary>指差しナビゲーションのObj</summary>
		protected GameObject touchNaviObj;

		/// <summary>
		/// ロード処理
		/// </summary>
		/// <param name="request">ControllerRequest</param>
		/// <returns>IEnumerator</returns>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// A navigation object left from an earlier showing is hidden before the new result
			// loads.
			HideTouchNavigation();
			SyAudio.FadeInOutBgmVolume(0.2f, 3.0f, 0, 60);
			yield return StartCoroutine(base.OnLoad(request));

			// The animations are looked up once and reused when the dialog loads again.
			if (cachedResultDialogAnime == null)
			{
				cachedResultDialogAnime = raidResultView.GetComponent<DialogAnimation>();
			}

			if (cachedAchieveDialogAnime == null)
			{
				cachedAchieveDialogAnime = raidResultAchiveView.GetComponent<DialogAnimation>();
			}

			// The views are switched on while the data is bound and switched off again at the end
			// of OnLoad, so each starts hidden until its step in the sequence.
			raidResultView.SetActive(true);
			resultAnimeParent.SetActive(true);
			raidResultAchiveView.SetActive(true);
			result = request.Get<RaidResult>("RaidResult");

			dispatcher.Set("Msg", result.msg);
			dispatcher.Set("BaseRewardList", result.rewards.baseReward);

			// Achievement data is bound only when there are defeat rewards and a visitor whose
			// name and clear count fill the title.
			if (result.rewards.defeatReward != null && result.rewards.defeatReward.Length > 0 && result.visitor != null)
			{
				string achieveRewardTitle = string.Empty;
				{
					FloorRaidVisitor f = result.visitor;
					achieveRewardTitle = string.Format(Localization.Localize(ACHIEVEMENT_REWARD_LABEL_LOC_KEY), f.nickname, f.clearCount);
				}

				dispatcher.Set("AchieveRewardList", result.rewards.defeatReward);
				dispatcher.Set("AchieveRewardTitle", achieveRewardTitle);
			}

			string timeStr = global::Util.StringHelper.Time2FormatString(result.ProgressTime);
			dispatcher.Set("RemainTime", timeStr);
			if (result.visitor != null)
			{
				dispatcher.Set("Visitor", result.visitor.avatar);
			}
			dispatcher.Notify();

			MsgView.SetActive(false);
			raidResultView.gameObject.SetActive(false);
			raidResultAchiveView.SetActive(false);
		}

		/// <summary>
		/// se名を設定する
		/// </summary>
		protected override void Setup()
		{
			// Sets the effect sound name that the base effect dialog plays.
			se = "SE_019";
		}

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Init()
		{
			base.Init();
			raidResultView.SetActive(false);
		}

		/// <summary>
		/// 演出再生
		/// </summary>
		/// <returns>IEnumerator</returns>
		protected override IEnumerator Play()
		{
			// The wait is reset on every Play, so a new run starts counting from zero.
			isWaitInput = true;
			waitedTime = 0.0f;

			yield return StartCoroutine(base.Play());

			// The pointing navigation appears delayTouchNavigationTime seconds after the base
			// effect; the CancelInvoke below drops it if the wait ends first.
			Invoke("ShowTouchNavigation", delayTouchNavigationTime);

			while (isWaitInput)
			{
				waitedTime += Time.deltaTime;
				// With the defaults, the tap message shows after 1.2 seconds and the wait ends by
				// itself at 6.0 seconds.
				if (waitedTime >= skipAnimationSlashold)
				{
					isWaitInput = false;
					break;
				}
				else if (waitedTime > delayMsgViewShowTime)
				{
					MsgView.SetActive(true);
				}

				// waitedTime grows by the frame delta once per loop pass, so it measures time
				// since the base effect ended.
				yield return new WaitForEndOfFrame();
			}

			CancelInvoke("ShowTouchNavigation");
			HideTouchNavigation();

			resultAnimeParent.SetActive(false);
			// The clear animation is replaced by the result view, which then plays its show
			// animation.
			raidResultView.SetActive(true);

			if (cachedResultDialogAnime != null)
			{
				cachedResultDialogAnime.Show(()=>{});
			}
		}

		/// <summary>
		/// スキップ可能なタイミングなら入力待ちを終える
		/// </summary>
		public void OnClickSkipBtn()
		{
			// Taps are ignored until noTouchSkipSlashold seconds have passed, e.g. with the
			// default 2.5 a tap at 1.0 seconds does nothing and a tap at 3.0 ends the wait.
			if (isWaitInput && waitedTime >= noTouchSkipSlashold)
			{
				isWaitInput = false;
			}
		}

		/// <summary>
		/// Closeボタンを押下したときの処理
		/// </summary>
		/// <returns>IEnumerator</returns>
		public IEnumerator OnClickCloseBtn()
		{
			if (cachedResultDialogAnime != null)
			{
				cachedResultDialogAnime.Hide(()=>{});
			}

			// The 0.2 second pause gives the result view's hide animation time to play before the
			// next step.
			yield return new WaitForSeconds(0.2f);

			// With defeat rewards the achievement view is shown instead of closing, and its own
			// close button ends the dialog.
			if (result.rewards.defeatReward != null && result.rewards.defeatReward.Length > 0 && cachedAchieveDialogAnime != null)
			{
				cachedAchieveDialogAnime.gameObject.SetActive(true);
				cachedAchieveDialogAnime.Show(()=>{});
			}
			else
			{
				Global.SceneManager.CloseDialog(this);
			}
		}

		/// <summary>
		/// 栄光Viewの閉じるボタンを押下したときの処理
		/// </summary>
		/// <returns>IEnumerator</returns>
		public IEnumerator OnClickAchieveCloseBtn()
		{
			cachedAchieveDialogAnime.Hide(()=>{});
			yield return new WaitForSeconds(0.2f);

			Global.SceneManager.CloseDialog(this);
		}

		/// <summary>
		/// 指差しナビゲーションを表示
		/// </summary>
		public void ShowTouchNavigation()
		{
			// The navigation object is created once under contentTop with the configured position
			// and rotation, then only reactivated.
			if (touchNaviObj == null)
			{
				touchNaviObj = NGUITools.AddChild(contentTop.gameObject, TouchNavigation);
				touchNaviObj.transform.localPosition = TouchNaviPosition;
				touchNaviObj.transform.rotation = Quaternion.Euler(TouchNaviRotation);
			}
			touchNaviObj.SetActive(true);
		}

		/// <summary>
		/// 指差しナビゲーションを非表示
		/// </summary>
		public void HideTouchNavigation()
		{
			// Hiding does nothing when the navigation was never created.
			if(touchNaviObj == null)
			{
				return;
			}
			touchNaviObj.SetActive(false);
		}
	}
}
