/*
 * Shared load sequence for star shop pages. It finds the coin header and runs the subclass
 * Initialize. It then fetches the coin balance and lets the subclass load the items of the
 * "StarShopId" from the request into the shared StarShopService. Finally it binds the balance, the
 * item count and the contents.
 */
namespace App.Controller.StarShop {
    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using App.Service;
    using App.View.Common.Bind;
    using App.View.StarCoin;
    using App.Controller.Common;
    using App.Model.StarCoin;
    using App.Model.StarShop;

    public abstract class StarShopBaseController : SceneController {

        [SerializeField]
        private AlertDialogController alertDialog;

        protected StarCoinHeaderView header;

        protected abstract void Initialize();
        protected abstract IEnumerator LoadItems(int starShopId);
        /// <summary>
        /// LoadItems fills this service, and OnLoad reads service.contents only after LoadItems has
        /// finished.
        /// </summary>
        protected StarShopService service = new StarShopService();

        public override IEnumerator OnLoad(ControllerRequest request) {

            header = StarCoinHeaderView.GetHeaderComponent();
            Initialize();
            yield return StartCoroutine(Global.StarCoinService.RequestGet());
            yield return StartCoroutine(LoadItems(request.Get<int>("StarShopId")));

            Dispatcher.Set("StarCoin", Global.StarCoinService.starCoin); 
            Dispatcher.Set("Total", service.contents.Count);
            Dispatcher.Set("Contents", service.contents);
            Dispatcher.Notify();
        }

        protected void ShowAlert(string text) {
            Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create("Text", text));
        }
    }
}
