/*
 * Tracks a player's star points and bronze, silver and gold coin counts. Points convert into coins
 * through Exchange, and coins are spent on star shop contents through Purchase. Both methods
 * mutate the counts in place and then call SetChanged(true). Each Can… check compares balances
 * with a price, and callers need it before Purchase because Purchase does not check.
 */
using UnityEngine;

namespace App.Model.StarCoin
{
    /// <summary>
    /// スターコイン数
    /// </summary>
    public class StarCoin : ModelBase
    {
        public const string BRONZE = "bronze_coin";
        public const string SILVER = "silver_coin";
        public const string GOLD = "gold_coin";

        /// <summary>
        /// 現在のスター数
        /// </summary>
        public int point;
        public int bronze;
        public int silver;
        public int gold;

        /// <summary>
        /// コイン交換可能かどうかを返す
        /// </summary>
        public bool CanExchange(int point)
        {
            return this.point >= point;
        }

        /// <summary>
        /// スターコインを交換する
        /// 
        /// 所持スター数と交換コインをいい感じに計算してくれる
        /// </summary>
        /// <param name="exchange">交換内容</param>
        public void Exchange(StarCoinExchange exchange)
        {
            // An exchange costing more points than held is silently ignored. With 100 points,
            // exchanging 30 points for 5 silver coins leaves 70 points and 5 more silver coins.
            if (!CanExchange(exchange.point)) return;

            // コインを加算
            switch (exchange.type)
            {
                case StarCoin.BRONZE:
                    bronze += exchange.coin;
                    break;
                case StarCoin.SILVER:
                    silver += exchange.coin;
                    break;
                case StarCoin.GOLD:
                    gold += exchange.coin;
                    break;
            }
            
            // 減算
            point -= exchange.point;

            // 変更フラグを立てる
            SetChanged(true);
        }

        /// <summary>
        /// スターショップの商品を購入できるか
        /// </summary>
        /// <param name="content">対象商品</param>
        public bool CanPurchase(App.Model.StarShop.StarShopContent content)
        {
            // Every coin kind must cover its price, so a shortfall in any single kind blocks the
            // purchase.
            return
                bronze >= content.bronze &&
                silver >= content.silver &&
                gold >= content.gold;
        }

        /// <summary>
        /// スターショップの商品を購入する
        /// </summary>
        /// <param name="content">対象商品</param>
        public void Purchase(App.Model.StarShop.StarShopContent content)
        {
            // The counts can go negative unless CanPurchase was checked first.
            bronze -= content.bronze;
            silver -= content.silver;
            gold -= content.gold;

            // 変更フラグを立てる
            SetChanged(true);
        }

    }
}
