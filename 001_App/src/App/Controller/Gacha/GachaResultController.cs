/*
 * Displays a finished draw and routes the player onward when the dialog closes. OnLoad reads the
 * result, the owning GachaTopController and an OnClose callback from the request, and picks the
 * retry button that fits the shortage kind. It then publishes the shortage and fills either a
 * single-item view or a grid of item views. Button handlers only set flags, store a buy type or
 * register a callback, and then close. OnUnloadAnimationCompleted acts on those flags after the
 * closing animation and finally calls OnClose, which the top controller's buy loop waits on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using App.Model.Gacha;
using App.View.Gacha;
using App.View.Common;
using App.View;
using App.View.Fever;

namespace App.Controller.Gacha
{

	public class GachaResultController : DialogController
	{
		protected GachaResult gachaResult;

		/// <summary>
		/// Owning top dialog. It receives the retry buy type and retry flag, supplies the service
		/// for the collection list, and opens recipe details.
		/// </summary>
		protected GachaTopController gt;

		[SerializeField]
		protected TextView resultMessage;

		[SerializeField]
		protected List<BoxCollider> buttons;

		[SerializeField]
		protected ButtonManagerView retryButton;

		[SerializeField]
		protected ButtonManagerView retryButtonTicket;

		[SerializeField]
		protected ButtonManagerView retryButtonRareTicket;

		[SerializeField]
		protected TextView retryText;

		[SerializeField]
		protected GameObject buttonTextDiamond;

		[SerializeField]
		protected GameObject buttonTextTicket;

		[SerializeField]
		protected GameObject feverView;

		[SerializeField]
		protected FeverRemainTimer feverRemainTimer;

		[SerializeField]
		protected GameObject gachaResultItemViewPrehab;
		[SerializeField]
		protected UIGrid ScrollPanelGrid;
		[SerializeField]
		protected Alignment buttonGird;
		public GameObject locationImagePresentBox;
		public GameObject locationImageCloset;
		public GameObject locationImageRecipeBook;
		public GameObject locationImageDecoRoom;
		public GameObject imageRare;
		public GameObject imageSrare;
		public GameObject imageSSrare;

				//食事ガチャ結果星表示コンポーネント
				public GachaResultStarsView starsView;

		/// <summary>
		/// Taken from the request and called at the end of OnUnloadAnimationCompleted. A null value
		/// is skipped.
		/// </summary>
		protected System.Action  onClose;

		protected bool isClickLocationButton = false;
		protected bool isClickCollectionButton = false;
		protected bool isClickRetryButton = false;

		[SerializeField]
		protected App.View.Common.Bind.BindZippedTextureView _itemImage;

		// Clears the button flags, so a reused dialog starts with nothing clicked.
		private void Init()
		{
			isClickLocationButton = false;
			isClickCollectionButton = false;
			isClickRetryButton = false;
		}

		// -------------------------------------------------
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			Init();

			gachaResult = request.Get<GachaResult>("GachaResult");
			gt = request.Get<GachaTopController>("GachaTopController");
			onClose = request.Get<System.Action>("OnClose");

			buttonGird.RePosition(true);

			// A coin shortage selects the ticket retry button. A rare, super-rare or ultra-rare
			// ticket shortage selects the rare-ticket button. With no shortage, only the diamond
			// button stays visible. Example: shortage.isCoin() true gives selectTicket true, so
			// retryButton is hidden and retryButtonTicket is shown.
			bool selectTicket = gachaResult.shortage != null && gachaResult.shortage.isCoin();
			bool selectTicketRare = gachaResult.shortage != null && (gachaResult.shortage.isRareTicket() || gachaResult.shortage.isSuperRareTicket() || gachaResult.shortage.isUltraRareTicket());

			retryButton.gameObject.SetActive(!(selectTicket || selectTicketRare));
			retryButtonTicket.gameObject.SetActive(selectTicket);
			retryButtonRareTicket.gameObject.SetActive(selectTicketRare);


			yield return 0;

			if (gachaResult.shortage != null)
			{
				Dispatcher.Set("Shortage", gachaResult.shortage);
			}
			else
			{
				// With no shortage, 0 is published instead, so the Shortage key gets a value on
				// every load.
				Dispatcher.Set("Shortage", 0);
			}
			Dispatcher.Notify();

			// Retry disables the diamond button and the colliders, so every load switches them all
			// back on.
			retryButton.Enable();
			retryButtonTicket.Enable();
			retryButtonRareTicket.Enable();

			foreach(var button in buttons)
			{
				button.enabled = true;
			}

			feverView.SetActive(false);

			if (gachaResult.isAvailableFever())
			{
				feverView.SetActive(true);

				feverRemainTimer.SetGachaFeverTime();
			}

			// Single results fill the large thumbnail, location icon, rarity badge and message.
			// Multiple results rebuild the scroll grid from Contents().
			if (gachaResult.isMultiple() == false)
			{
				yield return StartCoroutine(_UpdateResultViewSimple());
			}
			else
			{
				yield return StartCoroutine(_UpdateResultViewMultiple());
			}
		}

		/// <summary>
		/// Star処理
		/// </summary>
		private void _ProcessStars(GachaCollection collection)
		{
			// Stars are shown only for food, and whether the recipe event applies is passed along.
			if(collection.isFood())
				starsView.ShowStars(collection.IsInRecipeEvent());
		}

		/// <summary>
		/// Builds the localized result line. Recipes append a localized suffix to the name before
		/// formatting. Food passes the collection's amount as a second format argument. Every other
		/// kind uses the plain name. The name is always read from gachaResult.content.
		/// </summary>
		private string _ProcessResultMessage(GachaCollection collection)
		{
			string message;
			if (collection.isRecipe())
			{
				string recipeName = gachaResult.content.name + Localization.instance.Get("GachaTop_Result_Message_Recipe_Name");
				message = string.Format(Localization.instance.Get("GachaTop_Result_Message"), recipeName);
			}
			else if (collection.isFood())
			{
				message = string.Format(Localization.instance.Get("GachaTop_Result_Message_Food"), gachaResult.content.name, collection.amount);
			}
			else
			{
				message = string.Format(Localization.instance.Get("GachaTop_Result_Message"), gachaResult.content.name);
			}
			return message;
		}

		private IEnumerator _UpdateResultViewSimple()
		{

			// Food uses the recipe thumbnail set. Content of no listed kind leaves the image
			// unchanged.
			if (gachaResult.content.isAvatar())
			{
				_itemImage.UpdateView("Avatar_Thumb_512", gachaResult.content.contentId.ToString());
			} else if (gachaResult.content.isInterior())
			{
				_itemImage.UpdateView("Interior_Thumb_512", gachaResult.content.contentId.ToString());
			} else if (gachaResult.content.isRecipe())
			{
				_itemImage.UpdateView("Recipe_Thumb_512", gachaResult.content.contentId.ToString());
			}else if (gachaResult.content.isFood())
			{
				_itemImage.UpdateView("Recipe_Thumb_512", gachaResult.content.contentId.ToString());
			}

			// Each location image matches one content kind. Closet is for avatars, deco room for
			// interiors, recipe book for recipes and present box for food.
			locationImageCloset.SetActive(gachaResult.content.isAvatar());
			locationImageDecoRoom.SetActive(gachaResult.content.isInterior());
			locationImageRecipeBook.SetActive(gachaResult.content.isRecipe());
			locationImagePresentBox.SetActive(gachaResult.content.isFood());

			imageRare.SetActive(gachaResult.content.isRare());
			imageSrare.SetActive(gachaResult.content.isSuper());
			imageSSrare.SetActive(gachaResult.content.isSsuper());

			resultMessage.text = _ProcessResultMessage(gachaResult.content);

			yield return 0;
		}

		private IEnumerator _UpdateResultViewMultiple()
		{
			// Old item views are destroyed before new ones are built, so repeated loads do not
			// stack entries. Destroy takes effect at the end of the frame.
			foreach(Transform child in ScrollPanelGrid.transform){
				Destroy(child.gameObject);
			}
			foreach (GachaCollection content in gachaResult.Contents())
			{
				GameObject gachaResultItemView = Instantiate (gachaResultItemViewPrehab) as GameObject;
				// Local position and scale are reset after reparenting, so each item starts at the
				// grid origin at unit scale.
				gachaResultItemView.transform.parent = ScrollPanelGrid.transform;
				gachaResultItemView.transform.localPosition = Vector3.zero;
				gachaResultItemView.transform.localScale = Vector3.one;
				gachaResultItemView.GetComponent<GachaResultItemView> ().UpdateView(content);
				gachaResultItemView.gameObject.SetActive (true);
			}
			// Asks the grid to lay the new items out on its next update.
			ScrollPanelGrid.repositionNow = true;
			yield return 0;
		}

		public void OnClickRetryButton()
		{
			Retry("diamond");
		}

		public void OnClickRetryButtonTicket()
		{
			Retry("ticket");
		}

		public void OnClickRetryButtonRareTicket()
		{
			Retry("rare_ticket");
		}

		/// <summary>
		/// Does nothing after the first retry click or once the gacha's session is over. Otherwise
		/// it disables the diamond retry button and every collider in buttons, and passes the buy
		/// type to the top controller straight away. The retry itself is signalled only after the
		/// dialog unloads.
		/// </summary>
		public void Retry(string type)
		{
			if (isClickRetryButton) {
				return;
			}
			if (!gachaResult.gacha.isInSession()) {
				return;
			}

			retryButton.Disable();
			foreach (var button in buttons) {
				button.enabled = false;
			}

			isClickRetryButton = true;

			gt.SetGachaRetryBuyType(type);

			Global.SceneManager.CloseDialog(this);
		}

		public void OnClickLocationButton()
		{
			isClickLocationButton = true;
			Global.SceneManager.CloseDialog(this);
		}

		public void OnClickCollectionButton()
		{
			StartCoroutine(ShowCollectionSequence());
		}

		/// <summary>
		/// The collection list is fetched first, and the dialog stays open if it comes back null.
		/// On success, OnUnloadAnimationCompletedLoadCollectionDialog is set as the
		/// unload-animation callback before closing.
		/// </summary>
		private IEnumerator ShowCollectionSequence()
		{
			yield return StartCoroutine(gt.GachaService.RequestCollectionList(gt.GachaDetail.id));
			if (gt.GachaService.GachaCollectionList == null)
			{
				yield break;
			}
			unloadAnimationCompleted = new AnimationComplete(
					OnUnloadAnimationCompletedLoadCollectionDialog);
			Global.SceneManager.CloseDialog(this);

			yield break;
		}
		private IEnumerator OnUnloadAnimationCompletedLoadCollectionDialog()
		{
			var req = ControllerRequest.Create(
				"GachaCollection", gt.GachaService.GachaCollectionList);
			Global.SceneManager.InstantiateDialog(gt.gachaCollectionController.gameObject, req, null, null);
			yield return 0;
		}

		protected override IEnumerator OnUnloadAnimationCompleted()
		{
			Sy.Util.SyAudio.FadeBgmVolume(0.1f, 100f);

			// For the location button, recipes ask the top controller to close and show recipe
			// details. Food loads the My scene with PresentBox as the dialog to pop. Any other
			// content loads the scene named by its content.
			if (isClickLocationButton)
			{
				if(gachaResult.content.isRecipe())
				{
					gt.CloseDialogAndShowRecipeDetail(gachaResult);
				}
				else if(gachaResult.content.isFood())
				{
					var request = ControllerRequest.Create("PopDialog", "PresentBox");

					Global.SceneManager.LoadScene("My", request);
				}
				else
				{
					Global.SceneManager.LoadScene(gachaResult.content.getContentSceneName(), null);
				}
			}
			// The retry flag goes to the top controller, whose buy loop checks it after OnClose
			// fires and then draws again with the stored buy type.
			if (isClickRetryButton)
			{
				gt.SetGachaRetry();
			}

			// This dialog leaves the history stack before OnClose runs and is destroyed
			// afterwards. OnClose is what releases GachaTopController's wait loop.
			Global.History.PopDialogStack();

			if(onClose != null)
			{
				onClose();
			}

			Destroy(gameObject);

			yield return 0;
		}
	}
}
