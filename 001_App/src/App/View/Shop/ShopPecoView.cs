/*
 * Binds a peco pack ShopItem into a row showing its name, amount, price and discount text.
 * OnPurchase sends the "TriggerPurchase" message with the bound item through the controller's
 * SendMessage.
 */
using UnityEngine;
using App.Model;
using App.Model.Shop;
using App.View.Shop;
using App.Controller.Shop;
using App.View.Common;
using App.View.Common.Button;

using App.Util;
using Sy.Util;

namespace App.View.Shop {
	public class ShopPecoView : App.View.ListViewBase{
		
		[SerializeField]
		protected TextView name;
		[SerializeField]
		protected TextView peco;
		[SerializeField]
		protected TextView payment;
		[SerializeField]
		protected TextView discount;
		
		private ShopItem shopItem;
		
		public override void UpdateWidget(ModelBase model) {
			base.UpdateWidget(model);

			shopItem = model as ShopItem;
			name.text = shopItem.item.name;
			peco.text = shopItem.item.amount;
			payment.text = shopItem.getPrice().ToString();
			discount.text = App.Util.ShopUtil.GetDiscountTxt(shopItem);
		}

		private void OnPurchase() {
			GetController().SendMessage("TriggerPurchase", shopItem);
		}
	}
}
