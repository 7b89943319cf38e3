/*
 * Binds a peco ShopItem into a list cell with its name, price and new, limited and event marks,
 * and always starts it unchecked. A tap passes the cell itself to ShopPecoController, which can
 * call switchChecked to show or hide the checked frame.
 */
using UnityEngine;
using App.Controller;
using App.Model;
using App.Model.Shop;
using App.Controller.Shop;
using App.View.Common;
using Sy.Util;
using App.Util;
using App.Model.Master;

using App.View.Common.Bind;
using App.View.Shop;

namespace App.View.Shop {
	public class ShopPecoItemView : App.View.ListViewBase {

		protected ShopItem shopItem;
		
		public ShopItem ShopItem {
			get {
				return shopItem;
			}
		}
		
		[SerializeField]
		public TextView textItemName;
		[SerializeField]
		public TextView textPeco;
		[SerializeField]
		public TextView textPrice;
		public GameObject markNew;
		public GameObject markLimited;
		public GameObject markEvent;
		
		public GameObject frameChecked;
	
		protected ShopPecoController shopPecoController;
		
		public override void UpdateWidget(ModelBase model) {
			// The model is assigned here directly, then a null model returns early, leaving
			// earlier values visible.
			this.model = model;
			if(this.model == null){
				return;
			}
			shopItem = model as ShopItem;
			
			textItemName.text = shopItem.item.name;
			textPrice.text = shopItem.getPrice().ToString();
			
			markNew.SetActive(shopItem.isNew);
			markLimited.SetActive(shopItem.isLimited);
			markEvent.SetActive(shopItem.isEvent);
			
			frameChecked.SetActive(false);
		}
	
		public void OnClick(){
			// Looks up the controller on the first tap and reuses it afterwards.
			if(shopPecoController == null){
				shopPecoController = this.GetController() as ShopPecoController;
			}
			shopPecoController.OnClickItemIcon(this);
		}
		
		public void switchChecked(bool isCheck)
		{
			frameChecked.SetActive(isCheck);
		}
	}
}
