/*
 * Shows one ice box serve option. UpdateWidget stores the detail and item, shows the detail's
 * count on a badge, feeds its normal and feature rates to the inherited star display, greys the
 * button when the item cannot be served, loads the thumbnail and then calls Draw. OnClick, while
 * serving is allowed, sends the controller a request holding this view and the floor controller to
 * open the confirm dialog.
 */
using App.Controller;
using App.View.Common;
using App.View.Common.Bind;

namespace App.View.Recipe.IceBox
{
	using Controller.Floor;
	using Controller.Recipe.IceBox;
	using UnityEngine;

	public class IceBoxServeSelectView : StarsView
	{
		private const string DISABLE_BUTTON_SPRITE_NAME = "btn_gray";

		[SerializeField]
		protected BadgeView num;
		[SerializeField]
		protected UISprite buttonSelect;

		protected App.Model.IceBox.Detail detail;
		protected App.Model.IceBox.Item item;

		[SerializeField]
		protected BindZippedTextureView zippedView;
		protected bool canServe = true;

		#region methods

		public App.Model.IceBox.Detail GetDetail ()
		{
			return this.detail;
		}

		public App.Model.IceBox.Item GetItem ()
		{
			return this.item;
		}

		public void UpdateWidget (IceBoxServeDialogController controller, App.Model.IceBox.Detail detail, App.Model.IceBox.Item item)
		{
			this.detail = detail;
			this.item = item;

			this.num.LabelString = detail.num.ToString ();
			this.currentRating = detail.normalRate;
			this.currentFeatureRating = detail.featureRate;
			// An item that cannot be served swaps the button to the gray sprite and makes OnClick
			// return early.
			if (!this.item.CanServe ()) {
				buttonSelect.spriteName = DISABLE_BUTTON_SPRITE_NAME;
				canServe = false;
			}

			if (this.zippedView != null) {
				_UpdateSpriteImage ();
			}
			Draw ();
		}

		protected void _UpdateSpriteImage ()
		{
			// The thumbnail is looked up by item id under the same "Recipe_Thumb_256" key that
			// recipe rows use with food_id.
			zippedView.UpdateView ("Recipe_Thumb_256", item.itemId.ToString ());
		}

		public void OnClick ()
		{
			if (!canServe) {
				return;
			}

			// The array alternates key and value: "IceBoxServeSelectView" maps to this view and
			// "FloorController" maps to the floor controller.
			ControllerRequest request = ControllerRequest.Create (new object[] {
				"IceBoxServeSelectView", this,
				"FloorController", GetController<FloorController> ()
			});

			GetController ().SendMessage ("OnLoadConfirmDialog", request);
		}

		#endregion
	}
}
