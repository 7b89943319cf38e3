/*
 * Records a coin purchase as a "coin::get" action log by building a parameter dictionary from the
 * product and currency info and handing it to the inherited static Log. getLogName returns an
 * empty name, and logging goes through that static call instead.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Util.ActionLog;
using App.Model.Master;
using Sollevik;
using App.Model.Master;

namespace App.Util.ActionLog
{
	/// <summary>
	/// ユーザーのコイン取得ログを取ります。
	/// </summary>
	public class Coin : Abstract
	{

        public const string TYPE_VIEW_OTHER = "view_other";     // ほかユーザー閲覧
        public const string TYPE_VIEW_PROFILE = "view_profile"; // 自分のプロフィール閲覧

		public Coin () : base()
		{

		}
		
		protected override string getLogName ()
		{
			// わざわざ作るの面倒くさいので無理矢理ログ用関数を呼んでる //
			return string.Empty;
		}

		public static void LogGet(AppProduct product, CurrencyInfo info)
		{
			string actionName = "coin::get";
            
            Dictionary<string, string> logParams = new Dictionary<string, string>();
            
            logParams.Add("product_id", 		product.ProductId);
            // Type, product type, promotion and mean are sent as empty strings, and from is fixed
            // to shop.
            logParams.Add("type", 				string.Empty);
			logParams.Add("unit_price", 	 	info.Payment.PaidQuantity.ToString());
            // Totals are free plus paid quantity; for example, 100 free and 50 paid log coin as
            // 150.
            logParams.Add("coin", 				(info.Currency.FreeQuantity + info.Currency.PaidQuantity).ToString());
            logParams.Add("pay_coin", 			info.Currency.PaidQuantity.ToString());
            logParams.Add("free_coin", 			info.Currency.FreeQuantity.ToString());
            logParams.Add("product_name", 		product.Name);
            logParams.Add("product_type_name",  string.Empty);
            logParams.Add("promotion_id", 		string.Empty);
            logParams.Add("from", 				"shop");		// 取得した場所(shop,shop_banner,push,mail,campaign,passerby,time_limit)
            logParams.Add("mean", 				string.Empty);	// 取得した方法
			// Remaining totals come from info.Balance and are summed the same way.
			logParams.Add("remaining_coin", 	(info.Balance.FreeCurrency + info.Balance.PaidCurrency).ToString());
			logParams.Add("remaining_pay_coin", info.Balance.PaidCurrency.ToString());
			logParams.Add("remaining_free_coin",info.Balance.FreeCurrency.ToString());

			Log (actionName, logParams);
		}

	}
}
