/*
 * Shows a stove that cannot be helped as one of three images: the empty sprite when the stove is
 * empty or being added, the recipe thumbnail when it is not free and holds a known food, and
 * otherwise the plain stove image.
 */
using UnityEngine;
using App.View.Common.Bind;

namespace App.View.Kitchen {
	using Controller = App.Controller.Kitchen.KitchenController;

	public class StoveStatusNotHelp : StoveStatusBase {
		[SerializeField] protected UISprite emptySprite;
		[SerializeField] protected BindZippedTextureView foodImage;

		public override void Draw() {
	        // Everything is hidden first, so that exactly one image is shown afterwards.
	        emptySprite.gameObject.SetActive(false);
	        stoveImage.gameObject.SetActive(false);
	        foodImage.gameObject.SetActive(false);
	        
			if (stove.IsEmpty() || stove.IsAdding()) {
				emptySprite.gameObject.SetActive(true);
				stoveImage.gameObject.SetActive(false);
			} else {
				if (!stove.IsFree() && stove.master != null && stove.food_id != 0) {
					foodImage.gameObject.SetActive(true);
					foodImage.UpdateView("Recipe_Thumb_256", stove.food_id.ToString());
					stoveImage.gameObject.SetActive(false);
				} else {
					stoveImage.gameObject.SetActive(true);
				}
			}
		}
	}
}
