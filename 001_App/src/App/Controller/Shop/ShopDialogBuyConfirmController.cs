/*
 * Shows the cart's coin and peco totals in a confirmation dialog. On OK, it tells the parent cart
 * controller that the purchase is confirmed and then closes the dialog.
 */
using System.Collections;

using UnityEngine;

using App.View.Common;
using App.Model.Shop;

namespace App.Controller.Shop
{
    public class ShopDialogBuyConfirmController : DialogController
    {
        protected ShopCart shopCart;
        protected ShopDialogCartController cartController;

        [SerializeField] public TextView labelTotalPeco;
        [SerializeField] public TextView labelTotalCoin;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            shopCart = request.Get<ShopCart>("ShopCart");

            dispatcher.Set("ShopCart", shopCart);
            dispatcher.Notify();

            labelTotalCoin.text = shopCart.totalCoin.ToString();
            labelTotalPeco.text = shopCart.totalPeco.ToString();

            yield return 0;
        }

        public void OnClickOk() {
            // The confirmation is passed on only when the parent is a cart controller, but the
            // dialog closes either way.
            cartController = GetParentController() as ShopDialogCartController;
            if (cartController != null)
            {
                cartController.SetConfirm(true);
            }
            Global.SceneManager.CloseDialog(this);
        }
    }
}
