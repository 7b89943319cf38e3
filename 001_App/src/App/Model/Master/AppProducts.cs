/*
 * Builds a static product list for purchase display. ConvertToAppProducts clears the shared List,
 * wraps each Product in an AppProduct, and sorts the list in place by ascending Payment. The
 * base-rate helpers read the first entry, so they depend on a prior non-empty conversion, after
 * which that entry is the cheapest product.
 */
using Sollevik;

namespace App.Model.Master
{
    using System.Collections.Generic;

    public class AppProducts
    {
        public static readonly List<AppProduct> List = new List<AppProduct>();

        public static List<AppProduct> ConvertToAppProducts(ModelList<Product> productList)
        {
            List.Clear();
            foreach (Product product in productList.List)
            {
                List.Add(new AppProduct(product));
            }
            return _SortList();
        }

        public static float GetBaseRate()
        {
            float baseRate = 0.0f;
            // Diamonds per unit of payment for the cheapest product, using float division. For
            // example, 60 diamonds for 120 gives 0.5.
            baseRate = (float)List[0].Diamond / (float)List[0].Payment;
            return baseRate;
        }

        public static float GetBaseAmount()
        {
            float baseAmount = 0.0f;
            baseAmount = (float)List[0].Diamond;
            return baseAmount;
        }

        private static List<AppProduct> _SortList()
        {
            List<AppProduct> beforeClick = List;
            beforeClick.Sort(delegate(AppProduct product1, AppProduct product2)
            {
                // Sorts ascending by Payment. For example, payments of 500 and 120 end up in the
                // order 120, 500.
                return product1.Payment - product2.Payment;
            });
            return List;
        }
    }

    public class AppProduct : Model.ModelBase
    {
        public string ProductId { get; protected set; }

        public string Name { get; protected set; }

        public int Payment { get; protected set; }

        public int Diamond { get; protected set; }

        public AppProduct(Product product)
        {
            this.ProductId = product.ProductId;
            this.Name = product.Name;
            this.Payment = product.Payment;
            // The product's Currency value becomes Diamond.
            this.Diamond = product.Currency;
        }
    }
}
