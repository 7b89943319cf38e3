/*
 * Binds an AppProduct into a purchase row: its name, the diamond amount, the payment followed by
 * localized currency text, and a discount string computed from the base rate and base amount. The
 * product id becomes the button argument, so a press identifies the product.
 */
using UnityEngine;
using App.Model;
using App.Model.Shop;
using App.Model.Master;
using App.View.Shop;
using App.View.Common;
using App.View.Common.Button;

using App.Util;
using Sy.Util;

namespace App.View.Shop {
	public class ShopCoinView : App.View.ListViewBase{
		private const string localizeKey = "Common_Term_Currency";
		
		[SerializeField]
		protected TextView name;
		[SerializeField]
		protected TextView diamond;
		[SerializeField]
		protected TextView payment;
		[SerializeField]
		protected TextView discount;
		[SerializeField]
		protected ControllerEventButton button;
		
		public override void UpdateWidget(ModelBase model) {
			AppProduct data = model as AppProduct;
			// Names the GameObject after the payment zero-padded to ten digits, e.g. 480 becomes
			// "0000000480", so name order as strings matches payment order.
			gameObject.name = string.Format("{0:D10}", data.Payment);
			name.text = data.Name.ToString();
			diamond.text = data.Diamond.ToString();
			payment.text = string.Format("{0} " + GetCurrencyCodeText(), data.Payment.ToString());
			button.Argument = data.ProductId.ToString();
			
			discount.text = App.Util.ShopUtil.GetDiscountTxt(data, AppProducts.GetBaseRate(), AppProducts.GetBaseAmount());
		}
		protected string GetCurrencyCodeText() {
			string currencyText = Localization.instance.Get(localizeKey);
			return currencyText;
		}
	}
}
