/*
 * Adds selection, filtering and purchasing to star shop pages. Tab events go through
 * OnFilterByCategory and OnFilterByType, which ignore a repeat of the current argument and then
 * call the subclass filter. Subclass filters call Filter, which rebinds the visible list. A
 * purchase is checked against the local balance and confirmed in a dialog, then sent by
 * PurchaseRoutine, which updates the local balance and header only on success. Reset clears the
 * selection and disables the purchase button.
 */
namespace App.Controller.StarShop {
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using App.Service;
    using App.View.Common;
    using App.View.Common.Bind;
    using App.View.StarCoin;
    using App.Controller.Common;
    using App.Model.StarCoin;
    using App.Model.StarShop;
    using App.View.StarShop;

    public abstract class StarShopItemController : StarShopBaseController {

        // ダイアログ
        [SerializeField]
        private ConfirmDialogController confirmDialog;

        [SerializeField]
        protected PriceTag priceTag;
        [SerializeField]
        protected ButtonManagerView purchaseButton;

        [SerializeField]
        private Transform tabFocus;

        protected StarShopContent selectedContent;
        protected MenuTabButtonView selectedTab;

        private string selectedCategory;
        private string selectedType;

        /// <summary>
        /// The purchase button starts disabled and is enabled only when a subclass selects an item.
        /// </summary>
        protected override void Initialize() {
            purchaseButton.Disable();
        }
        /// <summary>
        /// Always filters the full loaded list, not the previous result, so switching tabs starts
        /// again from all items. It clears the selection before binding the new count and contents,
        /// and does nothing if no items are loaded.
        /// </summary>
        protected void Filter<T>(System.Predicate<T> match) where T : StarShopContent {
            if (service.contents == null) {
                return;
            }
            List<T> contents = service.contents as List<T>;
            List<T> filteredContents = contents.FindAll(match);

            Reset();
            Dispatcher.Set("Total", filteredContents.Count);
            Dispatcher.Set("Contents", filteredContents);
            Dispatcher.Notify();
        }

        protected abstract void Select(StarShopContent content);

        protected void ChangeTabFocus(GameObject go) {
            tabFocus.localPosition = go.transform.localPosition;
        }
        protected abstract void FilterByCategory(string category);
        protected abstract void FilterByType(string type);

        /// <summary>
        /// Virtual so subclasses can add steps after the request. The local balance is changed only
        /// when purchaseResult is true, and any failure is reported as a coin shortage.
        /// </summary>
        protected virtual IEnumerator PurchaseRoutine(StarShopContent content) {
            yield return StartCoroutine(service.RequestPurchase(content.star_shop_id, content.content_index));
            if (service.purchaseResult) {
                Global.StarCoinService.starCoin.Purchase(content);
                header.DrawCoins();
                ShowAlert("success purchase!!");
            } else {
                ShowCoinShortageAlert();
            }
        }

        /// <summary>
        /// Virtual, so subclasses can undo their own selection state before this clears it.
        /// </summary>
        protected virtual void Reset() {
            selectedContent = null;
            purchaseButton.Disable();
            priceTag.Reset();
        }

        #region Updater

        private void ShowCoinShortageAlert() {
            ShowAlert("Coin is not enough!");
        }

        #endregion

        #region Event Listener

        private void OnSelect(StarShopContent content) {
            Select(content);
        }

        /// <summary>
        /// A click on the tab that is already current is ignored. The category and type are tracked
        /// separately, but both update selectedTab, which the subclass filter uses to place the
        /// focus marker.
        /// </summary>
        private void OnFilterByCategory(MenuTabButtonView tab) {
            var category = tab.argument;
            if (selectedCategory == category) {
                return;
            }
            selectedTab = tab;
            selectedCategory = category;
            FilterByCategory(category);
        }

        private void OnFilterByType(MenuTabButtonView tab) {
            var type = tab.argument;
            if (selectedType == type) {
                return;
            }
            selectedTab = tab;
            selectedType = type;
            FilterByType(type);
        }

        /// <summary>
        /// Does nothing without a selection, and shows the shortage alert when the local balance is
        /// too low. Purchase captures the content chosen at this moment, so a later change of
        /// selection does not change what the OK action buys.
        /// </summary>
        private void OnPurchase() {
            if (selectedContent == null) {
                return;
            }

            if (!Global.StarCoinService.starCoin.CanPurchase(selectedContent)) {
                ShowCoinShortageAlert();
                return;
            }

            var req = ControllerRequest.Create(
                "Text",
                "Do you want to buy?",
                "OKButtonText",
                Localization.instance.Get("Common_Button_Yes"),
                "CancelButtonText",
                Localization.instance.Get("Common_Button_No"),
                "OkButtonAction",
                Purchase(selectedContent),
                "CancelButtonAction",
                Cancel()
            );
            Global.SceneManager.InstantiateDialog(confirmDialog.gameObject, req);
        }

        /// <summary>
        /// Returns a closure, so the purchase request starts only when the dialog calls the OK
        /// action.
        /// </summary>
        private System.Action Purchase(StarShopContent content) {
            return () => {
                StartCoroutine(PurchaseRoutine(content));
            };
        }

        private System.Action Cancel() {
            return () => {
            };
        }

        #endregion
    }
}
