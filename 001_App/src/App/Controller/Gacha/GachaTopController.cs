/*
 * Runs the gacha detail dialog and its purchase loop. OnLoad loads the banner image and waits for
 * it, lays out the description and shows buy buttons that match the gacha's tickets. A buy request
 * goes through GachaService. A failure opens the buy-done dialog. A success plays the lot
 * animation, updates the header and opens either an item-limit dialog or a result dialog, whose
 * OnClose callback the loop waits for. Result dialogs call SetGachaRetryBuyType and SetGachaRetry
 * to make the loop draw again. isEventStart lets only one button handler start at a time, and
 * unloadAnimationCompleted picks the follow-up dialog after this one closes.
 */
using System.Collections;
using UnityEngine;
using App.Model.Gacha;
using App.Model.Common;
using App.Service;
using App.View;
using App.View.Navi;
using App.View.Common;
using App.View.Common.Button;
using App.View.Fever;
using App.Controller.Common;
using Sy;
using Sy.Analytics.CommonData;

namespace App.Controller.Gacha
{
	public class GachaTopController : DialogController
	{
		protected GachaDetail gacha;
		protected GachaService gachaService;
		protected GachaResult gachaResult;
        /// <summary>
        /// Parent controller, resolved in OnLoad. It reloads its list when this dialog unloads and
        /// shows the coin dialog.
        /// </summary>
        protected GachaController gachaController;

		/// <summary>
		/// Set by a result dialog's retry. The buy loop draws again while it is set and clears it
		/// each pass.
		/// </summary>
		protected bool isGachaRetry = false;
		protected bool isGachaRetryTicket = false;
		protected bool isRequestCoinSupply = false;

		/// <summary>
		/// Set only from the debug GUI, and then applied to every later result's gacha as well.
		/// </summary>
		protected bool isForceActive = false;

		[SerializeField]
		public DialogController gachaCollectionController;
        [SerializeField]
        public DialogController gachaLotAnimationController;
		[SerializeField]
		public GachaDialogBuyDoneController gachaBuyDoneController;

		[SerializeField]
		protected WebImageView mainImage;

		[SerializeField]
		protected UILabel description;

		[SerializeField]
		protected UITable table;

		[SerializeField]
		protected ButtonManagerView buttonGachaDia;

		[SerializeField]
		protected ButtonManagerView buttonGachaTicket;

		[SerializeField]
		protected ButtonManagerView buttonGachaRareTicket;

		[SerializeField]
		protected GameObject buttonTextDia;

		[SerializeField]
		protected GameObject buttonTextTicket;

		[SerializeField]
		protected GameObject buttonCollection;

		[SerializeField]
		protected GameObject content;

		[SerializeField]
		protected CloseDialogButton[] closeButtons;

		public GameObject gachaResultDialogPrefab;
		public GameObject gachaResultMultipleDialogPrefab;
		public GameObject recipeDetailDialogPrefab;

		[SerializeField]
		protected ItemMaxQuantityDialogController itemMaxQuantityDialogPrefab;

		[SerializeField]
		protected Alignment buttonGird;

		[SerializeField]
		protected UIDraggablePanel scrollPanel;

		[SerializeField]
		protected GameObject feverView;

		[SerializeField]
		protected FeverRemainTimer feverRemainTimer;

		// -------------------------------------------------

		public GachaDetail GachaDetail
		{
			get { return gacha; }
		}

		public GachaService GachaService
		{
			get { return gachaService; }
		}

		public GachaResult GachaResult
		{
			get { return gachaResult; }
		}

		private bool isLoaded = false;
		/// <summary>
		/// Payment kind sent with each request: diamond, ticket or rare_ticket. A retry from the
		/// result dialog can replace it mid-loop.
		/// </summary>
		private string buyType;
		/// <summary>
		/// Set by OnClickSelect so only the first handler starts. The buy and collection paths
		/// clear it again.
		/// </summary>
		private bool isEventStart = false;


		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// Per-open state is cleared here. The gacha detail itself is kept unless the request
			// brings a different id.
			gachaResult = null;
			unloadAnimationCompleted = null;
			isRequestCoinSupply = false;
			isEventStart = false;
			isLoaded = false;
			isForceActive = false;
			SetActiveButtons(true);
            
            gachaController = GetParentController() as GachaController;
            
			var detail = request.Get<GachaDetail>("Gacha");

			// Keeping the stored detail when the ids match means a detail the buy loop replaced
			// with result.gacha survives reopening the same gacha.
			if (gacha == null)
			{
				gacha = detail;
			}
			else if (gacha.id != detail.id) {
				gacha = detail;
			}


			// Without a detail, debug builds fill a placeholder. Other builds close the dialog and
			// stop.
			if (gacha == null)
			{
				if (Debug.isDebugBuild)
				{
					gacha = new GachaDetail();
					gacha.id = 1;
					gacha.coin = 1000;
					gacha.isFirst = true;
					gacha.firstCoin = 0;
					gacha.description = "hogegegegege 説明文";
					gacha.start = new System.DateTime(2013, 12, 16, 12, 0, 0);
					gacha.open = new System.DateTime(2013, 12, 16, 14, 0, 0);
					gacha.close = new System.DateTime(2014, 12, 20, 20, 30, 0);
					gacha.end = new System.DateTime(2014, 12, 21, 12, 0, 0);
				}
				else
				{
					Global.SceneManager.CloseDialog(this);
					yield break;
				}
			}

			gachaService = new GachaService();

			// OnWebImageLoaded sets isLoaded, and the loop below polls it every fixed update. If
			// the image never loads, OnLoad never finishes.
			mainImage._onWebImageLoaded = OnWebImageLoaded;
			mainImage.ImageUrl = gacha.normalImage;
			mainImage.Repaint();

			while (isLoaded == false)
			{
				yield return new WaitForFixedUpdate();
			}

			if (gacha.description != null)
			{
				description.text = gacha.description;
			}
			else
			{
				description.text = string.Empty;
			}
			yield return 0;

			// The table is repositioned a frame after the text is set. Then every row's local x is
			// pinned to 0, and another frame passes before refreshView.
			table.Reposition();
			foreach (Transform child in table.transform)
			{
				UnityEngine.Vector3 pos = child.localPosition;
				pos.x = 0.0f;
				child.localPosition = pos;
			}
			yield return 0;

			refreshView();
		}

		public override IEnumerator OnUnload()
		{
			// The parent list reloads before the base unload runs, and the scroll panel is reset
			// afterwards.
			yield return StartCoroutine(gachaController.ReloadList());
			yield return StartCoroutine(base.OnUnload());

			scrollPanel.ResetPosition();
		}

		protected void refreshView()
		{
			// Ticket buttons show only for single, non-first-free gachas that have that kind of
			// ticket. The diamond button is never hidden here.
			buttonGachaTicket.gameObject.SetActive(!gacha.isMultiple() && !gacha.isFirstFree() && gacha.HasTicket());
			buttonGachaRareTicket.gameObject.SetActive(!gacha.isMultiple() && !gacha.isFirstFree() && gacha.HasRareTicket());

			Dispatcher.Set("IsFirst", gacha.isFirst);
			Dispatcher.Set("IsInSession", gacha.isInSession());
			Dispatcher.Set("GachaLabel", gacha.getGachaLabel(false));
			Dispatcher.Set("PriceLabel", gacha.getPriceLabel());
			Dispatcher.Set("TicketLabel", gacha.getTicketLabel());
			Dispatcher.Notify();

			feverView.SetActive(false);
			// The coin route is first set to GACHA_TOP. During a fever for this gacha, a 30 * 60 =
			// 1800 common timer also tags the route as fever. The timer removes that tag and
			// itself when it finishes.
			SyAnalyticsManager.SetCoinRoute(Const.CoinRouteType.GACHA_TOP);
			if (Global.GachaFeverService.FeverInfo != null && Global.GachaFeverService.FeverInfo.FeverCheck(gacha.id))
			{
				//CoinRouteのタイマーを追加する
	            System.Action timerFinishedAction = () =>
	            {
	                SyAnalyticsManager.RemoveCoinRouteType(App.Util.CommonEnum.TimerType.CoinRouteGachaFiver);
	                Global.TimerManager.DeleteCommonTimerList(App.Util.CommonEnum.TimerType.CoinRouteGachaFiver);
	            };

	            Global.TimerManager.SetCommonTimerList(App.Util.CommonEnum.TimerType.CoinRouteGachaFiver, 30 * 60, timerFinishedAction);
	            SyAnalyticsManager.SetCoinRouteType(App.Util.CommonEnum.TimerType.CoinRouteGachaFiver, Const.CoinRouteType.GACHA_FIVER);

				feverView.SetActive(true);
				feverRemainTimer.SetGachaFeverTime();
			}

			// The button layout is refreshed only when an alignment is assigned.
			if (buttonGird != null)
			{
				buttonGird.RePosition(true);
			}

		}

		public void SetGachaRetry()
		{
			isGachaRetry = true;
		}

		public void SetGachaRetryBuyType(string type)
		{
			buyType = type;
		}

		public void updateGacha(GachaDetail currentGacha)
		{
			if (currentGacha == null) {
				return;
			}
			gacha = currentGacha;
			refreshView ();
		}
        
		public IEnumerator OnUnLoadParentScene()
		{
			yield break;
		}

		/// <summary>
		/// Method names a handler on this object and is invoked through SendMessage. Later clicks
		/// are ignored until that handler clears isEventStart.
		/// </summary>
		public void OnClickSelect(string Method)
		{
			if (isEventStart == false)
			{
				isEventStart = true;
				SendMessage(Method);
			}
		}

		public IEnumerator OnClickBuyButtonByDia()
		{
			// Buttons stay disabled for the whole purchase loop, retries included.
			SetActiveButtons(false);
			buyType = "diamond";
			yield return StartCoroutine(OnClickBuyButton());
			SetActiveButtons(true);
		}

		public IEnumerator OnClickBuyButtonByTicket()
		{
			SetActiveButtons(false);
			buyType = "ticket";
			yield return StartCoroutine(OnClickBuyButton());
			SetActiveButtons(true);
		}

		public IEnumerator OnClickBuyButtonByRareTicket()
		{
			SetActiveButtons(false);
			buyType = "rare_ticket";
			yield return StartCoroutine(OnClickBuyButton());
			SetActiveButtons(true);

		}

		protected IEnumerator OnClickBuyButton()
		{
			// Outside the session no request is sent, and isEventStart is cleared so another
			// button can be used.
			if (gacha.isInSession() == false)
			{
				isEventStart = false;
				yield break;
			}

			while (true)
			{
				yield return StartCoroutine(gachaService.RequestResult(gacha, buyType));

				// After a scene change caused by an error, the coroutine ends here.
				if (Global.SceneManager.IsErrorChangeScene)
				{
					yield break;
				}

				// The dialog stays hidden while the follow-up dialogs run, and
				// ReturnFromTemporaryHide shows it again.
				HideTemporary();

				GachaResult result = gachaService.GachaResult;
				gachaResult = result;
				if (gachaResult != null && gachaResult.gacha != null && isForceActive)
				{
					gachaResult.gacha.SetForceActive(isForceActive);
				}

				// Null or failed results show the buy-done dialog. Its coin-supply flag is read
				// once the loop ends.
				if (result == null || result.isSuccess() == false)
				{
					var reqFailed = ControllerRequest.Create("GachaResult", result);
					yield return StartCoroutine(Global.SceneManager.LoadDialogModel(gachaBuyDoneController, reqFailed));

					ReturnFromTemporaryHide();
					
					break;
				}

                var reqCollection = ControllerRequest.Create("GachaCollection", result.content, "GachaDetail", result.gacha);
                yield return StartCoroutine(Global.SceneManager.LoadDialogModel(gachaLotAnimationController, reqCollection));
                
				if (result.isSuccess())
				{
					// The header shows the peco and diamond totals from the result. Ticket counts
					// are lowered locally by one per draw, and the header ticket display is
					// refreshed only for normal tickets. gacha then becomes result.gacha, so
					// labels and session checks use the returned detail.
					GachaHeaderNavi header = HeaderNavi.GetInstance() as GachaHeaderNavi;

					header.UpdatePeco(result.currentPeco);
					header.UpdateDiamond(result.currentDiamond);
					if (result.buyType == "ticket")
					{
						Global.UserConsumeService.SubtractUserConsume(App.Util.CommonEnum.UserConsumeType.Ticket, 1);
						header.UpdateTicket();
					}
					if (result.buyType == "rare_ticket")
					{
						Global.UserConsumeService.SubtractUserConsume(App.Util.CommonEnum.UserConsumeType.RareTicket, 1);
					}
					gacha = result.gacha;
					refreshView();
				}

				// When isPresent is set, an ItemMaxQuantity built from the content is shown
				// modally in place of a result dialog.
				if (result.isPresent)
				{
					var max = ItemMaxQuantity.CreateFromGachaCollection(result.content);
					var req = ControllerRequest.Create("Item", max);
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(itemMaxQuantityDialogPrefab.gameObject, req, null, null, null));
				}
				else
				{
					bool isClosed = false;
					// The result dialog calls this closure from its unload, which flips isClosed
					// and ends the polling below.
					System.Action onClose = () =>
					{
						isClosed = true;
					};
					var reqResult = ControllerRequest.Create("GachaResult", result, "OnClose", onClose, "GachaTopController", this);
                    if (result.isMultiple())
					{
						Global.SceneManager.InstantiateDialog(gachaResultMultipleDialogPrefab, reqResult, this.gameObject, null);
					}
					else
					{
						Global.SceneManager.InstantiateDialog(gachaResultDialogPrefab, reqResult, this.gameObject, null);
					}

					while (isClosed == false)
					{
						yield return new WaitForFixedUpdate();
					}
				}

				ReturnFromTemporaryHide();

				// Example: a retry click in the result dialog stores a new buyType and then sets
				// isGachaRetry. After OnClose, the loop hides again, clears the flag and requests
				// another draw with that buyType.
				if (isGachaRetry == false)
				{
					SetActiveButtons(true);
					break;
				}

				HideTemporary();
				isGachaRetry = false;
			}
            
			isEventStart = false;
			// A coin-supply click from the buy-done dialog is consumed once and becomes this
			// dialog's flag, and then the parent shows the coin dialog.
			if (gachaBuyDoneController.IsRequestCoinSupply)
			{
				gachaBuyDoneController.IsRequestCoinSupply = false;
				isRequestCoinSupply = true;
				StartCoroutine(ShowCoinDialog());
				
				yield break;
			}
		}

		private void HideTemporary()
		{
			this.controllerAnimation.Hide(() => { }, false);
		}

		private void ReturnFromTemporaryHide()
		{
			this.controllerAnimation.Show(() => { }, false);
		}

		private IEnumerator ShowCoinDialog()
		{
			gachaController.ShowCoinDialog();
			yield return 0;
		}

		// -------------------------------------------------
		// 当選所持数を表示する為の処理

		public void ShowCollectionDialog()
		{
			var r = ControllerRequest.Create(
				"GachaCollection", gachaService.GachaCollectionList
			);
			Global.SceneManager.InstantiateDialog(gachaCollectionController.gameObject, r, null, null);
		}

		public IEnumerator OnClickCollectionButton()
		{
			// Buttons are re-enabled only when the fetch fails. On success the dialog closes and
			// the collection dialog opens from the unload callback.
			SetActiveButtons(false);

			yield return StartCoroutine(gachaService.RequestCollectionList(gacha.id));

			if (gachaService.GachaCollectionList == null)
			{
				SetActiveButtons(true);
				isEventStart = false;
				yield break;
			}

			unloadAnimationCompleted = new AnimationComplete(
					OnUnloadAnimationCompletedLoadCollectionDialog);
			Global.SceneManager.CloseDialog(this);
			isEventStart = false;
		}

		public IEnumerator StartShowCurrentGachaCollection()
		{
			yield return StartCoroutine(gachaService.RequestCollectionList(gacha.id));
			
			if (gachaService.GachaCollectionList == null)
			{
				yield break;
			}

			ShowCollectionDialog ();
			yield return 0;
		}

		protected IEnumerator OnUnloadAnimationCompletedLoadCollectionDialog()
		{
			ShowCollectionDialog ();
			yield return 0;
		}
		
	    public bool IsRequestCoinSupply()
	    {
			return isRequestCoinSupply;
	    }

		public void CloseDialogAndShowRecipeDetail(GachaResult result)
		{
			// The result is stored so the recipe-detail callback can read its content id after the
			// closing animation.
			gachaResult = result;

			unloadAnimationCompleted = new AnimationComplete(OnUnloadAnimationCompletedLoadRecipeDetailDialog);
			Global.SceneManager.CloseDialog(this);
		}

		public IEnumerator OnUnloadAnimationCompletedLoadRecipeDetailDialog()
		{
			if(gachaResult == null)
				yield break;

			// Only recipes and food have a detail dialog, and the content id is passed as FoodId.
			if(gachaResult.content.isRecipe() == false && gachaResult.content.isFood() == false)
				yield break;

			var req = ControllerRequest.Create("FoodId", gachaResult.content.contentId);

			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(recipeDetailDialogPrefab, req, null, null, null));

			yield break;
		}

		private void OnWebImageLoaded(WebImageView src)
		{
			mainImage.MakePixelPerfect();
			// The collider is sized to the loaded image, so the tap area matches what is drawn.
			mainImage.GetComponent<BoxCollider>().size = new Vector3(src.width, src.height, 1.0f);

			isLoaded = true;
		}

		protected void SetActiveButtons(bool isActive)
		{
			if (isActive)
			{
				buttonGachaDia.Enable();
				buttonGachaTicket.Enable();
				buttonGachaRareTicket.Enable();
			}
			else {
				buttonGachaDia.Disable();
				buttonGachaTicket.Disable();
				buttonGachaRareTicket.Disable();
			}
			// The collection button's collider and every close button follow the same switch as
			// the buy buttons.
			buttonCollection.collider.enabled = isActive;

			foreach (var button in closeButtons)
			{
				button.enabled = isActive;
			}
		}

		private void OnGUI()
		{
			// These buttons appear only when Global.CanDisplayDebugObject allows it. One re-lays
			// out the image and table. The other force-activates the gacha and keeps the flag for
			// later results.
			if (Global.CanDisplayDebugObject == false)
			{
                return;
			} 
            
			if (GUI.Button(new Rect(40, 40, 140, 40), "Reposition"))
			{
				mainImage.MakePixelPerfect();
				table.Reposition();
			}

			if (GUI.Button(new Rect(40, 80, 140, 40), "Force\nActivate"))
			{
				isForceActive = true;
				gacha.SetForceActive(isForceActive);
				refreshView();
			}
		}
  
	}
}
