/*
 * Describes one unlock entry by its label, badge text, image address and kind. It classifies the
 * entry by comparing the kind string to fixed names. GetAssetBundlePath and IsWebImage decide how
 * the entry's image is found, and each of the other checks tests for one kind. Comparisons are
 * exact and case-sensitive, so a null or unlisted kind makes every check false and gives an empty
 * bundle path.
 */
using System.Xml.Serialization;
using App.Model.Tutorial;
using App.UnityWrap;

namespace App.Model
{
    /// <summary>
    /// １つのアンロック情報項目に対応
    /// </summary>
    public class UnlockedInfo : ModelBase
    {
        ///アンロック種類: Web Image Texture
        private const string TYPE_RECIPE        ="recipe";
        /// <summary>
        /// Each kind constant must match the incoming type string exactly, since every check below
        /// uses plain string equality.
        /// </summary>
        private const string TYPE_ITEM          ="item";
        private const string TYPE_AVATAR        ="avatar";
        private const string TYPE_INTERIOR      ="interior";
        private const string TYPE_STOVE         ="stove";
        private const string TYPE_TABLE         ="table";
        private const string TYPE_RECOMMEND     ="recommend";
        private const string TYPE_STAMINA       ="stamina";
        private const string TYPE_FRIEND        ="friend";
        private const string TYPE_ICEBOX        ="icebox";
        //xmlタグ対応データ
        ///解放情報: ラベル
        public string info_label;
        ///解放情報: バッジ
        public string badge_text;
        ///解放情報: 画像アドレス
        public string image_url;
        ///解放情報: 解放情報种类
        public string type;

        public UnlockedInfo()
        {
        }

        public string GetAssetBundlePath()
        {
            // A null type falls through to default, because a switch on a string accepts null.
            switch (type)
            {
                case TYPE_AVATAR:
                    // Only the avatar, interior and recipe kinds have a bundle name; every other
                    // kind reaches the empty-string return below.
                    return "Avatar_Thumb_128";
                case TYPE_INTERIOR:
                    return "Interior_Thumb_128";
                case TYPE_RECIPE:
                    return "Recipe_Thumb_256";
                default:
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// URLで示すロード元でアンロックする情報の画像を取得
        /// </summary>
        public bool IsWebImage()
        {
            // Recipe is the only kind for which this is true, and recipe also gets a bundle name
            // from GetAssetBundlePath, so both methods give a result for recipe entries.
            return type == TYPE_RECIPE;
        }
        /// <summary>
        /// AssetBundleのロード元でアンロックする情報の画像を取得
        /// </summary>
        public bool IsTexture()
        {
            // Returns false for every entry, whatever its type.
            return false;
        }
        /// <summary>
        /// コンロを増やす情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsStove()
        {
            return type == TYPE_STOVE;
        }

        /// <summary>
        /// テーブルを増やす情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsTable()
        {
            return type == TYPE_TABLE;
        }
        
        /// <summary>
        /// お勧めメニューを増やす情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsRecommend()
        {
            return type == TYPE_RECOMMEND;
        }

        /// <summary>
        /// スタミナを増やす情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsStamina()
        {
            return type == TYPE_STAMINA;
        }

        /// <summary>
        /// フレンズを増やす情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsFriend()
        {
            return type == TYPE_FRIEND;
        }

        /// <summary>
        /// アイテムを増やす情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsItem()
        {
            return type == TYPE_ITEM;
        }
        
        /// <summary>
        /// 冷凍庫を開放する情報ですか
        /// </summary>
        /// <returns></returns>
        public bool IsIceBox()
        {
            return type == TYPE_ICEBOX;
        }
    }
}
