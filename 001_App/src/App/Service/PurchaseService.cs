/*
 * Connects the app's shop flow to the Sollevik purchase service. GetProductList converts the
 * store's products into AppProducts, and Create forwards an order request. SendResult posts a
 * purchase log to the game server, built from a product and a CurrencyInfo such as the one
 * Create's didCreate callback receives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sollevik;
using App.Model.Master;
using UnityEngine;
using App.Model;
using Sy;
using App.UnityWrap;

namespace App.Service
{
    /// <summary>
    /// Static wrapper over the Sollevik purchase service; every call goes through the single instance
    /// held in purchaseService.
    /// </summary>
    public static class PurchaseService
    {
        /// <summary>
        /// アプリで購入可能なデジあやスタミナ成分をサーバから取得する
        /// </summary>
        public static void GetProductList(Action<List<AppProduct>> onSuccess)
        {
            // On failure the error is dropped and onSuccess is never called.
            purchaseService.GetProductList((productList) =>
            {
                onSuccess(AppProducts.ConvertToAppProducts(productList));
            },
            (error) =>
            {

            });
        }

        /// <summary>
        /// Resolved once, when the class is first used; the service must already be registered with
        /// Sollevik.Service by then.
        /// </summary>
        private static Sollevik.IPurchaseService purchaseService = Sollevik.Service.GetService<Sollevik.IPurchaseService>();

        /// <summary>
        /// デジあや石チャージのため、企業サーバに注文をリクエストすする。
        /// </summary>

        public static void Create(string productId, Action<Sollevik.CurrencyInfo> didCreate, Action<Sollevik.Error> didFail)
        {
            // Passes both callbacks through unchanged; success and failure are reported by the
            // Sollevik service.
            purchaseService.Create(productId, didCreate, didFail);
        }

        /// <summary>
        /// デジあやサーバにコイン購入のログを送る。
        /// </summary>

        public static System.Collections.IEnumerator SendResult(AppProduct product, CurrencyInfo info)
        {
           // Totals are sums of the free and paid parts; for example, free 100 and paid 500 give
           // coin "600". The remaining_coin total is built the same way from Balance.
           Dictionary<string, string> parameters = new Dictionary<string, string>()
           {
                { "product_id", product.ProductId },
                { "type", string.Empty },
                { "unit_price", info.Payment.PaidQuantity.ToString() },
                { "coin", (info.Currency.FreeQuantity + info.Currency.PaidQuantity).ToString() },
                { "pay_coin", info.Currency.PaidQuantity.ToString() },
                { "free_coin", info.Currency.FreeQuantity.ToString() },
                { "product_name", product.Name },
                { "product_type_name", string.Empty },
                { "promotion_id", string.Empty },
                { "from", "shop" },
                { "mean", string.Empty },
                { "remaining_coin", (info.Balance.FreeCurrency + info.Balance.PaidCurrency).ToString() },
                { "remaining_pay_coin", info.Balance.PaidCurrency.ToString() },
                { "remaining_free_coin", info.Balance.FreeCurrency.ToString() },
           };

            string url = ServerConfig.coinLog;
            HttpClient client = new HttpClient();
            // Sends the parameters with the request; the response is not read.
            yield return client.Execute(url, parameters);
        }

        /// <summary>
        /// BuyAPIのError,Result取得｡
        /// </summary>
        public class ResponseResult
        {
            public int error_id;

            public bool result;
        }
    }
}
