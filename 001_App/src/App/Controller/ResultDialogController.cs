/*
 * Shows a visitor's result. Loading reads the visitor, base reward, achievement rewards, feature
 * type and webview URL from the request, binds the message, avatar and titles, and hides every
 * reward panel. Play runs the base effect, then waits for a skip tap or a timeout while it brings
 * in the message and a touch hint. After that it shows one of these: the base reward panel, the
 * raid panels, the achievement rewards one at a time, or nothing and closes. Raid views chain from
 * result to info through showingViewType and targetViewAnimation. Close re-enables every panel
 * before closing the dialog.
 */
using App.View.Animation;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Model.Common;
using App.Model.Floor;
using App.Controller.Floor;
using App.Service;
using App.View.Common;

namespace App.Controller {
	public class ResultDialogController : EffectDialogController {
		// 擦ｹ迴・
		private const string VIEW_TYPE_FEATURE_RAID_RESULT = "feature_raid_result";
		// 謨礼ｲ・
		private const string VIEW_TYPE_FEATURE_RAID_FAILED = "feature_raid_failed";
		// 謐ｮ騾壼ｮ燮攀
		private const string VIEW_TYPE_FEATURE_RAID_INFO = "feature_raid_info";

		/// <summary>
		/// Seconds after which Play's wait loop ends by itself. waitedTime is also set to this
		/// value after the loop.
		/// </summary>
		[SerializeField]
		protected float skipAnimationSlashold = 6f;
		/// <summary>
		/// A skip tap counts only after this many seconds of waiting. With 2.5, a tap at 1.0 s is
		/// ignored.
		/// </summary>
		[SerializeField]
		protected float noTouchSkipSlashold = 2.5f;
		/// <summary>
		/// Seconds of waiting after which the message view is switched on.
		/// </summary>
		[SerializeField]
		protected float delayMsgViewShowTime = 1.2f;
		/// <summary>
		/// Delay before Invoke shows the touch hint. It is cancelled if the wait ends first.
		/// </summary>
		[SerializeField]
		protected float delayTouchNavigationTime = 3f;
		[SerializeField]
		protected GameObject baseRewardView;
		[SerializeField]
		protected GameObject featureRaidResultView;
		[SerializeField]
		protected GameObject featureRaidFailedView;
		[SerializeField]
		protected GameObject featureRaidInfoView;
		// 蜿朱寐菴蜀・ｪｰ繝ｬ繧､繝牙､画峩髢倶ｿゑｼ俶桝蜍輔Γ繝翫・蛹門・・・
		[SerializeField]
		protected ButtonManagerView[] featureRaidButtons;
		// 蜿朱寐菴蜀・ｪｰ繝ｬ繧､繝牙､画峩髢倶ｿゑｼ壼､門・URL縺ｮwebview陦ｨ遉ｺ逕ｨ
		[SerializeField]
		protected WebViewDialogController webviewDialogPrefab;
        [SerializeField]
        protected AlertDialogController alertDiralogPrefab;
		[SerializeField]
		protected GameObject achieveRewardView;
		[SerializeField]
		protected GameObject resultAnimeParent;
		[SerializeField]
		protected GameObject ClearAnimation;
		[SerializeField]
		protected GameObject MsgView;
		[SerializeField]
		protected GameObject TouchNavigation;
		[SerializeField]
		protected Vector3 TouchNaviPosition;
		[SerializeField]
		protected Vector3 TouchNaviRotation;

		[SerializeField]
		protected RaidRewardView achieveRewardImage;
		/// <summary>
		/// True while Play's wait loop runs. The timeout or OnClickSkipBtn clears it to end the
		/// loop.
		/// </summary>
		protected bool isWaitInput;
		protected DialogAnimation cachedResultDialogAnime;
		protected DialogAnimation cachedAchieveDialogAnime;
		protected DialogAnimation cachedFeatureRaidResultDialogAnime;
		protected DialogAnimation cachedFeatureRaidFailedDialogAnime;
		protected DialogAnimation cachedFeatureRaidInfoDialogAnime;
		protected float waitedTime;
		/// <summary>
		/// Created the first time ShowTouchNavigation runs, then reused.
		/// </summary>
		protected GameObject touchNaviObj;
		protected FloorVisitor visitor;
		protected Reward baseReward;
		protected Reward[] achieveRewards;
		/// <summary>
		/// Index of the next achievement reward. ShowAchieveRewardsView reads it and then
		/// increments it, and loading resets it to 0.
		/// </summary>
		private int idx = 0;

		// 謐ｮ騾壼ｴ謇謚・％・亥・豼謐ｮ騾壹・牙酔譎らｨｼ蜒阪Δ繝ｼ繝蛾＆遘ｻ譎ゅ↓險ｭ螳夲ｼ・
		protected string featureType = string.Empty;
		// 謐ｮ騾壼ｴ謇謚・％・亥・豼謐ｮ騾壹・牙酔譎らｨｼ蜒阪Δ繝ｼ繝蛾＆遘ｻ譎ゅ↓險ｭ螳夲ｼ・
		protected string featureWebviewUrl= string.Empty;
		// 譎らｨｼ蜒阪Δ繝ｼ繝峨・蝣ｴ蜷医↓隧ｲ蠖薙☆繧勸IEW逕ｨ繝輔Λ繧ｰ
		protected bool isFeatureRaid = false;
		// 繝倥Ν繝玲殕蟆冗坩&縲梧ｬ｡縺ｸ縲阪↓驕ｷ遘ｻ縺吶ｋ譎ゅｒ蜷医ｏ縺帙※邨先棡逕ｻ髱｢縺ｮfade-out繧堤ｵゅｏ繧峨○繧句ｿ・ｦ√′縺ゅｋ繧・
		private DialogAnimation targetViewAnimation = null;
		/// <summary>
		/// The raid view now on screen. CloseFeatureRaidView moves on to the info view only from
		/// the result view and closes on any other value, including empty.
		/// </summary>
		private string showingViewType = string.Empty;
		
		public override IEnumerator OnLoad(ControllerRequest request) {
			idx = 0;
			yield return StartCoroutine (base.OnLoad (request));
			visitor = request.Get<FloorVisitor> ( "Visitor" );
			baseReward = request.Get<Reward> ( "BaseReward" );
			achieveRewards = request.Get<Reward[]> ("AchieveRewards");
			featureType = request.Get<string> ( "FeatureType" );
			featureWebviewUrl = request.Get<string> ( "FeatureWebviewUrl" );
			string msg = request.Get<string> ( "Msg" );
			string baseRewardTitle = request.Get<string>("BaseRewardTitle");
			string achieveRewardTitle = request.Get<string>("AchieveRewardTitle");
			this.dispatcher.Set( "Msg", msg );
			// The avatar is read straight from the visitor, so the request has to carry a Visitor.
			this.dispatcher.Set( "Visitor", this.visitor.avatar );
			// The base reward and its title are bound only when both are present.
			if ( baseReward != null && baseRewardTitle != null ) {
				this.dispatcher.Set( "BaseRewardTitle", baseRewardTitle );
				this.dispatcher.Set( "BaseRewards", new Reward[]{ baseReward } );
			}
			if ( achieveRewards != null && achieveRewardTitle != null ) {
				this.dispatcher.Set("AchieveRewardTitle", achieveRewardTitle);
			}
			// Only the exact type "raid" sends Play down the raid panel path.
			isFeatureRaid = (featureType == "raid");
			this.dispatcher.Notify();

			// 蜿ら・謇謚・〒閾ｪ蜍戊｡ｨ遉ｺ縺輔○縺ｪ縺・
			MsgView.SetActive(false);

			//雋懊¢縺ｯXFadeIn螳御ｺ匁凾縺ｫ譫壻ｻ･蜀・・繧｢繝九Γ繝ｼ繧ｷ繝ｧ繝ｳ蜿ら・繧貞刈邂励＠蛻・ｊ逶ｴ縺励◆縺薙→縺ｮ蠖ｱ髻ｿ縲・
			// init繧医ｊ蜑阪↓驕ｿ髮｣縺吶ｋ縲・
			this.baseRewardView.gameObject.SetActive(false);
			this.achieveRewardView.gameObject.SetActive(false);
			this.featureRaidResultView.gameObject.SetActive(false);
			this.featureRaidFailedView.gameObject.SetActive(false);
			this.featureRaidInfoView.gameObject.SetActive(false);

            //隕ｪ蟇・・・縺薙・隍・焚蝗樒判髱｢縺御ｸ蠎ｦ髢九°繧後ｋ蜑肴署逕ｨ縲・
            //蠑輔▲蠑ｵ繧翫↓縺ゅ▲縺溘・
            showingViewType = string.Empty;

            yield break;
        }

		protected override void Setup () {
			this.se = "SE_019";
		}

		protected override void Init () {
			base.Init ();
			HideTouchNavigation();
			this.visitor = null;
			this.baseReward = null;

			// Each component is looked up only while its cache is null, so repeated Init calls
			// reuse the first lookup.
			if (cachedResultDialogAnime == null) {
				cachedResultDialogAnime = baseRewardView.GetComponent<DialogAnimation> ();
			}
			if (cachedAchieveDialogAnime == null) {
				cachedAchieveDialogAnime = achieveRewardView.GetComponent<DialogAnimation> ();
			}
			if (cachedFeatureRaidResultDialogAnime == null) {
				cachedFeatureRaidResultDialogAnime = featureRaidResultView.GetComponent<DialogAnimation> ();
			}
			if (cachedFeatureRaidFailedDialogAnime == null) {
				cachedFeatureRaidFailedDialogAnime = featureRaidFailedView.GetComponent<DialogAnimation> ();
			}
			if (cachedFeatureRaidInfoDialogAnime == null) {
				cachedFeatureRaidInfoDialogAnime = featureRaidInfoView.GetComponent<DialogAnimation> ();
			}
			resultAnimeParent.SetActive(true);

			//雋懊¢縺ｯXFadeIn螳御ｺ匁凾縺ｫ譫壻ｻ･蜀・・繧｢繝九Γ繝ｼ繧ｷ繝ｧ繝ｳ蜿ら・繧貞刈邂励＠蛻・ｊ逶ｴ縺励◆縺薙→縺ｮ蠖ｱ髻ｿ縲・
			// init繧医ｊ蜑阪↓驕ｿ髮｣縺吶ｋ縲・
			this.baseRewardView.gameObject.SetActive(false);
			this.achieveRewardView.gameObject.SetActive(false);
			this.featureRaidResultView.gameObject.SetActive(false);
			this.featureRaidFailedView.gameObject.SetActive( false);
			this.featureRaidInfoView.gameObject.SetActive( false);
		}

		protected override IEnumerator Play () {
			kamifubukiParticle.gameObject.SetActive(true);
            this.isWaitInput = true;
			waitedTime = 0f;
			yield return StartCoroutine (base.Play ());
			// CancelInvoke after the loop drops the hint if the wait ends before this delay.
			Invoke("ShowTouchNavigation", delayTouchNavigationTime);
			while ( this.isWaitInput ) {
				waitedTime += Time.deltaTime;
				// With the defaults of 6 and 1.2, the message appears after 1.2 s and the loop
				// ends by itself at 6 s unless a tap ends it sooner.
				if ( waitedTime >= skipAnimationSlashold ) {
                    this.isWaitInput = false;
					// 閾ｪ蜍墓署遉ｺ謇矩・〒繧ゅち繝・・蜿ｯ閭ｽ縺ｫ縺吶ｋ縲・
					MsgView.SetActive(true);
					break;
				}
				if ( waitedTime > delayMsgViewShowTime ) {
					// 閾ｪ蜍墓署遉ｺ謇矩・〒繧ゅち繝・・蜿ｯ閭ｽ縺ｫ縺吶ｋ縲・
					MsgView.SetActive(true);
				}
				// Waiting one frame per pass lets Time.deltaTime add up to real elapsed time.
				yield return new WaitForEndOfFrame();
			}
            waitedTime = skipAnimationSlashold;
			CancelInvoke ("ShowTouchNavigation");
			HideTouchNavigation ();
			MsgView.SetActive(false);
			resultAnimeParent.SetActive(false);
			kamifubukiParticle.gameObject.SetActive(false);
			// Branch order: a non-raid base reward comes first, then the raid panels, then the
			// achievement rewards, and otherwise the dialog closes at once.
			if ( !isFeatureRaid &&  baseReward != null && cachedResultDialogAnime != null ) {
				this.baseRewardView.SetActive( true );
                cachedResultDialogAnime.Show(() => {}, false);
			} else if ( isFeatureRaid ) {
                ShowFeatureRaidDialogs();
            } else if ( this.achieveRewards != null && this.achieveRewards.Length > 0 && this.cachedAchieveDialogAnime != null ) {
                ShowAchieveRewardsView();
			} else {
				Close();
			}
		}

		public void ShowAchieveRewardsView() {
			// Shows only the reward at idx, so callers must make sure idx is below the array
			// length before calling.
			Reward nowReward = this.achieveRewards[idx];
			List<Reward> rewardList = new List<Reward>();
			rewardList.Add(nowReward);
			this.achieveRewardView.SetActive(true);
			cachedAchieveDialogAnime.gameObject.SetActive(true);
			this.achieveRewardImage.SetRewardList(rewardList);
			this.achieveRewardImage.UpdateView();
			cachedAchieveDialogAnime.Show(() => {}, false);
			idx++;
		}

		public void OnClickSkipBtn () {
			// Taps before noTouchSkipSlashold seconds, or after the wait has ended, change
			// nothing.
			if ( this.isWaitInput && waitedTime >= noTouchSkipSlashold) {
				this.isWaitInput = false;
			}
		}

		/// <summary>
		/// Hides the base reward panel if its animation is cached, waits 0.3 s and then another 0.2
		/// s, and moves on to the achievement rewards or closes.
		/// </summary>
		public IEnumerator OnClickCloseBtn () {
			if(cachedResultDialogAnime != null) {
				cachedResultDialogAnime.Hide(() => {}, false);
				yield return new WaitForSeconds(0.3f);

			}
			yield return new WaitForSeconds(0.2f);
			// With two rewards, a press at idx 0 shows reward 0, the next shows reward 1 and sets
			// idx to 2, and the press after that closes.
			if(achieveRewards != null && idx < achieveRewards.Length && cachedAchieveDialogAnime != null) {
				// From the second reward on, the previous panel is hidden before the next one
				// shows.
				if(idx >= 1) {
					cachedAchieveDialogAnime.Hide(() => {}, false);

				}
				cachedAchieveDialogAnime.Show(() => {}, false);
				ShowAchieveRewardsView();
			} else {
				Close();  
			}
		}

		public void Close () {
			this.MsgView.SetActive (false);
			// Turning every panel and the animation parent back on undoes the hiding done in load,
			// Init and Play.
			this.resultAnimeParent.SetActive (true);
			this.baseRewardView.gameObject.SetActive(true);
			this.achieveRewardView.gameObject.SetActive(true);
			this.featureRaidResultView.gameObject.SetActive( true);
			this.featureRaidFailedView.gameObject.SetActive( true);
			this.featureRaidInfoView.gameObject.SetActive( true);
            //塚譌ｮ騾壻ｻ･螟悶・閾ｪ蜍募ｮ溯｡悟燕謠舌〒謇狗畑縺阪′謌ｻ縺｣縺ｦ縺・◆縲・
            //蠑輔▲蠑ｵ繧翫↓縺ゅ▲縺溽┌縺嶺ｽ懷ｯ・ｪｿ謨ｴ譎ゅ↓謌ｻ縺励◆縲・
            showingViewType = string.Empty;
            Global.SceneManager.CloseDialog(this);
		}

		public IEnumerator OnClickAchieveCloseBtn() {
			yield return new WaitForSeconds(0.2f);
			// Steps through the achievement rewards like the close button. After the last one it
			// closes directly, without re-enabling the panels.
			if (idx < achieveRewards.Length) {
				ShowAchieveRewardsView();
			} else {
				Global.SceneManager.CloseDialog(this);
			}
		}

		public void ShowTouchNavigation() {
			// The hint is created once as a child of contentTop, at the configured local position
			// and rotation.
			if(touchNaviObj == null) {
				touchNaviObj = NGUITools.AddChild(contentTop.gameObject, TouchNavigation);
				touchNaviObj.transform.localPosition = TouchNaviPosition;
				touchNaviObj.transform.rotation = Quaternion.Euler(TouchNaviRotation);
			}
			touchNaviObj.SetActive(true);
		}

		public void HideTouchNavigation() {
			// Does nothing before the hint has been created.
			if(touchNaviObj == null) {
				return;
			}
			touchNaviObj.SetActive(false);
		}

		#region 譎らｨｼ蜒阪Δ繝ｼ繝牙ｰら畑蜃ｦ逅・
		/// <summary>
		/// 譎らｨｼ蜒阪Δ繝ｼ繝牙ｰら畑縲ゅΞ繧､繝顔ｵ先棡陦ｨ遉ｺ蠕後□縺瑚｡後≧蜃ｦ逅・・闍･蜷悟・逅・ｼ・
		/// 謨礼ｲ怜愛螳壻ｻ匁ｧ倥＠縺ｦ縺・ｋ縺溘ａ縲∬ｻ榊､牙､画峩縺後≠繧句渆譎り｡梧怦繧堤ｰ｡謠帙・縺ｮ譎ら◎縺・ｊ譎ら◎繧翫□縣・・
		/// </summary>
		public void ShowFeatureRaidDialogs() {
			// A positive base reward count picks the result view, and zero or less picks the
			// failed view. baseReward has to be set on this path.
			if ( baseReward.num > 0 ) {
				// 謨礼ｲ・
				ShowFeatureRaidView( VIEW_TYPE_FEATURE_RAID_RESULT );
			} else {
				// 謨礼ｲ茨ｼ井ｻｻ蠑輔・莉匁ｧ倥・辟｡縺・ｼ・
				ShowFeatureRaidView( VIEW_TYPE_FEATURE_RAID_FAILED );
			}
		}

		/// <summary>
		/// 荳画肢蟄倥ｒ謐ｨ縺ｦ隧ｲ蠖貞・逅・・豁｢繝・・繧ｯ繧ｨ繧ｹ繝医▽縺阪・蝣ｴ蜷医・菫晉蕗逧・↓謨ｴ逅・縺ｪ縺ｮ縺ｧ縺薙％縺ｫ隴ｲ讀懃ｮ・園菴懊◆縺・
		/// </summary>
		public void ShowFeatureRaidView( string type ) {
			// 謾ｻ謦・繝懊ち繝ｳ逶ｾ隧ｲ蠖薙＠縺ｪ縺・せ繧ｭ繝・・縺ｮ蝣ｴ蜷医・荳榊・ｦ・・菴輔ｄ繧翫◆縺・↑繧峨ロ繧ｿ豈碑ｼ・・蠢・・
			if ( type == VIEW_TYPE_FEATURE_RAID_RESULT ) {
				// Only the result view turns the raid buttons on.
				SwitchFeatureRaidButtons( true );
			}

			// Stored so that CloseFeatureRaidView knows which view comes next.
			showingViewType = type;

			System.Action animationComplete = () => {};
			// The info view closes itself: when its show finishes, it waits 1.3 s and runs
			// CloseFeatureRaidView, which closes the dialog because info is not the result type.
			if ( type == VIEW_TYPE_FEATURE_RAID_INFO ) {
				// 謚行噪縺ｫ谺｡騾壻ｻ･髯阪ｒ蜻ｼ縺ｳ蜃ｺ縺励◆縺・
				animationComplete = () => {
					StartCoroutine( WaitAndCloseView() );
				};
			}
			GetFeatureRaidView( type ).SetActive( true );
			// Kept so that the next CloseFeatureRaidView can hide this view.
			targetViewAnimation = GetFeatureRaidViewAnimation( type );
			if ( targetViewAnimation != null ) {
				targetViewAnimation.Show( animationComplete, false );
			}
		}

		/// <summary>
		/// 謐ｮ騾壼ｴ謇謚・％・井ｺ榊・逅・ｼ・/// 豁｢繝・・縺咳IEW陦ｨ遉ｺ蠕後↓蟆代＠謖√◆縺帙↑縺・→縲∫判髱｢縺後←縺萓ｿｱ縺鉱ｼ丞・.
		/// </summary>
		/// <returns>The and close view.</returns>
		public IEnumerator WaitAndCloseView() {
			yield return new WaitForSeconds( 1.3f );
			StartCoroutine( CloseFeatureRaidView() );
		}

		/// <summary>
		/// 蜿朱寐菴蜀・ｪｰ繝懊ち繝ｳ謚熔・
		/// </summary>
		public IEnumerator OnClickWebviewButton() {
			// The raid buttons stay off for the rest of this flow.
			SwitchFeatureRaidButtons( false );

			// widget縺後↑縺九▲縺溘ｉ閾ｪ蟾ｱ隧ｲ蠖薙Δ繝ｼ繝牙､冶ｲ縺ゅｊ・・
			if ( !String.IsNullOrEmpty( featureWebviewUrl ) ) {
				// Without a URL the webview step is skipped and the view closes straight away.
				bool isClosed = false;
				// The loop below checks this flag on each fixed update, so the coroutine continues
				// only after the callback passed to trans.Load has run.
				System.Action callback = () => {
					isClosed = true;
				};
                var trans = new MultiTransition(
					MultiTransition.Type.WebViewDialog.ToString(),
					featureWebviewUrl,
					null,
					webviewDialogPrefab
				);
				trans.Load(callback); // 蠑輔″谺｡蜷代″菴咲ｽｮ繧呈・遉ｺ逧・↓謖・ｮ壹☆繧九お繝｣縺翫・
                
				while ( isClosed == false ) {
					yield return new WaitForFixedUpdate();
				}

				// webview隕冗函逕ｨ隍・焚蝗樣國菫よ桝蜍輔Γ繝翫・蛟句挨謚ｼ縺玲桝蜍輔Γ繝翫・豁｢繝・・謨ｰ譚｡莉ｶ諢・↓驕ｩ蠖捺鴫・俶桝蜍輔Γ繝翫・ -> webview陦ｨ遉ｺ髢矩哩繝懊ち繝ｳ謚ｼ荳・-> 蜑肴署蜍慕憾諷句・謠・ｼ壼庭迢ｬ縺吶ｋMenu thenApply謚ｼ荳・ｼ雁炎謠丞ｺ榊・逅・（->謌ｻ豈碑ｼ・憾諷句・謠幢ｼ壽署蜍募₶谺｡蜍慕憾諷句・謠・ｼ狗ｵゅｏ繧鯉ｼ
				// 謗晄鳩縺檎椪豌冗噪縺ｫ閧･螟ｧ蛹門・逅・〒譖ｸ縺・ｻ翫・謫堺ｽ懈ｰ励↓蜈･繧峨↑縺・・譎ら｢ｺ隱阪・菴御ｺｺ縺ｧ蟇ｾ蠢懷ｿ・ｦ・ゅ◎繧後・霆ｽ貂帙・縺溘ａ蠎・・霍ｳ邱夲ｼ・
				if ( FloorController.IsReserveReload() ) {
					// 隧ｲ蠖捺浹蜍慕憾豕∽ｸ倶ｸ頑嶌縺阪☆繧九→謗晄鳩縺・ヽ隱､縺｣縺溷・逅・ｧ倥∋蛻・ｲ舌＠縺ｦ謖ｯ繧雁・繧倶ｻ慕ｵ・∩縺悟ｭ伜惠縺吶ｋ縺溘ａ縲》howingViewType菴懊▲縺ｦ蜑肴署蜍慕憾諷句・謠・
					showingViewType = string.Empty;
				}
			}
			// If a pending floor reload cleared showingViewType, this closes the dialog instead of
			// moving on to the info view.
			yield return StartCoroutine( CloseFeatureRaidView() );
		}

		/// <summary>
		/// 隧ｲ蠖何IEW縺九ｉ谺｡BIEW・郁・蜉帑ｻ句・逅・・莉匁浹蜍包ｼ雁捷譚･BIEW縺檎┌縺・擅譹医・蜑阪・IEW縺ｪ繧画姶雋ｬ蟶ｰ・磯｣邯壼凄蜀・ｪｰ・峨・
		/// </summary>
		/// <returns>The renda feature raid view.</returns>
		public IEnumerator CloseFeatureRaidView() {
			// 隧ｲ蠖音IEW繧呈ｶ医＠豈碑ｼ・陦ｨ遉ｺ繧・
			if ( targetViewAnimation != null ) {
				// Hides the view, waits 0.3 s before forgetting it, then waits another 0.2 s
				// before the next step.
				targetViewAnimation.Hide( () => {}, false );
				yield return new WaitForSeconds( 0.3f );
				targetViewAnimation = null;
			}

			yield return new WaitForSeconds( 0.2f );

            // The result view leads to the info view, and the info view closes itself later.
            // Failed, info and empty all close here.
            if (showingViewType == VIEW_TYPE_FEATURE_RAID_RESULT)
            {
                // 謨礼ｲ阪・豌丞愛謌先棡譎ゅ・谺｡BIEW陦ｨ遉ｺ
		    	ShowFeatureRaidView(VIEW_TYPE_FEATURE_RAID_INFO);
            }
            else {
				// 謐ｮ騾壻ｻ･螟悶・閾ｪ蜍募ｮ溯｡悟燕謠舌〒謇狗畑縺阪′謌ｻ縺｣縺ｦ縺・ｋ縲・
				Close();
			}
		}
		#endregion

		#region 譎らｨｼ蜒阪Δ繝ｼ繝牙ｰら畑繝倥Ν繝鱈EW蜿門ｾ玲里EW蜿門ｾ・
		/// <summary>
		/// 隧ｲ蠖薙☆繧勸IEW逕ｨ繧ｲ繝ｼ繝縺ｮ蜿門ｾ枷
		/// </summary>
		protected GameObject GetFeatureRaidView(string type) {
			// Maps the three view type keys to their panels; any other string returns null.
			switch ( type ) {
			case VIEW_TYPE_FEATURE_RAID_RESULT:
				return featureRaidResultView;
			case VIEW_TYPE_FEATURE_RAID_FAILED:
				return featureRaidFailedView;
			case VIEW_TYPE_FEATURE_RAID_INFO:
				return featureRaidInfoView;
			default:
				return null;
			}
		}

		/// <summary>
		/// 隧ｲ蠖薙☆繧勸IEW逕ｨ繧｢繝九Γ繝ｼ繧ｿ繝ｼ縺ｮ蜿門ｾ枷
		/// </summary>
		protected DialogAnimation GetFeatureRaidViewAnimation(string type) {
			// Same mapping to the cached animations that Init fills. Returns null before Init or
			// for an unknown key.
			switch ( type ) {
			case VIEW_TYPE_FEATURE_RAID_RESULT:
				return cachedFeatureRaidResultDialogAnime;
			case VIEW_TYPE_FEATURE_RAID_FAILED:
				return cachedFeatureRaidFailedDialogAnime;
			case VIEW_TYPE_FEATURE_RAID_INFO:
				return cachedFeatureRaidInfoDialogAnime;
			default:
				return null;
			}
		}	

		/// <summary>
		/// 譎らｨｼ蜒阪Δ繝ｼ繝牙ｰら畑縺ｮ謫堺ｽ懀I縺・縺､縺上ｉ縺・・colliderEnabled・・
		/// </summary>
		protected void SwitchFeatureRaidButtons(bool isActive) {
			// A null array leaves nothing to toggle. Buttons already in the wanted state are
			// skipped, so Toggle flips only the others.
			if ( featureRaidButtons != null ) {
				foreach ( var button in featureRaidButtons ) {
					if ( isActive == button.IsEnable() ) {
						continue;
					}
					button.Toggle( isActive );
				}
			}
		}	
		#endregion
	}
}
