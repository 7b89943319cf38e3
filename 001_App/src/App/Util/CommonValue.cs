/*
 * Central constants: the 640x960 design resolution that CommonFunc scales against, scene and
 * update-kind names, a list size, sprite name codes, reward type strings, banner and gacha timer
 * lengths in seconds, and a map from consumption category to sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Util
{
    public class CommonValue : MonoBehaviour
    {
        //
        // static value
        //
        public const int BASE_WIDTH = 640;
        public const int BASE_HEIGHT = 960;
        public const string BBS_SCENE = "SocialFeedOther";
        public const string UPDATE_ALL = "updateall";
        public const string UPDATE_USER = "updateuser";
        public const string UPDATE_STATUS = "updatestatus";
        public const string UPDATE_ITEM = "updateitem";
        public const int INTERIR_ITEMLIST_MAXNUM = 10;
        public const int ERROR_STRING_EMOJI = 103;
        public const string IMAGENAME_DIAMOND = "00";
        public const string IMAGENAME_STAMINARECOVER = "01";
        public const string IMAGENAME_EXP = "02";
        public const string IMAGENAME_PECO = "03";
        public const string TYPE_PECO = "peco";
        public const string TYPE_EXP = "exp";
        public const string TYPE_DIAMOND = "diamond";
        public const string TYPE_AVATAR = "avatar";
        public const string TYPE_INTERIOR = "interior";
        public const string TYPE_RECIPE = "recipe";
        public const string TYPE_FOOD = "food";
        public const string TYPE_CONSUME = "consume";

        /// <summary>
        /// Each of these intervals is 1800 seconds, which is 30 minutes.
        /// </summary>
        public const int TIME_SECOND_BANNER_CLOSE = 1800;
        public const int TIME_SECOND_BANNER_OPEN = 1800;
        public const int TIME_SECOND_COINROUTE_GACHA_FIVER = 1800;
        public const int TIME_SECOND_COINROUTE_GACHA_BANNER = 1800;

        /// <summary>
        /// Only six categories have an entry; Empty, Consumption_Diamond, Need_UserLv and the scene
        /// and thumbnail categories do not, so indexing with them throws KeyNotFoundException and
        /// TryGetValue is needed.
        /// </summary>
        public static Dictionary<CommonEnum.Category, string> categorySpriteMap = new Dictionary<CommonEnum.Category, string>() {
            {CommonEnum.Category.Consumption_Peco,          IMAGENAME_PECO},
            {CommonEnum.Category.Consumption_GachaTicket,   "06"},
            {CommonEnum.Category.Consumption_RoomTicket,    "09"},
            {CommonEnum.Category.Consumption_IceBoxTicket,  "10"},
            {CommonEnum.Category.Consumption_MixerTicket,   "11"},
            {CommonEnum.Category.Consumption_RaraGachaTicket,   "12"}
        };
    }
}
