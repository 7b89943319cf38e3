/*
 * One star shop list cell showing a content's reward image. A click toggles its frame, hides the
 * frame of the cell that Get returns for SelectedItem, sets that key on the controller's
 * dispatcher to this cell and sends the content to OnSelect. UpdateView later clears a selected
 * cell's frame and that key.
 */
using UnityEngine;

using App.Model;
using App.Model.StarShop;
using App.Model.Common;

using App.Controller.StarShop;


namespace App.View.StarShop
{
	public class StarShopItemView: ListViewBase, IListView
	{
		[SerializeField]
		private RewardImageView image;
		
		[SerializeField]
		private GameObject frame;
		
		private bool selected = false;
		
		private StarShopContent content;
		
		override public void UpdateView()
		{
			if(content == null)
			{
				return;
			}
			if(selected)
			{
				selected = false;
				frame.SetActive(false);
				GetController().Dispatcher.Set("SelectedItem", null);
			}
		}
		
		public override void UpdateWidget (ModelBase model)
		{
			base.UpdateWidget (model);
			content = this.model as StarShopContent;
			image.UpdateView(new Reward(){id = content.item_id.ToString(), type = content.item_type}, false);
		}
		
		private void UpdateFrame()
		{
			var current = Get("SelectedItem") as StarShopItemView;
			// The same cell is skipped here, so the toggle below deselects it on a second click.
			if( current != null && current != this) {
				current.selected = false;
				current.frame.SetActive(false);
			}
			
			selected = ! selected;
			frame.SetActive(selected);
			GetController().Dispatcher.Set("SelectedItem", this);
		}

		private void OnClick()
		{
			UpdateFrame();
			GetController().SendMessage("OnSelect", content);
		}
	}
}
