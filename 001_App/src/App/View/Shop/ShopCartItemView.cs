/*
 * Fills one cart row from a ShopItem: name, both prices, a thumbnail from the "Avatar_Thumb_128"
 * directory keyed by item id, and the coin and peco price groups shown according to the currencies
 * the item can be bought with. The item id is stored as the checkbox button's argument, so that
 * button's event carries this row's item.
 */
using UnityEngine;
using App.View.Shop;
using App.Model;
using App.Model.Shop;
using App.Model.Master;
using App.View.Common.Bind;
using App.Controller.Shop;

using App.View.Common;
using App.View.Common.Button;

namespace App.View.Shop {
	public class ShopCartItemView : App.View.ListViewBase {
		protected ShopItem shopItem;
	
		public ShopItem ShopItem {
			get {
				return shopItem;
			}
		}
		[SerializeField]
		public WebImageView image;
		[SerializeField]
		public BindZippedTextureView zippedView;
		[SerializeField]
		public TextView itemLabel;
		[SerializeField]
		public TextView priceTextCoin;
		[SerializeField]
		public TextView priceTextPeco;
		[SerializeField]
		public GameObject viewCoin;
		[SerializeField]
		public GameObject viewPeco;
		[SerializeField]
		public GameObject checkBox;
	
		protected ShopDialogCartController dialogController;
	
		public override void UpdateWidget(ModelBase model)
		{
			shopItem = model as ShopItem;
		
			// A null or non-ShopItem model returns here, leaving the row's previous values in
			// place.
			if(shopItem == null){
				return;
			}

			dialogController = this.GetController() as ShopDialogCartController;
		
			itemLabel.text = shopItem.item.name;
		
			priceTextCoin.text = shopItem.diamond.ToString();
			priceTextPeco.text = shopItem.peco.ToString();
			string prefabName = "Avatar_Thumb_128";
			zippedView.UpdateView(prefabName,shopItem.itemId.ToString());
			
			viewCoin.SetActive(shopItem.isBuyDiamond());
			viewPeco.SetActive(shopItem.isBuyPeco());
		
			checkBox.GetComponent<ControllerEventButton>().Argument = shopItem.itemId.ToString();
		}
	}
}
