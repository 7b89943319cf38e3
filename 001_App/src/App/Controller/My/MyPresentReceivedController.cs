/*
 * Shows the result of receiving all presents. On the first OnLoad it reads the request, sets the
 * title with the received count, labels the button as done or next, binds the list, and queues
 * OnLoadAnimationCompleted. That callback plays a drop animation on each row and then shows the
 * had-item alert and each error line as modal dialogs, one after another. isLoaded stays true when
 * the dialog closes into a follow-up dialog such as recipe detail, so a later OnLoad skips the
 * rebuild and clears hadItem and errorMessage, which stops the alerts from showing again.
 */
namespace App.Controller.My
{
	using App.Controller.Recipe;
	using App.Model.Myrstn;
	using App.View.Common;
	using App.View.My;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	
	public class MyPresentReceivedController : DialogController
	{
		private const string LOCALIZE_KEY_TITLE = "MyScene_PresentReceivedDialog_Title";
		private const string LOCALIZE_KEY_DONE = "MyScene_PresentReceivedDialog_Button_Done";
		private const string LOCALIZE_KEY_NEXT = "MyScene_PresentReceivedDialog_Button_Next";
		
		[SerializeField] private RecipeDetailDialogController recipeDetailDialog;
		[SerializeField] private AlertDialogController alertDialog;
		[SerializeField] private GameObject listParent;
		[SerializeField] private TextView title;
		[SerializeField] private TextView button;
		[SerializeField] private MyPresentController presentDialog;
		private ControllerRequest request;
		private bool isLoaded = false;

		private bool hadItem;
		private string errorMessage;
		private bool isLastPresent;
		
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// Both callbacks are reset on every load; only a first load sets the load callback
			// again.
			loadAnimationCompleted = null;
			unloadAnimationCompleted = null;
			
			if (!isLoaded)
			{
				loadAnimationCompleted = OnLoadAnimationCompleted;
				this.isLastPresent = request.Get<bool>("IsLastPresent");
				this.hadItem = request.Get<bool>("HadItem");
				this.errorMessage = request.Get<string>("ErrorMessage");
				List<PresentReceived> receivedList = request.Get<List<PresentReceived>>("ReceivedList");
				if (title != null) {
					int receivedCount = request.Get<int>("ReceivedCount");
					string format = Localization.instance.Get(LOCALIZE_KEY_TITLE);
					// The localized title format receives the received count as its first
					// argument.
					title.text = string.Format(format, receivedCount);
				}
				if (button != null)
				{
					// The last batch of presents gets the done label; otherwise the button offers
					// the next batch.
					string name = this.isLastPresent ? LOCALIZE_KEY_DONE : LOCALIZE_KEY_NEXT;
					button.text = Localization.instance.Get(name);
				}
				Dispatcher.Set("List", receivedList);
				Dispatcher.Notify();
			}
			else
			{
				this.hadItem = false;
				this.errorMessage = null;
			}
			isLoaded = true;
			
			yield break;
		}

		private IEnumerator OnLoadAnimationCompleted()
		{
			PresentReceivedItemView[] views = listParent.GetComponentsInChildren<PresentReceivedItemView>();
			foreach (PresentReceivedItemView view in views)
			{
				view.PlayDrop();
			}
			
			if (this.hadItem)
			{
				// Modal, so the error dialogs below wait until this alert is dismissed.
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
					alertDialog.gameObject,
					ControllerRequest.Create("Text", Localization.instance.Get("MyScene_PresentReceivedDialog_Alert_HadRecipe"))));
			}
			
			if (!string.IsNullOrEmpty(this.errorMessage))
			{
				// Each line of the error message becomes its own modal, shown in order; for
				// example, "A\nB" gives two dialogs.
				string[] errors = this.errorMessage.Split("\n".ToCharArray());
				foreach (string error in errors)
				{
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
						alertDialog.gameObject,
						ControllerRequest.Create("Text", error)));
				}
			}
		}

		public override IEnumerator OnUnload()
		{
			// isLoaded is reset only when no follow-up dialog is queued, so the state survives a
			// trip to recipe detail.
			if (unloadAnimationCompleted == null)
			{
				isLoaded = false;
			}
			
			yield break;
		}
		
		/// <summary>
		/// A recipe closes this dialog and queues recipe detail with the FoodId; interior and
		/// avatar load their scenes directly; other types do nothing.
		/// </summary>
		private void OnConfirm(PresentReceived presentReceived)
		{
			switch (presentReceived.type)
			{
				case "recipe":
					unloadAnimationCompleted = LoadRecipeDetail;
					request = ControllerRequest.Create(new object[]{ "FoodId", presentReceived.target_id });
					Global.SceneManager.CloseDialog(this);
					break;
				case "interior":
					Global.SceneManager.LoadScene("DecoRoomEdit");
					break;
				case "avatar":
					Global.SceneManager.LoadScene("Closet");
					break;
				default:
					break;
			}
		}

		private IEnumerator LoadRecipeDetail()
		{
			Global.SceneManager.InstantiateDialog(recipeDetailDialog.gameObject, request);
			yield break;
		}

		private IEnumerator OnClickMyRestaurant()
		{
			// The dialog is closed first, and then its parent must be a MyController; otherwise a
			// warning is logged and nothing else happens.
			Global.SceneManager.CloseDialog(this);
			MyController my = this.GetParentController() as MyController;
			if (my == null)
			{
				Debug.LogWarning("not my controller");
				yield break;
			}

			// After the last present the icon list is minimized; otherwise the present dialog
			// opens again. In both cases the present list is updated afterwards.
			if (isLastPresent)
			{
				my.MinimizeIconList();
			}
			else
			{
				my.LoadPresentDialog();
			}
			my.UpdatePresentList();
		}
	}
}
