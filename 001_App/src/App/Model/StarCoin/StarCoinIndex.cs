/*
 * Holds the navigator avatar and the StarCoinExchange offers listed on the exchange top screen.
 */
using System.Collections.Generic;
using App.Model;

namespace App.Model.StarCoin
{
    /// <summary>
    /// スターコイン交換トップ
    /// </summary>
    public class StarCoinIndex : ModelBase
    {
        public CharacterAvatar navi_avatar;
        public List<StarCoinExchange> list;
    }
}
