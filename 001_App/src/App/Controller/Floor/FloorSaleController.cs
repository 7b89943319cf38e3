/*
 * Shared base for the player's own floor while selling. It holds the dialog references, the
 * visitor and event models returned by the server, and the flags that order the animations. OnLoad
 * hooks the visitor view's appear callback before the base load runs. StartEvent plays the
 * server's floor events in a fixed order, waiting out any level-up dialog first: roulette,
 * feature-recipe clear, raid result, feature result, visitor satisfaction and then stamina-out.
 * Subclasses supply SaleSettlement (run through Commit) and PreSatisfiyAnimation, and may override
 * RaidResultAnimation, InitUser, StartEvent and NewAppear.
 */
using UnityEngine;
using App.Model.Kitchen;
using App.View.Common;
using App.Model;
using System;
using Sy.Util;
using System.Collections;
using App.Controller.Kitchen;
using App.Model.Floor.Events;
using App.Controller.Common;
using App.Service;

namespace App.Controller.Floor
{
	/// <summary>
	/// Abstract, so only subclasses that implement the settlement and pre-satisfaction coroutines
	/// can be used as scenes.
	/// </summary>
	public abstract class FloorSaleController 
		: FloorBaseController {
		

		/// <summary>
		/// アニメーション名 スタミナアウト
		/// </summary>
		protected const string ANIMATION_STAMINAOUT = "staminaout";
		
		/// <summary>
		/// 薬味ダイアログ
		/// </summary>
		[SerializeField]
		protected FloorCondimentController condimentController;

		/// <summary>
		/// 料理屋台下げダイアログ
		/// </summary>
		[SerializeField]
		protected FloorFoodOutController foodOutController;

		/// <summary>
		/// スタミナアウトダイアログ
		/// </summary>
		[SerializeField]
		protected FloorStaminaOutController staminaOutController;

		/// <summary>
		/// レベルアップダイアログ
		/// </summary>
		[SerializeField]
		protected ChefLevelupDialogController levelupController;

		// ルーレットコントローラー
		[SerializeField]
		protected FloorRouletteController rouletteController;

		/// <summary>
		/// 特集コンプ報酬ダイアログ
		/// </summary>
		[SerializeField]
		protected App.Controller.Feature.FeatureQuestClearDialogController featuerQuestClearController;

		/// <summary>
		/// タップ判定エリア
		/// </summary>
		[SerializeField]
		protected GameObject touchService;

		/// <summary>
		/// Dialog that ShowFeatureResult opens to present a feature result.
		/// </summary>
		[SerializeField]
		protected ResultDialogController featureResultDialog;
		
		/// <summary>
		/// ヘッダ
		/// </summary>
		protected App.View.Navi.HeaderNavi header;

		/// <summary>
		/// フッタ
		/// </summary>
		protected App.Controller.Common.CommonFooterController footer;

		/// <summary>
		/// 販売個数
		/// </summary>
		protected int saleIndex;
		
		/// <summary>
		/// 訪問者イベント
		/// </summary>
		protected App.Model.Floor.BaseFloorVisitor visitor;

		/// <summary>
		/// フロアイベント
		/// </summary>
		protected App.Model.Floor.BaseFloorEvents events;

		/// <summary>
		/// 訪問者リクエストイベント
		/// </summary>
		protected VisitorRequest visitorRequest;
		
		/// <summary>
		/// レイドイベントデータ
		/// </summary>
	    protected App.Model.Raid.Raid raidData;

        /// <summary>
        /// 特集販売イベント
        /// </summary>
        protected App.Model.Feature.FeatureSale featureData;

		/// <summary>
		/// シェフが外に出ているかフラグ
		/// </summary>
		protected bool isAppear;
		/// <summary>
		/// お客さんが出てきているかフラグ
		/// </summary>
		protected bool isCustomerAppearing;

		/// <summary>
		/// 販売処理中
		/// </summary>
		protected bool saleDoing;
		
		/// <summary>
		/// 演出中
		/// </summary>
		protected bool eventDoing;
		
		/// <summary>
		/// リクエスト処理中
		/// </summary>
		protected bool eventRequestDoing;

		/// <summary>
		/// Run through Commit; each subclass defines what settling a sale does.
		/// </summary>
		protected abstract IEnumerator SaleSettlement();
		
		/// <summary>
		/// Awaited at the start of SatisfiyAnimation, before the chef and the visitor react.
		/// </summary>
		protected abstract IEnumerator PreSatisfiyAnimation();
		public int SaleIndex {
			get{ return saleIndex; }
		}

		/// <summary>
		/// Returns null when the stored visitor is not of type T.
		/// </summary>
		public T GetVisitor<T>() where T : App.Model.Floor.BaseFloorVisitor { return visitor as T; }
		public T GetEvents<T>() where T : App.Model.Floor.BaseFloorEvents { return events as T; }
		// Use this for initialization
		public override IEnumerator OnLoad(ControllerRequest request) {
			header = App.View.Navi.HeaderNavi.GetInstance();
			
			// Removing the handler before adding it keeps a single registration even when OnLoad
			// runs again on the same instance.
			floorVisitorView.onAppearComplete -= SetCustomerAppearingDone;
			floorVisitorView.onAppearComplete += SetCustomerAppearingDone;
            yield return StartCoroutine(base.OnLoad(request));
		}

			/// <summary>
			/// The chef's appear animation runs only on a load that neither started with a slide-in
			/// nor came from the cache.
			/// </summary>
			protected override IEnumerator OnAnimationCompleted() {
				if (!m_IsSceneSlidInStart && !activatedFromCache) {
					yield return StartCoroutine(floorMyView.Appear());
				}
				yield return 0;
			}

		public override IEnumerator OnUnload() {
			floorVisitorView.SetActiveRequest(false);
			yield return 0;
		}
		
		/// <summary>
		/// ユーザ情報更新
		/// </summary>
		protected virtual void InitUser(App.Model.User firstUser) {
			// Each value is written both to this controller's user and to the global own user, so
			// both hold the same stamina, peco, exp and level.
			user.Stamina = firstUser.Stamina;
			Global.UserService.OwnUser.Stamina = firstUser.Stamina;

		    user.peco = firstUser.peco;
            Global.UserService.OwnUser.peco = firstUser.peco;

			user.exp = firstUser.exp;
            Global.UserService.OwnUser.exp = firstUser.exp;

			user.level = firstUser.level;
            Global.UserService.OwnUser.level = firstUser.level;
		}
		
		/// <summary>
		/// イベント開始
		/// </summary>
		/// <returns>The events.</returns>
		protected virtual IEnumerator StartEvent() {
			// レベルアップダイアログが表示されている間は待つ
			while (header.isLevelupDialogAppointed) {
				// Checks once per fixed update until the header's level-up dialog is no longer
				// appointed.
				yield return new WaitForFixedUpdate();
			}

			if (events.roulette != null) {
				yield return StartCoroutine(Global.SceneManager.LoadDialogModel(
					rouletteController, ControllerRequest.Create("Roulette", events.roulette)));
				// The reward drops play after the roulette dialog closes. An Exp reward may
				// appoint a level-up, which the next wait loop waits out.
				RouletteResult(events.roulette);
			}
			
			// レベルアップダイアログが表示されている間は待つ
			while (header.isLevelupDialogAppointed) {
				yield return new WaitForFixedUpdate();
			}
			if (events.feature_recipe != null) {
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
						featuerQuestClearController.gameObject,
						ControllerRequest.Create("Rewards", events.feature_recipe.rewards), null, null));
			}

			// ゲージ溜まってればペコ描画とメダル演出
            if (events.raidResult != null) {
			    yield return StartCoroutine(RaidResultAnimation(events.raidResult));
            } 
			// 結果イベント
			if (events.featureResult != null) {
				yield return StartCoroutine(ShowFeatureResult(events.featureResult));
				// When a reload with sale-cache deletion is reserved, the remaining events are
				// skipped because the floor is about to reload.
				if (FloorController.TryReservedReloadWithDeleteSaleCache()) {
					// キャッシュクリア、リロード予約連打進行中の場合は、中断
					yield break;
				}
				
			}
			
			// 満足演出
			if (events.visitor_satis != null) {
				// Setting isAppear lets the next NewAppear call bring in a new customer after this
				// one leaves.
				isAppear = true;
				yield return StartCoroutine(SatisfiyAnimation(events.visitor_satis));
			}
			
			// エラー
			if (events.no_stamina != null) {
				Sy.Util.SyAudio.PlayCV("VC_027");
				// Stamina-out plays last, after any satisfaction, with a voice clip and the
				// stamina-out dialog.
				yield return StartCoroutine(NotSellingRoutine(staminaOutController));
            }

        }

		protected virtual IEnumerator RaidResultAnimation(App.Model.Floor.Events.RaidResult result) {
		    // Does nothing here; subclasses override it to animate the raid result.
		    yield break;

		}

		protected IEnumerator Commit() {
			yield return StartCoroutine(SaleSettlement());
		}


		/// <summary>
		/// 金額不足時の処理
		/// </summary>
		/// <returns>The selling routine.</returns>
		private IEnumerator NotSellingRoutine(DialogController dialog) {
			
			// Both avatars play the disappointed animation once and are locked so that other
			// animations don't replace it.
			setAnimationNotSelling(floorMyView.AvatarView);
			setAnimationNotSelling(floorVisitorView.AvatarView);
			// The 1.5 second pause lets the animation show before the modal dialog opens.
			yield return new WaitForSeconds(1.5f);
			
			// The dialog is attached to the main camera and awaited. After it closes, both avatars
			// are unlocked and set to standing, even if their callbacks already did so.
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(dialog.gameObject,
				null, Camera.main.gameObject));

			floorMyView.AvatarView.Unlock();
			floorMyView.AvatarView.setPlayCount(0);
			floorMyView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);
			
			floorVisitorView.AvatarView.Unlock();
			floorVisitorView.AvatarView.setPlayCount(0);
			floorVisitorView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);
		}
		
		/// <summary>
		/// シェフ、お客さんのアニメーションセット
		/// </summary>
		/// <param name="avatar">Avatar.</param>
		private void setAnimationNotSelling(App.View.Common.Bind.AvatarViewBase avatar) {
			// With a play count of 1, the callback fires at the end of the single play and returns
			// the avatar to standing.
			avatar.setPlayCount(1);
			avatar.setAnimationCallback((SsSprite sprite) => {
				
				avatar.Unlock();
				avatar.setPlayCount(0);
				avatar.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);
				
			});
			avatar.PlayAnimation(App.View.Common.Bind.AvatarAnimation.GAKKARI_NON);
			avatar.Lock();

		}
		
		/// <summary>
		/// リクエストを取得するまで待つ
		/// MainLoopに持っていっても良いが、我々が担っている役割的にリクエストマネージャに分けるかどうか
		/// </summary>
		/// <returns>The request event.</returns>
		private IEnumerator WaitRequestEvent() {
			// Checks every frame until no event is playing, so a visitor request never overlaps an
			// event.
			while (eventDoing) {
				yield return 0;
			}
			
			eventRequestDoing = true;
			yield return StartCoroutine(floorVisitorView.Request());
			// Once the visitor's request animation ends, TerminateRequestRoutine clears the
			// request state.
			yield return StartCoroutine(TerminateRequestRoutine());

		}
		
				/// <summary>
		/// イベント中止
		/// </summary>
		/// <returns>The request routine.</returns>
		protected IEnumerator TerminateRequestRoutine() {
			if (eventRequestDoing) {
				
			}
			
			// Clears the request flag and hides the request whether or not one was running.
			eventRequestDoing = false;
			floorVisitorView.SetActiveRequest(false);
			
			yield return 0;
		}

		/// <summary>
		/// 満足したお客の処理
		/// </summary>
		/// <param name="satisfaction">Satisfaction.</param>
		protected IEnumerator SatisfiyAnimation(VisitorSatisfaction satisfaction) {

			yield return StartCoroutine(PreSatisfiyAnimation());
			
		    // The chef waves once while locked and returns to standing through the callback; the
		    // visitor's satisfy message is awaited after the wave starts.
		    floorMyView.AvatarView.setPlayCount(1);
			floorMyView.AvatarView.setAnimationCallback((SsSprite sprite) => {
				floorMyView.AvatarView.Unlock();
				floorMyView.AvatarView.setPlayCount(0);
				floorMyView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);
				
			});
			floorMyView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.BYEBYE);
			floorMyView.AvatarView.Lock();
			
			yield return StartCoroutine(floorVisitorView.Satisfy(satisfaction.message));

			// Sets standing in case the wave's callback has not run by the time the visitor
			// finishes.
			floorMyView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);

			// 料理減らす
			visitor.damage = 0f;
		}





		/// <summary>
		/// 新規お客さんフェースイン
		/// </summary>
		/// <returns>The appear.</returns>
		protected virtual void NewAppear(Action onAppear = null) {
			// Does nothing unless a satisfied visitor set isAppear, so repeated calls bring in at
			// most one new customer.
			if (!isAppear) {
				return;
			}
            
            // Stays true until the visitor view's onAppearComplete calls SetCustomerAppearingDone.
            isCustomerAppearing = true;
			floorVisitorView.Appear();
			if(onAppear != null) {
				// The callback runs right after the appear starts, not after it completes.
				onAppear();
			}
			isAppear = false;
			
		}
		
		/// <summary>
		/// お客さん表示完了時コールバック
		/// </summary>
		protected void SetCustomerAppearingDone() {
			isCustomerAppearing = false;
		}
		
		/// <summary>
		/// ルーレット結果取得処理
		/// </summary>
		/// <returns>The result.</returns>
		/// <param name="roulette">Roulette.</param>
		protected void RouletteResult(Roulette roulette) {
			var reward = roulette.reward;
			// A Default bonus matches no case and gives nothing. Every other type either drops
			// reward_num icons on the main panel or raises the header's stamina.
			switch(reward.bonusType) {
				case RouletteBonusType.Diamond :
					diamondView.DropRand(MainPanel.gameObject, reward.reward_num).PlayDiamond();
					break;

				case RouletteBonusType.Exp :
					expView.DropRand(MainPanel.gameObject, reward.reward_num).PlayExp();
					// Passes the exp to the header's level-up check; a level-up it appoints is
					// what StartEvent's second wait loop waits on.
					header.TryLevelupAppoint(reward.reward_num);
					break;

			    case RouletteBonusType.Peco:
                    pecoView.DropRand(MainPanel.gameObject, reward.reward_num).PlayPeco();
					break;

				case RouletteBonusType.StaminaRecover :
					header.IncreaseStamina(reward.reward_num);
					break;
			}
		}

		/// <summary>
		/// Immediate-mode GUI buttons, which work only when called from OnGUI; they run the
		/// stamina-out routine or a server-side satisfaction without a real event.
		/// </summary>
		protected void ShowGUIDebugButton() {
			if (GUI.Button(new Rect(20f, 70f, 75f, 40f), "StaminaOut")) {
				StartCoroutine(NotSellingRoutine(staminaOutController));
            }
            if (GUI.Button(new Rect(100f, 70f, 75f, 40f), "Satisfy")) {
                StartCoroutine(SatisVisitor());
                // Both coroutines start at once, so the floor reload does not wait for the debug
                // request to finish.
                StartCoroutine(InitFloor());
            }
        }

        protected IEnumerator SatisVisitor()
        {
            var req = new HttpClient();
            // Builds the debug satisfaction address from the configured server API base.
            string url = ServerConfig.ServerApiUrl + "/debug/satis/";
            yield return req.Execute(url);
        }

		/// <summary>
        /// 特集リザルト表示
		/// </summary>
		/// <returns>The feature result.</returns>
		/// <param name="result">Result.</param>
		protected IEnumerator ShowFeatureResult(FeatureResult result) {

			// Each result field is stored under its own key for the feature result dialog to read,
			// and the modal dialog is awaited.
			var req = ControllerRequest.Create();
		    req.Set("Visitor", result.visitor);
	        req.Set("Msg", result.msg);
	        req.Set("BaseReward", result.baseReward);
	        req.Set("BaseRewardTitle", result.baseRewardTitle);
	        req.Set("AchieveRewards", result.achieveRewards);
	        req.Set("AchieveRewardTitle", result.achieveRewardTitle);
            req.Set("FeatureType", result.type);
            req.Set("FeatureWebviewUrl", result.url);
			
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(featureResultDialog.gameObject, req, null, null));
			
        }
	}
}
