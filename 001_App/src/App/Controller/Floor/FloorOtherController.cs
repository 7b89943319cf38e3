/*
 * Shows another user's floor to the signed-in user as a visitor and lets them eat from that
 * owner's tables once. OnLoad finds the owner, either from the request or by fetching it, and
 * picks the uid of whoever should arrive next. It then publishes the users and avatars to the
 * dispatcher, and InitFloor loads the owner's tables and notifies the views. A tap on a food goes
 * through OnClickFood to Eat, which checks eatDoing, friendship, isEated, the table and appetite,
 * calls the eat API, may play the spark effects and recipe dialog, then reloads the floor. The
 * flags eatDoing, sparkEventDoing and isEated are shared by these coroutines and reset on unload.
 */
using UnityEngine;
using System.Collections;

namespace App.Controller.Floor
{

	// 他ユーザフロア
	public class FloorOtherController 
		: SceneController {

		[SerializeField]
		protected App.View.Floor.OtherOwnerView ownerView;

		[SerializeField]
		protected App.View.Floor.OtherVisitorView visitorView;

		// レシピ覚える
		[SerializeField]
		protected FloorRecipeGetDialogController floorRecipeGetDialog;

		// 食事中断ダイアログ
		[SerializeField]
		protected CommonDialogController alaetUneatableDialog;

        // タップ可能エリア判定
        [SerializeField]
		protected GameObject tapCollider;

        // ひらめき後処理
        [SerializeField]
        protected App.View.Eat.EffectHiramekiView effectHiramekiView;

        [SerializeField]
        protected App.View.Floor.EffectPecoView effectPecoView;        
        
        // オーナーユーザ
        protected App.Model.User ownerUser;
	    
        // 訪問ユーザ
	    protected App.Model.User visitorUser;

		// 捌けるテーブル
		protected App.Model.Floor.Table[] tables;
		
		// 食事中
		protected bool eatDoing;
		
		// ひらめき演出中
		protected bool sparkEventDoing;

		// 食事済みフラグ
		protected bool isEated;

		// 次にくるフレンドuid
		protected int nextArriveUid;

		// 友達食いだめ状態かどうかのフラグ
		protected bool isMoreEat;

		// API
		protected App.Service.FloorService floorService = new App.Service.FloorService();
		protected App.Service.EatService eatService = new App.Service.EatService();

	    
        // Use this for initialization
		public override IEnumerator OnLoad(ControllerRequest request) {
			// モデルデータを取得
			ownerUser       = request.Get<App.Model.User>("User");
			// A TryGetUid of 0 means no uid was passed; it becomes null so the fallback below can
			// detect it.
			string ownerUid = request.TryGetUid() == 0 ? null : request.TryGetUid().ToString();

			// A non-zero value here becomes the next arriving uid unless a friend with more-eat is
			// found.
			int activeOtherUid = request.Get<int>("ActiveOtherUid");
			
			// 訪問者は自分
			visitorUser = Global.UserService.OwnUser;

			// オーナーユーザが先に来てなければ
			if (ownerUser == null) {
				// With neither a User model nor a uid, a development build uses a fixed uid, and a
				// release build ends loading here with the views left unset.
				if (ownerUid == null) {
					if (UnityEngine.Debug.isDebugBuild) {
						ownerUid = "25";
					} else {
						yield break;
					}
				}
				
				// オーナー
				yield return StartCoroutine(Global.UserService.RequestOtherUser(ownerUid, false));
				// RequestOtherUser stores its result on the global service, so the owner is read
				// back only after the coroutine completes.
				ownerUser = Global.UserService.OtherUser;
			}
			
			// Only friends get a friend-list refresh, and its MoreEatUid takes priority over the
			// random-visitor path below.
			if (ownerUser.is_friend) {
				// フレンドリストを更新
				yield return StartCoroutine(App.Service.FriendListService.Instance.RequestFriendForEat(ownerUser.uid));
				//ハートを持っている友達がいることを通知する
				if (App.Service.FriendListService.Instance.MoreEatUid != 0) {
					isMoreEat = true;
					nextArriveUid = App.Service.FriendListService.Instance.MoreEatUid;
				}
			}

			if(!isMoreEat){
				// When nothing was passed in, a random visitor is requested and its uid is used.
				// For example, ActiveOtherUid 0 with isMoreEat false leads to the "help" random
				// visitor request.
				if (activeOtherUid == 0) {
					// お客さん
					yield return StartCoroutine(Global.UserService.RequestRandomVisitor(0, false, "help"));

					// 訪問者データを取得
					activeOtherUid = Global.UserService.RandomVisitorUid;
				}
				nextArriveUid = activeOtherUid;
			}
			
			// 訪問者
			dispatcher.Set("User", visitorUser);
			Dispatcher.Set("MyAvatar", visitorUser.avatar);

			// オーナー
			Dispatcher.Set("Owner", ownerUser);
			Dispatcher.Set("FriendAvatar", ownerUser.avatar);
			Dispatcher.Set("IsMoreEat", isMoreEat);
			
			// フロア情報取得
			yield return StartCoroutine(InitFloor());

			// The visitor appears without waiting, while the owner's welcome is awaited, so OnLoad
			// ends after the welcome finishes.
			visitorView.Appear();
			yield return StartCoroutine(ownerView.Welcome());
		}



	    
		/// <summary>
		/// Clears the eating flags so a reused controller starts with eating allowed again.
		/// </summary>
		public override IEnumerator OnUnload() {
			eatDoing = false;
			sparkEventDoing = false;
			isEated = false;

			yield return 0;
		}

		// フロア情報取得
		private IEnumerator InitFloor() {
			// InitFloor also runs after each meal, so these resets end any spark state and return
			// both avatars to standing before the reload.
			eatDoing = false;
			sparkEventDoing = false;
			visitorView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);
			ownerView.AvatarView.PlayAnimation(App.View.Common.Bind.AvatarAnimation.STAND);
			
			// APIリクエスト
			yield return StartCoroutine(floorService.RequestLoad(ownerUser.uid.ToString()));

			// レスポンスが不正 
			if (floorService.loadResponse == null) {
				// A null response leaves tables and the dispatcher unchanged, so the views keep
				// what they last showed.
				yield break;
			}

			// 捌けるテーブル
			tables = floorService.loadResponse.tables.tables;
			

			dispatcher.Set("Tables", tables);
			dispatcher.Notify();
		}

		// 食事
		public IEnumerator Eat(App.Model.Floor.Table table, Vector3 globalPos) {
			// 食事中
			if (eatDoing) {
				// Taps are dropped while a meal is in progress rather than queued.
				yield break;
			}

            // フレンドじゃない or 食事できない場合表示
            if (!ownerUser.is_friend || !canEat(table)) {
                // A non-friend owner, a second meal, a table that can't be served, or no appetite
                // all end here with the alert dialog.
                yield return StartCoroutine(showAlertDialogUneatable());
                eatDoing = false;
                yield break;
            }

            // 食事処理開始
            eatDoing = true;

            // 食べる！ APIリクエスト
            yield return StartCoroutine(eatService.RequestEat(ownerUser.uid.ToString(), table.table_id));

			// エラー
			if (eatService.eatResponse.isError()) {
				// eatDoing was set before the request, so it is cleared here to allow another try.
				yield return StartCoroutine(showAlertDialogUneatable());
                eatDoing = false;
                yield break;
			}

			// ひらめき演出
			if (eatService.eatResponse.isGetSparkPoint()) {
				// Awaited so the floor reload below waits for the spark effects and any recipe
				// dialog.
				yield return StartCoroutine(StartSparkEvent(globalPos));
			}

			// From here canEat returns false, so further taps only show the alert until OnUnload
			// resets this flag.
			isEated = true;

			 // Ownerを更新する
			visitorUser = Global.UserService.OwnUser;
			// The eat request may have changed the own user on the global service, so the visitor
			// reference and the dispatcher's User are refreshed before the reload.
			dispatcher.Set("User", visitorUser);
			
			// フロア情報取得
			yield return StartCoroutine(InitFloor());
			visitorView.Eat();
			yield return StartCoroutine(ownerView.Eated());

			// 処理完了
			eatDoing = false;
			
		}

		// テーブルの料理をタップ（TableStatusServeView.cs:97 が送る）
		public IEnumerator OnClickFood(GameObject sender) {
			// The tapped object must carry a TableAnimation; its table and world position feed Eat
			// and the placement of the effects.
			yield return StartCoroutine(Eat(sender.GetComponent<App.View.Floor.TableAnimation>().GetTable(), sender.transform.position));
		}

		// 厨房をクリック
		public void OnClickKitchenButton() {
			Global.SceneManager.LoadScene("KitchenOther", ControllerRequest.Create("User", ownerUser));
		}

		public void LoadMyOhterScene() {
			// Uses the nextArriveUid chosen in OnLoad, which is either the more-eat friend or the
			// visitor uid.
			Global.SceneManager.LoadScene("MyOther", ControllerRequest.Create("Uid", nextArriveUid));
		}
		
		/// <summary>
		/// ひらめき演出
		/// </summary>
		/// <returns>The spark event.</returns>
		/// <param name="globalPos">Global position.</param>
		protected IEnumerator StartSparkEvent(Vector3 globalPos) {
			// Marks the effect period. The point and peco effects start together at the tapped
			// position and are not awaited.
			sparkEventDoing = true;
			
			// ひらめきポイント 表示
			effectHiramekiView.StatusValue = (int)eatService.eatResponse.sparkPoint;
			effectHiramekiView.setGlobalPositions(globalPos);
			effectHiramekiView.UpdateWidget();
			effectHiramekiView.StartAnimationGlobalPos();
			
			// ペコ獲得 表示
			effectPecoView.StatusValue = eatService.eatResponse.addPeco;
			effectPecoView.setGlobalPositions(globalPos);
			effectPecoView.UpdateWidget();
			effectPecoView.StartAnimationGlobalPos();

			// レシピ取得ダイアログ
			if(eatService.eatResponse.isSpark()) {
				// Only a spark result opens the recipe dialog, passing the sparked food, and the
				// event waits for the dialog to close.
				yield return StartCoroutine(Global.SceneManager.LoadDialogModel<FloorRecipeGetDialogController>(
					floorRecipeGetDialog, ControllerRequest.Create("Food", eatService.eatResponse.sparkFood)));
			}

			sparkEventDoing = false;
			
			// Notifies the views so they see sparkEventDoing back at false.
			dispatcher.Notify();
		}
		
		/// <summary>
		/// 食事可能判定取得
		/// </summary>
		/// <returns>食事可能なら<c>true</c></returns>
		protected bool canEat(App.Model.Floor.Table table) {
			// 食事済み
			if (isEated) {
				// After one successful meal this blocks eating at every table.
				return false;
			}
            // テーブルを捌く権限があるのか、体力は残ってるか
            return table.IsServe() && visitorUser.hasAppetite();
		}
		
		/// <summary>
		/// 食事中断ダイアログを表示
		/// </summary>
		/// <returns>The alert dialog.</returns>
        protected IEnumerator showAlertDialogUneatable()
        {
		    yield return StartCoroutine(Global.SceneManager.LoadDialogModel<CommonDialogController>(
		        alaetUneatableDialog));
		}
        
	}

}
