/*
 * Shows the result of a purchase. It switches on exactly one of four panels (success, coin
 * shortage, peco shortage, other failure) from the ShopBuy result and publishes the shortage
 * amounts. When the dialog was opened from the peco shop, closing it pops the dialog stack. The
 * supply-coin action closes the dialog and opens the coin shop.
 */
using System.Collections;

using UnityEngine;

using App.View.Common;
using App.Model.Shop;
using App.View.Common.Button;
using App.Controller.Closet;
using App.View.Animation;

namespace App.Controller.Shop
{
    public class ShopDialogBuyDoneController : DialogController
    {
        protected ShopBuy buyResult;
        [SerializeField] public LoadShopCoinButton coinButton;

        private bool loadedFromShopPeco;

        public GameObject ok;
        public GameObject okCloset;
        public GameObject okRoomEdit;
        public GameObject ngCoin;
        public GameObject ngPeco;
        public GameObject ngOther;

        public DialogAnimation dialogAnime;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            buyResult = request.Get<ShopBuy>("BuyResult");

            // Success is checked first and coin shortage before peco shortage, and a null or error
            // result falls through to ngOther. Example: a non-error result with isShort set,
            // diamond shortage 0 and peco shortage 50 turns on ngPeco alone.
            bool isOk = (buyResult != null && !buyResult.isError() && !buyResult.isShort);
            bool isNgCoin = (buyResult != null && !isOk && !buyResult.isError() && buyResult.diamond.shortage > 0);
            bool isNgPeco = (buyResult != null && !isOk && !isNgCoin && !buyResult.isError() && buyResult.peco.shortage > 0);
            bool isNgOther = (!isOk && !isNgCoin && !isNgPeco);

            this.unloadAnimationCompleted = null;

            ok.SetActive(isOk);
            okCloset.SetActive(false);
            okRoomEdit.SetActive(false);

            ngCoin.SetActive(isNgCoin);
            ngPeco.SetActive(isNgPeco);
            ngOther.SetActive(isNgOther);

            // When this is set, OnUnload turns back on, pops the dialog stack and runs the base
            // unload.
            this.loadedFromShopPeco = request.Get<bool>("loadFromShopPeco");

            this.isBack = false;

            dispatcher.Set("DiamondShortage", buyResult != null ? buyResult.diamond.shortage : 0);   // 不足コイン
            dispatcher.Set("PecoShortage", buyResult != null ? buyResult.peco.shortage : 0);         // 不足ペコ

            dispatcher.Notify();

            yield return 0;
        }

        public override IEnumerator OnUnload()
        {
            if (this.loadedFromShopPeco){
                this.isBack = true;
                Global.History.PopDialogStack();
                yield return base.OnUnload();
            }

            if( this.dialogAnime != null )
            {
                this.dialogAnime.ClearContentCache();
            }

            yield break;
        }

        /// <summary>
        /// ダイアログを閉じてコインガチャ導線。
        /// </summary>
        /// <returns>The supply coin.</returns>
        public IEnumerator OnClickSupplyCoin(){
            // The flag is cleared so that closing for the coin route does not pop the dialog
            // stack.
            this.loadedFromShopPeco = false;
            this.isBack = false;

            Sy.SyAnalyticsManager.SetCoinRoute( "EVENT_TOKEN_PLACEHOLDER" );

            Global.SceneManager.CloseDialog(this);

            // Waits a frame after closing, then looks up a coin button in the scene if none is
            // assigned.
            yield return new WaitForEndOfFrame();
            if (this.coinButton == null) {
                this.coinButton = GameObject.FindObjectOfType<LoadShopCoinButton>();
            }
            this.coinButton.showDialog();
        }
    }
}
