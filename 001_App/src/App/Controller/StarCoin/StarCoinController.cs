/*
 * Shows the star coin exchange list and turns points into bronze, silver or gold coins. OnLoad
 * fetches the balance through the global star coin service and the exchange list through a local
 * service, then binds both. An exchange is first checked against the local balance, then confirmed
 * in a dialog. The OK action runs ExchangeRoutine, which asks the server, updates the local
 * balance, redraws the header and plays a coin drop animation.
 */
namespace App.Controller.StarCoin {

    using System.Collections;
    using System.Collections.Generic;

    using UnityEngine;

    using App.Model.StarCoin;
    using Service;
    using App.Controller.Common;
    using App.View.Common;
    using App.View.StarCoin;

    public class StarCoinController : SceneController {

        // ダイアログ
        [SerializeField]
        private ConfirmDialogController confirmDialog;

        [SerializeField]
        private AlertDialogController alertDialog;

        [SerializeField]
        private GainStarCoin gainBronze;
        [SerializeField]
        private GainStarCoin gainSilver;
        [SerializeField]
        private GainStarCoin gainGold;

        protected StarCoinHeaderView header;

        private StarCoinService service = new StarCoinService();

        /// <summary>
        /// The header is found before any request, and the balance is fetched before the index.
        /// Both are bound only after both requests finish.
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request) {
            header = StarCoinHeaderView.GetHeaderComponent();

            yield return StartCoroutine(Global.StarCoinService.RequestGet());
            yield return StartCoroutine(service.RequestIndex());

            Dispatcher.Set("StarCoin", Global.StarCoinService.starCoin);
            Dispatcher.Set("NaviAvatar", service.starCoinIndex.navi_avatar);
            Dispatcher.Set("List", service.starCoinIndex.list);
            Dispatcher.Notify();
        }

        #region Dropper

        /// <summary>
        /// Any server refusal is shown as a point shortage, and the local balance is left
        /// unchanged. On success the points are redrawn at once, but each coin count is redrawn
        /// only after its drop animation via WaitAndPlay. A type other than the three named ones
        /// plays no animation but still shows the success alert.
        /// </summary>
        private IEnumerator ExchangeRoutine(StarCoinExchange exchange) {
            yield return StartCoroutine(service.RequestExchange(exchange.id));

            if (!service.exchangeResult) {
                ShowPointShortageAlert();
                yield break;
            }
            Global.StarCoinService.starCoin.Exchange(exchange);
            header.DrawPoint();
            switch (exchange.type) {
            case "bronze_coin":
                StartCoroutine(gainBronze.DropRand(gameObject, exchange.coin).WaitAndPlay(() => header.DrawBronze()));
                break;
            case "silver_coin":
                StartCoroutine(gainSilver.DropRand(gameObject, exchange.coin).WaitAndPlay(() => header.DrawSilver()));
                break;
            case "gold_coin":
                StartCoroutine(gainGold.DropRand(gameObject, exchange.coin).WaitAndPlay(() => header.DrawGold()));
                break;
            }
            ShowAlert("exchanged success!!");
        }

        #endregion

        #region ALertView

        private void ShowPointShortageAlert() {
            ShowAlert("not enough point");
        }

        private void ShowAlert(string text) {
            Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create("Text", text));
        }

        #endregion

        #region Dialog Action

        /// <summary>
        /// The local CanExchange check stops the dialog from opening when points are short. The
        /// server still decides in ExchangeRoutine.
        /// </summary>
        private void OnExchange(StarCoinExchange exchange) {
            if (!Global.StarCoinService.starCoin.CanExchange(exchange.point)) {
                ShowPointShortageAlert();
                return;
            }
            var req = ControllerRequest.Create(
                "Text",
                exchange.GetConfirmText(),
                "OKButtonText",
                Localization.instance.Get("Common_Button_Yes"),
                "CancelButtonText",
                Localization.instance.Get("Common_Button_No"),
                "OkButtonAction",
                Exchange(exchange),
                "CancelButtonAction",
                Cancel()
            );
            Global.SceneManager.InstantiateDialog(confirmDialog.gameObject, req);
        }

        /// <summary>
        /// Returns a closure, so the exchange starts only when the dialog calls the OK action,
        /// using the exchange captured here.
        /// </summary>
        private System.Action Exchange(StarCoinExchange exchange) {
            return () => {
                StartCoroutine(ExchangeRoutine(exchange));
            };
        }

        /// <summary>
        /// Returns an action that does nothing, passed as the dialog's cancel action.
        /// </summary>
        private System.Action Cancel() {
            return () => {
            };
        }

        #endregion
    }
}
