/*
 * Runs the kitchen scene: it loads the player's stoves and avatar, handles serving finished dishes
 * and moving them into the ice box, and lets a left flick or a scroll move to the floor scene.
 * OnLoad shares state with the ice box service, pulls the help history, fills the Dispatcher with
 * stove and avatar data, and sets up a slide-in that Update then animates. When a dish is served,
 * OnServe, ServeRoutine, CommonRoutine, ServerRequest and ServeAnimationRoutine run in turn. They
 * share serveQueue, gainExpList and the isServing, canSlide and lockIceBoxButtonPush flags, and
 * ServeAnimationRoutine's final steps release them. Opening or closing the ice box switches
 * sceneStatus, which in turn decides whether a serve goes to the server or to the ice box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using App.Service;
using App.Util;

namespace App.Controller.Kitchen
{
	public class KitchenController : SceneController 
	{

		protected const bool IsReleaseUnuseTextures = true;

		/// <summary>
		/// Nomal is the usual serving state and IceBoxOpen is set while the ice box panel is shown.
		/// CanServe and CanIceBoxInsert each allow exactly one of the two.
		/// </summary>
		public enum SceneStatus
		{
			Nomal,
			IceBoxOpen,
		}

	//---------------------------------
	// List
	//---------------------------------
		
		private KitchenService service = new KitchenService();
		/// <summary>
		/// Holds one entry per dish whose serve is in flight; only its Count is read. The callback
		/// in ServeRoutine dequeues, and only the dequeue that empties it starts ServeAnimation.
		/// </summary>
		private Queue serveQueue = new Queue();
		/// <summary>
		/// Filled by the FinishAnimation callbacks in ServerRequest, then played all together and
		/// cleared in ServeAnimationRoutine.
		/// </summary>
		private List<View.Common.GainChefExp> gainExpList = new List<View.Common.GainChefExp>();


	//---------------------------------
	// Variable
	//---------------------------------
		private KitchenController.SceneStatus sceneStatus = KitchenController.SceneStatus.Nomal;
		// ヘルプを読み込む必要がある時(アプリ起動時・リストにあるヘルプ依頼に対してすべて[いいね]をしたとき)
		private static bool needHelpCheck = false;

		[SerializeField] protected Controller.Recipe.PagedRecipeDialogController recipeDialog;
		[SerializeField] private KitchenHelpHistoryDialogController helpHistoryDialog;
		[SerializeField] private KitchenIceBoxController kitchenIceBoxController;
		[SerializeField] private View.Kitchen.MyAvatarContainerView myAvatarContainer;
		[SerializeField] private View.Kitchen.KitchenManager manager;
		[SerializeField] private GameObject floorButton;



		[SerializeField] private View.Common.Bind.BindContainerListView containerList;
		[SerializeField] private TweenAlpha maskTexture;
		[SerializeField] private BoxCollider tapCollider;

		[SerializeField]
		protected float iceBoxBackMaskDulation = 0.5f;

		/// Kitchenの背景のオブジェクト.
		[SerializeField]
		protected UIAnchor m_KitchenBGAnchor;
		/// Footerメニュー
		[SerializeField]
		protected View.Common.Button.MenuButton m_FooterMenu;

		private Model.Kitchen.Stoves stoves;
		private Model.Kitchen.HelpHistory helpHistory;
		//火が止まる前に画面を操作できるように　フラグかけておく
		private bool isServing = false;
		/// <summary>
		/// Set while a ServerRequest is running so that concurrent serves wait their turn in its
		/// polling loop.
		/// </summary>
		private bool isServeRequesting = false;
		/// <summary>
		/// Once any serve result reports a recipe level-up this stays true, and it is cleared only
		/// at the end of ServeAnimationRoutine.
		/// </summary>
		private bool isRecipeLevelup = false;

		/// 画面スライドを行ってよいか？
		private bool canSlide;

		/// このシーンがキャッシュするタイプのシーンであるか？
		private bool m_IsCachedScene = false;
		/// シーンの遷移のスクロールが始まった時間.
		private float m_ScrollStartTime = 0.0f;
		/// シーンの遷移のスクロールを始めたか？
		private bool m_SceneChangeScrollStart = false;
		/// シーン遷移の時スライドインを始めたか？
		protected bool m_IsSceneSlidInStart = false;
		/// スライドインを始めたか？
		protected bool m_IsSlidInStart = false;
		/// スライドインしたの始まった時間.
		protected float m_SlidInStartTime = 0.0f;
		/// フロアから遷移してきた場合には、画面のスライドをしない.
		protected bool m_SlideEnable = true;
		/// アイスボックスボタン押下ロック
		bool lockIceBoxButtonPush = false;

		[SerializeField]
		private DirectiveTutorialManager stoveAddDTManager;
		[SerializeField]
		private DirectiveTutorialManager stoveLevelupDTManager;
		[SerializeField]
		private DirectiveTutorialManager recipeLevelupDTManager;
		[SerializeField]
		private GameObject footerButtonKitchen;

		[SerializeField]
		private View.Common.TargetControllerEventButton footerButtonKitchenIceBox;

		[SerializeField]
		private View.Common.TargetControllerEventButton footerMenuButton;

		[SerializeField]
		protected UITexture stoveBGTexture;

		[SerializeField]
		private View.Navi.MainHeaderNavi mainHeaderNavi;

		[SerializeField]
		protected UIButtonMessage mainHeaderNaviCameraButtonMessage;

		[SerializeField]
		protected UISprite mainHeaderNaviCameraIcon;

		[SerializeField]
		protected Controller.Recipe.RecipeDetailDialogController recipeDetailDialog;

		[SerializeField]
		protected IceBoxInsertDialogController iceBoxInsertDialogPrehab;

		ControllerRequest request;

		[SerializeField]
		protected View.Common.Animation.CommonTween headerTween;

		[SerializeField]
		protected View.Common.Animation.CommonTween iceBoxTween;

		[SerializeField]
		protected UITexture iceBoxBackMaskSprite;

	//---------------------------------
	// Get, Set
	//---------------------------------
	//---------------------------------
	// MonoBehaviour methods
	//---------------------------------
		protected bool iceboxSetuped = false;
	//---------------------------------
	// public methods
	//---------------------------------
		public bool CanSceneStatusAll()
		{
			return true;

		}
		/// <summary>
		/// CanSceneStatusAll returns true, so this check and the three below pass in both scene
		/// states.
		/// </summary>
		public bool CanStoveExtend()
		{
			return this.CanSceneStatusAll();
		}
		public bool CanStoveLevelUp()
		{
			return this.CanSceneStatusAll();
		}
		public bool CanRecipeSelect()
		{
			return this.CanSceneStatusAll();
		}
		public bool CanShotTime()
		{
			return this.CanSceneStatusAll();
		}
		public bool CanServe()
		{
			return sceneStatus == SceneStatus.Nomal;
		}
		public bool CanIceBoxInsert()
		{
			return sceneStatus == SceneStatus.IceBoxOpen;
		}
		/// <summary>
		/// Both open and close are gated only by the lock, which a serve takes in OnServe and
		/// ServeAnimationRoutine releases.
		/// </summary>
		public bool CanIceBoxOpen()
		{
			return !lockIceBoxButtonPush;
		}
		public bool CanIceBoxClose()
		{
			return !lockIceBoxButtonPush;
		}
		public bool IsOpenIceBox()
		{
			return sceneStatus == SceneStatus.IceBoxOpen;
		}
	//---------------------------------
	// IControllerDelegate
	//---------------------------------
		public override IEnumerator OnLoad (ControllerRequest request)
		{

			// Chef level-up can unlock the ice box mid-scene, and exp gained outside the header is
			// forwarded to mainHeaderNavi.
			Global.SceneManager.AddEventHundler(SceneManager.EventType.OnLevelUp, OnChefLevelUp);
			Global.SceneManager.AddEventHundler(SceneManager.EventType.ChefExpGainOnHeaderOutSide, ChefExpGainOnHeaderOutSide);

			this.request = request;

			// Loaded only when absent; OnDeactiveCacheScene unloads it and sets it to null, so a
			// reactivated cached scene reloads it here.
			if(stoveBGTexture != null && stoveBGTexture.mainTexture == null)
			{
				stoveBGTexture.mainTexture = (Texture)Resources.Load("Images/kitchen_table");
			}



			m_Flick.Init();

			// An offset of -1 places the background one screen width to the left, and Update then
			// slides it in to 0.
			if(m_IsSceneSlidInStart)
			{
				m_KitchenBGAnchor.relativeOffset = new Vector2(-1,0);
			}
			else
			{
				m_KitchenBGAnchor.relativeOffset = new Vector2(0,0);
			}
			m_SceneChangeScrollStart = false;
			this.loadAnimationCompleted = new AnimationComplete(OnAnimationCompleted);

			//アイスボックス初期化._アイスボックス遷移に使用.
			if(m_IsCachedScene)
			{
				headerTween.ResetPosition();
				iceBoxTween.ResetPosition();
				OnIceBoxClose();
				var footer = Controller.Common.CommonFooterController.GetCommonFooterController();
				if(footer != null)
				{
					yield return footer.Load (null, true);
				}

				myAvatarContainer.ResetHoldingFoodsView();
			}

			// OnActiveCacheScene replaces service, so the ice box service is handed the current
			// instance on every load.
			Global.IceBoxService.kitchenService = service;

			yield return StartCoroutine(this.SetupIcebox());


			EnableFloorButton(false);
			myAvatarContainer.Init();
			if(m_IsCachedScene)
			{
				myAvatarContainer.gameObject.transform.localPosition = Vector3.zero;
			}


			helpHistory = null;
			// The flag is set right before the check, so the help history is requested on every
			// load. If that request yields no history, OnLoad ends here and the stove setup below
			// does not run.
			needHelpCheck = true;

			if(needHelpCheck)
			{
				yield return StartCoroutine(service.RequestHelpHistory());
				if(service.HelpHistory == null)
				{
					yield break;
				}
				helpHistory = service.HelpHistory;
			}


			// Stoves are built only when the user has table data; in that case "Stoves" is
			// published, and the avatar always is, before a single Notify.
			stoves = new Model.Kitchen.Stoves();
			if(Global.UserService.OwnUser.tables != null)
			{
				stoves.InitStovesFromUserData(Global.UserService.OwnUser);

				Dispatcher.Set("Stoves", stoves.stove);
			}
			Dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
			Dispatcher.Notify();
			//火の復帰.
			if(m_IsCachedScene)
			{
				// Stoves of a cached scene resume their fire state after the data above has been
				// refreshed.
				manager.RestartStoves();
			}



			//プレイヤーアバターがテクスチャを取っているため、このView
			while (myAvatarContainer.AvatarView.CompleteLoadTexture == false) { yield return new WaitForEndOfFrame(); }

			// The avatar texture is cached only after the loop confirms it has finished loading.
			MyAvatarCacheObj.CachePlayerAvater(myAvatarContainer.AvatarView.GetUseTexture());
		
			// Update reads m_IsSlidInStart and m_SlidInStartTime to run the slide-in; the avatar
			// stays hidden until the slide reaches its end.
			if(m_IsSceneSlidInStart)
			{
				m_IsSlidInStart = true;
				m_SlidInStartTime = Time.time;
				myAvatarContainer.gameObject.SetActive(false);
			}

			// Flick-to-floor and the ice box button are enabled only once loading has finished.
			canSlide = true;
			lockIceBoxButtonPush = false;
		}


		/// <summary>
		/// Setups the iceback.
		/// </summary>
		/// <returns>The iceback.</returns>
		public IEnumerator SetupIcebox()
		{
			//条件を満たしていなければ終了
			if(!Global.IceBoxService.master.IsUnlocked() || iceboxSetuped )
			{
				// iceboxSetuped makes the setup run once per controller instance, even though
				// OnChefLevelUp can call it again.
				yield break;
			}

			//アイスボックスの取得
			if(Global.IceBoxService.list == null)
			{
				// The ice box list is fetched only if the service does not already hold one.
				yield return StartCoroutine(Global.IceBoxService.RequestGetList(null));
			}

			//今はキッチンのBackButtonのみだが、木継ぎのボタンを存在に
			if((footerButtonKitchen != null && footerButtonKitchenIceBox != null))
			{
				// Replaces the plain kitchen footer button with the ice box one. Click event 0
				// opens the ice box and 1 closes it; OnIceBoxClose sets the index back to 0 after
				// closing.
				footerButtonKitchen.SetActive(false);
				footerButtonKitchenIceBox.gameObject.SetActive(true);
				footerButtonKitchenIceBox.SetTargetController(this);

					List<System.Action> clickEvents = new List<System.Action>();
					clickEvents.Add( ()=>{
						OnIceBoxOpen();

						});
					clickEvents.Add( ()=>{
						OnIceBoxClose();
						});

				footerButtonKitchenIceBox.SetClickEvent(clickEvents);


				// Pressing the footer menu closes the ice box first.
				footerMenuButton.SetTargetController(this);
				clickEvents = new List<System.Action>();
				clickEvents.Add( ()=>{
					OnIceBoxClose();
				});
				footerMenuButton.SetClickEvent(clickEvents);

			}

			iceboxSetuped = true;

			yield return null;
		}


		private bool activatedFromCache = false;
		/// <summary>
		/// Called when the cached scene is shown again; it clears serve state and creates a fresh
		/// queue, exp list and KitchenService before OnLoad runs.
		/// </summary>
		public override void OnActiveCacheScene()
		{
			activatedFromCache = true;
			base.OnActiveCacheScene();
			m_IsCachedScene = true;
			var commonFooter = Controller.Common.CommonFooterController.GetCommonFooterController();
			if(commonFooter != null)
			{
				commonFooter.OnActiveCacheScene();
			}
			// Re-enabled here and disabled at the end of OnAnimationCompleted.
			tapCollider.enabled = true;

			this.isServing = false;
			this.isServeRequesting = false;

			serveQueue = new Queue();
			gainExpList.Clear();
			service = new KitchenService();

			myAvatarContainer.gameObject.SetActive(true);

		}

		public override IEnumerator OnUnload()
		{
			// Clears the shared static flag that ServeAnimationRoutine sets to true.
			View.Kitchen.StoveStatusBase.isServeCompleted = false;
			yield break;
		}
		public override void OnDeactiveCacheScene()
		{
			base.OnDeactiveCacheScene();

			if(stoveBGTexture != null)
			{
				Resources.UnloadAsset(stoveBGTexture.mainTexture);
				stoveBGTexture.mainTexture = null;
			}

			// If the scene is left while a serve is in progress, the stoves are told the serve has
			// ended.
			if(canSlide == false || isServing == true)
			{
				manager.ServeEndNotifyAll();
			}

			myAvatarContainer.ResetHoldingFoodsView();
			myAvatarContainer.AvatarView.ReleaseTexture();
			View.Kitchen.StoveStatusBase.isServeCompleted = false;
			manager.Clear();
		}
	//---------------------------------
	// BaseKitchenController protected methods
	//---------------------------------
		/// <summary>アニメーション完了時に呼ばれる.</summary>
		protected IEnumerator OnAnimationCompleted()
		{
			// The coroutine can resume after the scene object has been hidden, so activeSelf is
			// checked before and after each wait.
			if(gameObject.activeSelf == false)
			{
				yield break;
			}

			// The avatar entrance plays only on a first load; a reactivated cached scene skips it.
			if(activatedFromCache == false)
			{
				yield return StartCoroutine(myAvatarContainer.Appear());
			}

			if(gameObject.activeSelf == false)
			{
				yield break;
			}

			// A "Foodid" string in the request means the scene was opened to cook a recipe. For
			// example, "12" is converted to 12, and the recipe and a free stove are fetched before
			// the detail dialog opens; "0" opens nothing.
			bool isRecipeCall = !string.IsNullOrEmpty(this.request.Get<string>("Foodid"));

			if(isRecipeCall)
			{
				int foodId = Convert.ToInt32(this.request.Get<string>("Foodid"));
				if(foodId != 0)
				{
					//キッチンボックスから取ってる可能性あり(レシピが作られた程のレシピ情報)
					yield return StartCoroutine(Global.RecipeService.RequestGet(foodId));
					// コールバックをソッコー呼ぶから変数に入れておいて大丈夫
					yield return StartCoroutine(service.RequestGetFreeStove());
					var recipe = Global.RecipeService.Recipe;
					Action<Model.Kitchen.Stove> callback = (Model.Kitchen.Stove stove) => {
						this.OnCookStartFromRecipeBook(stove);
					};
					// The dialog gets the free stove id, the recipe and a callback that
					// resynchronises stoves when cooking starts from the recipe book.
					var req = ControllerRequest.Create(new object[] {"StoveId",service.FreeStoveId,"Recipe",recipe,"Callback",callback});
					Global.SceneManager.InstantiateDialog(recipeDetailDialog.gameObject,req);
				}
			}

			if(!isRecipeCall)
			{
				// With pending help ratings, tutorials run only after the history dialog calls
				// back; otherwise they start at once.
				if(helpHistory != null && helpHistory.total != 0)
				{

					System.Action callback = () => {
						needHelpCheck = false;
						StartCoroutine(manager.AddRationgNotifyAll(helpHistory.help_ratings));
						myAvatarContainer.Frolic();


						StartCoroutine(TryFuncTutorials());
					};

					Global.SceneManager.InstantiateDialog(helpHistoryDialog.gameObject, ControllerRequest.Create(new object[]{"HelpHistory", helpHistory, "Callback", callback}));

				}
				else
				{
					StartCoroutine(TryFuncTutorials());
				}
			}

			// Enabled again in OnActiveCacheScene.
			tapCollider.enabled = false;
		}

		private IEnumerator TryFuncTutorials()
		{
			if(gameObject.activeSelf == false)
			{
				yield break;
			}

			// The rescue tutorial runs only when the stoves report the feature rating condition;
			// the ice box tutorial then follows if the ice box is unlocked.
			if(stoves != null && stoves.HasFeatureRating(false)) // 救済チュートリアル
			{
				yield return StartCoroutine(TutorialFuncManager.TryLoadDialogModalByTutorialFunc(service.tutorialFunc));
			}

			if (Global.IceBoxService.master.IsUnlocked())
			{
				yield return StartCoroutine(this.TryIceBoxFuncTutorial());
			}
		}

		public IEnumerator TryIceBoxFuncTutorial()
		{
			// Shows the tutorial dialog with fixed id 15 through TutorialFuncManager.
			yield return StartCoroutine(TutorialFuncManager.TryLoadDialogModalById(15));
		}

		private IEnumerator LoadStoves()
		{
			yield return StartCoroutine(service.RequestLoad(0)); // 新しい火口のみを取得.
			if(service.Stoves == null)
			{
				this.stoves = null;
				yield break;
			}

			// If the service returns no stoves, this.stoves is left null, and OnLoadStoves checks
			// for that.
			this.stoves = this.service.Stoves;

			//nullだったらはじかれないのでユーザーステータスに情報がないが、新しい火口が作成されている
			Global.UserService.OwnUser.stoves = stoves.stove;

			// Every stove gets the same check timestamp so their state timers are based on one
			// moment.
			var now = Time.realtimeSinceStartup;
			foreach (var s in Global.UserService.OwnUser.stoves)
			{
				s.SetCurrentStateCheckTime(now);
			}
			//新しい火口情報
			if(stoves != null)
			{
				Dispatcher.Set("Stoves", stoves.stove);
			}
		}

		/// <summary>
		/// The mask fades to opaque over half a second, then stoves are reloaded and published. If
		/// the load yields nothing, the mask is left opaque.
		/// </summary>
		private IEnumerator OnLoadStoves()
		{
			PlayMask(0f, 1f, null);
			yield return new WaitForSeconds(0.5f);
			yield return this.StartCoroutine(this.LoadStoves());
			if(stoves == null) { yield break; }
			dispatcher.Notify();
			PlayMask(1f, 0f, null);
		}

		/// <summary>
		/// The optional callback is added as one-shot to onFinished. Reset before Play makes the
		/// tween start again from 'from' every time.
		/// </summary>
		private void PlayMask(float from, float to, EventDelegate.Callback callback)
		{
			if(callback != null)
			{
				EventDelegate.Add(maskTexture.onFinished, callback, true);
			}
			maskTexture.from = from;
			maskTexture.to = to;

			maskTexture.Reset();
			maskTexture.Play();
		}

		private void OnDisableFloorButton()
		{
			EnableFloorButton(false);
		}

		private IEnumerator OnLoadRecipe(ControllerRequest request)
		{
			// The avatar is hidden while the modal recipe dialog is open and shown again once it
			// closes.
			myAvatarContainer.gameObject.SetActive(false);

			yield return this.StartCoroutine(Global.SceneManager.InstantiateDialogModal(recipeDialog.gameObject, request));

			myAvatarContainer.gameObject.SetActive(true);
		}

		/// <summary>レシピの作成が完了した時に呼ばれる.</summary>
		private void OnCookCompleted()
		{
			//ここにフッターを更新するを置いておくべきなんだろうか
			Controller.Common.CommonFooterController.GetCommonFooterController().UpdateStoves(stoves.stove);

			//レシピ作成完了から、画面をスワイプしてしまった時用の過去データ
			//火表示初期化
			this.stoves.InitStovesFromUserData(Global.UserService.OwnUser);
		}

		/// <summary>
		/// The lock and canSlide are set before the isServing check, so a tap during the serve
		/// animation still keeps the ice box button and flick disabled.
		/// </summary>
		private void OnServe(View.Kitchen.StoveStatusFinish status)
		{
			//ここからアイスボックスにいれるボタンに行くまでにはロックかけておきたい
			lockIceBoxButtonPush = true;
			canSlide = false;
			if(isServing == true)
			{
				return;
			}

			// When the stove model rejects the serve, the ice box lock is released and the stove
			// plays its fail animation.
			if(!this.stoves.Serve(status.stove.food_id))
			{
				lockIceBoxButtonPush = false;
				StartCoroutine(status.ServeFailAnimation());
				return;
			}

			status.Serve();

			View.Audio.PlaySubmitSE.Play();

			// Enqueued before the routine starts so that the dequeue in the MoveFoodTo callback
			// can tell whether more serves are pending.
			this.serveQueue.Enqueue(true);

			// 火口内でやってることを停止.
			manager.ServeNotifyAll();

			StartCoroutine(this.ServeRoutine(status));
		}

		private IEnumerator ServeRoutine(View.Kitchen.StoveStatusFinish status)
		{
			yield return StartCoroutine(CommonRoutine(status));

			// With two serves in flight, the first callback leaves Count at 1 and returns; the
			// second leaves 0 and starts ServeAnimation.
			manager.MoveFoodTo(status.foodImage, () =>
			{
				this.serveQueue.Dequeue();
				// キューが空になっているのであれば、アニメーションへ.
				if(this.serveQueue.Count != 0) { return; }
				this.ServeAnimation();
			});

			//レシピがお城の文書になっていれば、仕上げる(表示ステータス変更)
			if( Global.CastleTeamService.IsCategoryRecipePanel( status.stove.food_id )  )
			{
				yield return StartCoroutine(Global.CastleTeamService.RequestCastleRecipePanel( ));
			}
		}

		private IEnumerator CommonRoutine(View.Kitchen.StoveStatusFinish status)
		{
			// The floor sale cache is cleared, and the local user is updated only when no error
			// caused a scene change during the request.
			App.Controller.Floor.FloorController.SetSaleCache(null);
			yield return StartCoroutine(this.ServerRequest(status));

			if(Global.SceneManager.IsErrorChangeScene == false)
			{
				Global.UserService.OwnUser.Serve(status.stove);
			}

			if(gameObject.activeSelf == false) { yield break; }
		}


		private IEnumerator ServerRequest(View.Kitchen.StoveStatusFinish status)
		{
			// Polling on fixed updates keeps one serve request at a time.
			while (this.isServeRequesting == true)
			{
				yield return new WaitForFixedUpdate();
			}

			if(gameObject.activeSelf == false)
			{
				yield break;
			}

			this.isServeRequesting = true;

			// With the ice box open, no serve request is sent, and the result must already be in
			// serveResultDict under this stove id. Without a result, the lock is released and
			// nothing more happens.
			if(!CanIceBoxInsert())
			{
				yield return StartCoroutine(this.service.RequestServe(status.stove.stove_id));
			}

			Model.Kitchen.ServeResult serveResult;
			if(service.serveResultDict.TryGetValue(status.stove.stove_id, out serveResult) == false)
			{
				this.isServeRequesting = false;
				yield break;
			}
			if(serveResult.is_recipe_levelup) { isRecipeLevelup = true; }

			// The screenshot button is disabled while a recipe level-up tutorial is pending and
			// enabled again after it is shown in ServeAnimationRoutine.
			if(recipeLevelupDTManager.IsShow( () => { return isRecipeLevelup; }  ) )
			{
				EnableScreenShotButton(false);
			}

			this.isServeRequesting = false;

			// The recipe paginator and cache are cleared so that later recipe views fetch the new
			// exp.
			Global.RecipeService.Paginator.Clear();
			Global.RecipeService.ClearCache();
			Global.UserRecipeService.updateRecipeExp(status.stove.food_id, serveResult.is_recipe_levelup, serveResult.recipe_exp);

			if(gameObject.activeSelf)
			{
				if(!CanIceBoxInsert())
				{
					// The last argument is false on a normal serve and true on an ice box insert;
					// both paths collect the exp gain views into gainExpList.
					yield return StartCoroutine(status.FinishAnimation(serveResult, delegate(View.Common.GainChefExp gainChefExp)
									{
										this.gainExpList.Add(gainChefExp);
									},false));
				}
				else
				{
					yield return StartCoroutine(status.FinishAnimation(serveResult, delegate(View.Common.GainChefExp gainChefExp)
					{
						this.gainExpList.Add(gainChefExp);
					},true));
				}
			}
		}

		private void ServeAnimation()
		{
			// isServing stays true until the end of ServeAnimationRoutine; OnServe returns early
			// in the meantime.
			isServing = true;

			if(gameObject.activeSelf)
			{
				StartCoroutine(this.ServeAnimationRoutine());
			}
		}

		private IEnumerator ServeAnimationRoutine()
		{
			bool completedExpAnimation = this.gainExpList.Count == 0;
			// All pending exp gains play together; any one finishing sets the flag, and with an
			// empty list the flag starts true so the wait below does not block.
			for (int i = 0; i < this.gainExpList.Count; i++)
			{
				this.gainExpList[i].Play(delegate()
				{
					completedExpAnimation = true;
				});
			}
			this.gainExpList.Clear();

			// The avatar's serve animation runs while the exp gains play; the wait for the exp
			// flag comes after it.
			yield return StartCoroutine(myAvatarContainer.ServeAnimation());

			if(gameObject.activeSelf == false)
			{
				yield break;
			}

			myAvatarContainer.Init();

			while (completedExpAnimation == false) { yield return null; }

			if(gameObject.activeSelf == false)
			{
				yield break;
			}
			// Any pending chef level-up display finishes before the floor button and avatar come
			// back.
			yield return StartCoroutine(View.Navi.HeaderNavi.GetInstance().TryWaitLevelup());

			yield return new WaitForSeconds(0.5f);

			//フロアボタンは表示する状態であれば、表示する
			if(!IsOpenIceBox())
			{
				EnableFloorButton(true);
			}
			yield return new WaitForSeconds(0.5f);

			if(gameObject.activeSelf == false)
			{
				yield break;
			}
			yield return StartCoroutine(myAvatarContainer.Appear());

			if(recipeLevelupDTManager.IsShow( () => { return isRecipeLevelup; }  ) )
			{
				yield return StartCoroutine(recipeLevelupDTManager.ShowModal());
				EnableScreenShotButton(true);
			}

			// The release order is serving flag, stove notifications, footer stoves, then slide
			// and ice box lock, so new input comes only after the stoves have resumed.
			isServing = false;

			manager.ServeEndNotifyAll();
			View.Kitchen.StoveStatusBase.isServeCompleted = true;
			Controller.Common.CommonFooterController.GetCommonFooterController().UpdateStoves(stoves.stove);

			canSlide = true;

			isRecipeLevelup = false;
			lockIceBoxButtonPush = false;
		}

		/// <summary>
		/// The camera sprite shows a slashed icon while screenshots are disabled.
		/// </summary>
		private void EnableScreenShotButton(bool active)
		{
			mainHeaderNaviCameraButtonMessage.enabled = active;

			if(active)
			{
				mainHeaderNaviCameraIcon.spriteName = "head_icon_camera";
			}
			else
			{
				mainHeaderNaviCameraIcon.spriteName = "head_icon_camera_slash";
			}
		}

		private void EnableFloorButton(bool active)
		{
			floorButton.SetActive(active);
		}
		/// <summary>
		/// From here Update moves the background left at 1/0.2 of its width per second, for example
		/// -0.5 after 0.1 s; t is not clamped.
		/// </summary>
		public void StartFloorMoveAnimation()
		{
			m_SceneChangeScrollStart = true;
			m_ScrollStartTime = Time.time;
		}


		KitchenFloorFlickInput m_Flick = new KitchenFloorFlickInput();
	//---------------------------------
	// MonoBehaviour methods
	//---------------------------------
		public void Update()
		{
			if(m_SceneChangeScrollStart)
			{
				float t = (Time.time - m_ScrollStartTime) / 0.2f;
				m_KitchenBGAnchor.relativeOffset = new Vector2(-t,0);
			}
			else if(m_IsSlidInStart)
			{



				// With m_SlideEnable false, the slide waits 0.5 s and then restarts its timer.
				if(m_SlideEnable == false)
				{
					if(Time.time - m_SlidInStartTime >= 0.5f)
					{
						m_SlideEnable = true;
						m_SlidInStartTime = Time.time;
					}
				}
				else
				{
					// t reaches 1 after 0.2 s and the offset goes from -1 to 0, for example -0.5
					// at 0.1 s.
					var t = (Time.time - m_SlidInStartTime) / 0.2f;
					if(t > 1){t = 1;}
					m_KitchenBGAnchor.relativeOffset = new Vector2(-1.0f + t,0);
					if(t >= 1)
					{
						// On the first frame at the end, the avatar is shown; on the next, the
						// slide flags are cleared and the anchor is reset, handing control to
						// flick input.
						if(myAvatarContainer.gameObject.activeSelf == false)
						{
							myAvatarContainer.gameObject.SetActive(true);
						}
						else
						{
							m_IsSceneSlidInStart = false;
							m_IsSlidInStart = false;
							m_KitchenBGAnchor.relativeOffset = new Vector2(0,0);
							m_KitchenBGAnchor.gameObject.transform.localPosition = Vector3.zero;
						}

					}
				}
			}
			else
			{
				// A left flick loads the Floor scene only when sliding is allowed, no dialog is
				// open and the footer menu is inactive.
				m_Flick.CheckUpdate();
				if(canSlide && m_Flick.GetDirection() == KitchenFloorFlickInput.FlickDirection.Left)
				{

					if(!Global.SceneManager.IsDialogShow() && !m_FooterMenu.IsActive())
					{
						Global.SceneManager.LoadScene("Floor", null);
					}
				}
			}



		}

		public void SetSlidInStart()
		{
			m_IsSceneSlidInStart = true;
		}
	//---------------------------------
	// static methods
	//---------------------------------
		/// <summary>ヘルプチェックを呼び出し時に行うように.</summary>
		public static void RequestHelpHistoryCheck()
		{
			// OnLoad also sets this flag, and the help history dialog callback clears it.
			KitchenController.needHelpCheck = true;
		}

		public void OnCookStartFromRecipeBook(Model.Kitchen.Stove stove)
		{
			//同期しなくなってしまうので合わせる処理が必要になってくる。
			stoves.InitStovesFromUserData(Global.UserService.OwnUser);
			Dispatcher.Set("Stoves", stoves.stove);
			Dispatcher.Notify();
		}

		private void OnTryShowStoveAddDirectiveTutorial()
		{
			// The stove-add tutorial is offered only when exactly two stoves exist.
			if(stoveAddDTManager.IsShow( () => { return stoves.stove.Count == 2; }  ) )
			{
				stoveAddDTManager.Show();
			}
		}

		private void OnTryShowStoveLevelupDirectiveTutorial()
		{
			if(stoveLevelupDTManager.IsShow( () => { return true; }  ) )
			{
				stoveLevelupDTManager.Show();
			}
		}

		protected override void LoadAnimationStart()
		{
			SceneLoadingSSView.GetInstance().CancelAndHide();
		}

		/// <summary>
		/// Input is locked during the insert; the fail action unlocks, and success runs
		/// OnInsertSucces, which unlocks after its animation.
		/// </summary>
		public void TryIceBoxInsert( View.Kitchen.StoveStatusFinish status)
		{
			OnTapGirdGlobal(true);

			System.Action callback = () =>
			{
				StartCoroutine(this.OnInsertSucces(status));
			};

			System.Action FailAction = () =>
			{
				OnTapGirdGlobal(false);
			};

			StartCoroutine( kitchenIceBoxController.TryIceBoxInsert(status, callback, FailAction));
		}

		public IEnumerator OnInsertSucces(View.Kitchen.StoveStatusFinish status)
		{
			// It uses the same server and user update as serving, then the food moves into the ice
			// box view instead of to the avatar.
			yield return StartCoroutine(CommonRoutine(status));

			kitchenIceBoxController.InsertAnimation(status.foodImage, () =>
			{
				kitchenIceBoxController.UpDateView();
				OnTapGirdGlobal(false);
			});
		}

		public void OpenIceBoxInsertDialog(Model.Kitchen.Stove stove)
		{
			var insertSucces = new System.Action(()=>
			{
			});

			var insertFailAction = new System.Action(()=>
			{
			});


			// The dialog request carries the two callbacks and the stove under fixed keys.
			var req = ControllerRequest.Create(new object[] {"InsertSuccesCallback",insertSucces,"InsertFailedCallback",insertFailAction,"Stove",stove});
			StartCoroutine(Global.SceneManager.InstantiateDialogModal(iceBoxInsertDialogPrehab.gameObject, req));
		}
		private void OnChefLevelUp(ControllerRequest req = null)
		{
			if(Global.IceBoxService.master.IsUnlocked())
			{
				 // SetupIcebox returns early if it has already run.
				 StartCoroutine(SetupIcebox());
			}
		}

		private void ChefExpGainOnHeaderOutSide(ControllerRequest req = null)
		{
			//必要な情報がなければ処理を飛ばす
			if(req == null) { return; }

			int exp = req.Get<int>("Exp");
			// The header is updated only for a request that carries a non-zero "Exp" value.
			if(exp == 0) { return; }

			mainHeaderNavi.IncreaseExp(exp);
		}

		public void OnIceBoxOpen()
		{
			if(!CanIceBoxOpen())
			{
				return;
			}

			// While input is locked, the stoves are notified, the floor button is hidden and the
			// state is switched. Input is unlocked 0.2 s after the ice box tween ends.
			Global.SceneManager.CallEventHundler(SceneManager.EventType.OnHeaderOutSide, null);

			//ボタンプッシュロック
			OnTapGirdGlobal(true);

			manager.RestartStoves();
			manager.OpenIceBoxNotifyAll();

			//フロアボタン消去
			EnableFloorButton(false);

			//画面状態
			this.sceneStatus = SceneStatus.IceBoxOpen;

			//アイスボックス作成
			kitchenIceBoxController.gameObject.SetActive(true);

			// The back mask fades to 30% black over iceBoxBackMaskDulation seconds; closing fades
			// it back to fully transparent.
			HOTween.To ( iceBoxBackMaskSprite, iceBoxBackMaskDulation, new TweenParms()
			            .Prop ("color", new Color (0f, 0f, 0f, 0.3f))
			            );

			headerTween.Play(()=>{});

			iceBoxTween.Play(()=>{
				StartCoroutine(SyGlobal.WaitSconds(0.2f, () =>
				{
					OnTapGirdGlobal(false);
				}));
			});
		}

		public void OnIceBoxClose()
		{
			if(!CanIceBoxOpen())
			{
				return;
			}

			Global.SceneManager.CallEventHundler(SceneManager.EventType.OffHeaderOutSide, null);

			// Input is locked only if the ice box was actually open; when called on a closed box,
			// as from OnLoad, it is unlocked at once.
			if(IsOpenIceBox())
			{
				OnTapGirdGlobal(true);
			}
			else
			{
				OnTapGirdGlobal(false);
			}
			manager.RestartStoves();
			manager.CloseIceBoxNotifyAll();

			HOTween.To ( iceBoxBackMaskSprite, iceBoxBackMaskDulation, new TweenParms()
			            .Prop ("color", new Color (0f, 0f, 0f, 0f))
			            );
			headerTween.Play(false, ()=>{});//アイスボックスを閉じる
			iceBoxTween.Play(false, ()=>{
					// sceneStatus returns to Nomal only 0.2 s after the closing tween, so
					// CanIceBoxInsert still passes until then.
					StartCoroutine(SyGlobal.WaitSconds(0.2f, () =>
					{

						//アイスボックスが開いていたら
						if(this.IsOpenIceBox())
						{
							//状態をチェンジして
							this.sceneStatus = SceneStatus.Nomal;
							//非表示に
							kitchenIceBoxController.gameObject.SetActive(false);
							// Resets the toggle footer button so that its next click opens the ice
							// box.
							footerButtonKitchenIceBox.SetClickEventIndex(0);

							OnTapGirdGlobal(false);
						}
					}));
			});


		}
	}
}
