using System;

namespace Sollevik
{
	/// <summary>
	/// Billing without a store: the products come from the SDK's web API, and nothing gets paid.
	/// </summary>
	public class PurchaseMockService : WebService, IPurchaseService
	{
		public void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			_Get<ModelList<Product>>("/v1/products", null, onSuccess, onError);
		}

		public void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			Logger.Trace();
			onError(new Error(Error.INVALID_PRODUCT, "not paid: " + productId));
		}
	}
}
