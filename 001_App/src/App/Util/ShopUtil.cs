/*
 * Builds a localized discount label for shop items and app products by comparing how many units a
 * price buys against a base rate. Both GetDiscountTxt overloads pass an amount and a price to
 * CaclDiscountPrice and append the localized discount suffix only when it returns a percentage.
 * They return an empty string on null input or on any exception.
 */
using App.Model.Master;
using App.Model.Shop;
using System;
using UnityEngine;

namespace App.Util
{
    public class ShopUtil
    {
        public static String GetDiscountTxt(ShopItem shopItem)
        {
            String retStr = String.Empty;

            if (shopItem != null && shopItem.item != null)
            {
                try
                {
                    ShopItem.Item item = shopItem.item;

                    if (!String.IsNullOrEmpty(item.amount))
                    {
                        // Int32.Parse throws on a non-numeric amount, and the empty catch turns
                        // that into an empty result.
                        retStr = CaclDiscountPrice(Int32.Parse(item.amount), shopItem.getPrice(), item.baseRate, item.baseAmount);

                        if (!String.IsNullOrEmpty(retStr))
                        {
                            retStr += Localization.instance.Get("Common_Label_Shop_Discount");
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

            return retStr;
        }

        public static String GetDiscountTxt(AppProduct product, float BaseRate, float BaseAmount)
        {
            String retStr = String.Empty;

            if (product != null)
            {
                try
                {
                    retStr = CaclDiscountPrice(product.Diamond, product.Payment, BaseRate, BaseAmount);

                    if (!String.IsNullOrEmpty(retStr))
                    {
                        retStr += Localization.instance.Get("Common_Label_Shop_Discount");
                    }
                }
                catch (Exception)
                {

                }
            }

            return retStr;
        }

        /// <summary>
        /// Returns how many percent more units the price buys than the base rate gives, with the
        /// ratio rounded to two decimals. For example, amount 120, price 100, baseRate 1 and
        /// baseAmount 1 give a base of 100, a discount of 20 and the result "20".
        /// </summary>
        public static String CaclDiscountPrice(int amount, int price, float baseRate, float baseAmount)
        {
            String retStr = string.Empty;


            Single CostValue = (Single)amount;

            Single CostPayment = (Single)price;

            //購入効率
            Single CostValueRate = CostValue / CostPayment;

            //比較用効率
            Single BaseValueRate = baseAmount / baseRate;

            // When baseAmount is nonzero this equals price * baseRate, the amount the price would
            // buy at the base rate.
            Single BasePaymentOne = baseAmount * (CostPayment / BaseValueRate);

            Single Discount = CostValue - BasePaymentOne;

            if (CostValueRate == baseRate)
            {
                return retStr;
            }

            // Offers at or below the base value get no label.
            if (Discount <= 0)
            {
                return retStr;
            }

            //100をかけていることに注意
            retStr = (Math.Round((double)Discount / (double)BasePaymentOne,2,MidpointRounding.AwayFromZero) * 100).ToString();
            
            return retStr;
        }
    }
}
