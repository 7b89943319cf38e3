/*
 * Wallet calls on the web backend that read the balance, credit a free item and withdraw currency.
 * Each call uses a user path built from the session Guid.
 */
using System.Collections.Generic;
using System;

namespace Sollevik
{
	public class WalletWebService : WebService, IWalletService
	{
		public WalletWebService ()
		{
		}

		public void Balance (Action<Balance> onSuccess, Action<Error> onError)
		{
			// Without a session no request is sent; the caller gets error 10102 and the method
			// returns.
			Session session = platform.GetSession ();
			if (session == null) {
				onError (new Error (10102, "Please login first"));
				return;
			}
			var path = "/v1/users/" + platform.GetSession().Guid + "/balance";
			_Get<Balance>(path,null,onSuccess,onError);
		}

		public void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError) {
			Session session = platform.GetSession ();
			if (session == null) {
				onError (new Error (10102, "Please login first"));
				return;
			}
			var path = "/v1/users/" + session.Guid + "/payment/deposit/free";
			var parameters = new Dictionary<string,object>();
			// The item id is the only body parameter, and the success callback just forwards the
			// CurrencyInfo.
			parameters.Add ("item_id", itemId);
			_Post<CurrencyInfo>(path,parameters, (CurrencyInfo model) => {
				onSuccess(model);
			},onError);
		}

		public void Withdraw (int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			Session session = platform.GetSession ();
			if (session == null) {
				onError (new Error (10102, "Please login first"));
				return;
			}
			var path = "/v1/users/" + session.Guid + "/payment/withdrawal/currency";
			var parameters = new Dictionary<string, object> ();
			// Amount, product name and order id are posted as given, with no range or emptiness
			// checks here.
			parameters.Add ("amount", amount);
			parameters.Add ("product_name", productName);
			parameters.Add ("order_id", orderId);
			_Post<CurrencyInfo> (path, parameters, (CurrencyInfo model) => {
				onSuccess (model);
			}, onError);
		}
	}
}
