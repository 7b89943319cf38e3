using System;

namespace Sollevik
{
	/// <summary>
	/// Billing without a store: the store offers no products and nothing gets paid.
	/// </summary>
	public class PurchaseMockService : IPurchaseService
	{
		public void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			var list = new ModelList<Product>();
			list.List = new Product[0];
			list.TotalCount = 0;
			onSuccess(list);
		}

		public void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			onError(new Error(Error.INVALID_PRODUCT, "not paid: " + productId));
		}
	}
}
