/*
 * Describes a single reward entry (currency, experience, item, avatar and so on) by its type
 * string, id and amount, and turns the type into display details. GetIconName maps stackable
 * currency-like types to sprite icon names, and consume items get theirs from the consume master
 * data. GetAtlasPath maps thumbnail-based types to an asset bundle path type, combined with
 * ImageSize. The Is* predicates sort types into sprite and texture groups and single kinds, and
 * ItemMaxQuantity uses these to choose a holdings lookup.
 */
using App.Model.Master;
using App.Service.AssetBundle;

namespace App.Model.Common
{
    public class Reward : ModelBase
    {
        // アイコン
        private const string REWARD_IMAGENAME_DIAMOND = "00";           // ダイヤ
        private const string REWARD_IMAGENAME_STAMINARECOVER = "01";    // スタミナ回復
        private const string REWARD_IMAGENAME_EXP = "02";               // 経験値
        private const string REWARD_IMAGENAME_PECO = "03";              // ペコ
        private const string REWARD_IMAGENAME_EP = "04";                // レシピ経験値
        private const string REWARD_IMAGENAME_THANKS_POINT = "";        // ありがとうPt.
        private const string REWARD_IMAGENAME_MEDAL = "08";             // メダル

        // タイプ
        private const string REWARD_TYPE_PECO = "peco";                 // ペコ
        private const string REWARD_TYPE_EXP = "exp";                   // 経験値
        private const string REWARD_TYPE_DIAMOND = "diamond";           // ダイヤ
        private const string REWARD_TYPE_EP = "ep";                     // レシピ経験値
        private const string REWARD_TYPE_THANKS_POINT = "thanks_point"; // ありがとうポイント
        private const string REWARD_TYPE_AVATAR = "avatar";             // アバター
        private const string REWARD_TYPE_INTERIOR = "interior";         // インテリア
        private const string REWARD_TYPE_RECIPE = "recipe";             // レシピ
        private const string REWARD_TYPE_FOOD = "food";                 // フード
        private const string REWARD_TYPE_STAMINARECOVER = "recover";    // スタミナ回復
        private const string REWARD_TYPE_CONSUME = "consume";           // 消費アイテム
        private const string REWARD_TYPE_MEDAL = "medal";               // メダル
        
        /// <summary>
        /// Passed to AssetBundlePath.GetImagePath together with the converted type; set it before
        /// calling GetAtlasPath.
        /// </summary>
        public AssetBundlePath.SIZE ImageSize;
        public string id;
        public string type;
        public int num;
        public string name;
        public string comment;
        public string image_url;

        public Reward() {}

        /// <summary>
        /// アイコン名の取得
        /// </summary>
        public string GetIconName()
        {
            // Avatar, interior, recipe and food fall through to default and get string.Empty;
            // their images come from GetAtlasPath instead.
            switch (type)
            {
                case REWARD_TYPE_PECO:
                    return REWARD_IMAGENAME_PECO;

                case REWARD_TYPE_EXP:
                    return REWARD_IMAGENAME_EXP;

                case REWARD_TYPE_DIAMOND:
                    return REWARD_IMAGENAME_DIAMOND;

                case REWARD_TYPE_STAMINARECOVER:
                    return REWARD_IMAGENAME_STAMINARECOVER;

                case REWARD_TYPE_THANKS_POINT:
                    return string.Empty;

                case REWARD_TYPE_EP:
                    return REWARD_IMAGENAME_EP;

                case REWARD_TYPE_CONSUME:
                    return GetConsumeIconName();

                case REWARD_TYPE_MEDAL:
                    return REWARD_IMAGENAME_MEDAL;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 消費アイテム名の取得
        /// </summary>
        public string GetConsumeIconName()
        {
            var prizeId = 0;
            var result  = string.Empty;
            // The master lookup happens only when id parses as an integer; otherwise the result
            // stays string.Empty.
            if (int.TryParse(id, out prizeId))
            {
                var consume = Global.ConsumeMasterService.GetConsumeData(prizeId);
                result = consume.GetIconName();
            }
            return result;
        }

        /// <summary>
        /// アトラス(スプライト)パスの取得
        /// </summary>
        public string GetAtlasPath()
        {
            // For example, an "interior" reward becomes INTERIOR_THUMBNAIL at the current
            // ImageSize, while a "peco" reward maps to DEFAULT.
            return AssetBundlePath.GetImagePath (ConvertRewardType(), ImageSize);
        }

        private AssetBundlePath.TYPE ConvertRewardType()
        {
            switch (type)
            {
                case REWARD_TYPE_AVATAR:
                    return AssetBundlePath.TYPE.AVATAR_THUMBNAIL;

                case REWARD_TYPE_INTERIOR:
                    return AssetBundlePath.TYPE.INTERIOR_THUMBNAIL;

                // Recipe and food rewards share the recipe thumbnail type.
                case REWARD_TYPE_RECIPE:
                case REWARD_TYPE_FOOD:
                    return AssetBundlePath.TYPE.RECIPE_THUMBNAIL;

                default:
                    return AssetBundlePath.TYPE.DEFAULT;
            }
        }

        #region 絵柄(SpriteorTexture)の判定

        /// <summary>
        /// Spriteの判定
        /// </summary>
        public bool IsSpriteImage()
        {
            // Covers eight types; none of them overlaps the four in IsTextureImage, and a type
            // found in neither list makes both methods return false.
            return (type == REWARD_TYPE_PECO ||
                    type == REWARD_TYPE_EXP ||
                    type == REWARD_TYPE_DIAMOND ||
                    type == REWARD_TYPE_EP ||
                    type == REWARD_TYPE_STAMINARECOVER ||
                    type == REWARD_TYPE_THANKS_POINT ||
                    type == REWARD_TYPE_CONSUME ||
                    type == REWARD_TYPE_MEDAL);
        }
        
        /// <summary>
        /// WebUrlImageの判定
        /// </summary>
        public bool IsWebImage()
        {
            // Always gives the same answer as IsSpriteImage.
            return IsSpriteImage();
        }
        
        /// <summary>
        /// Textureの判定
        /// </summary>
        public bool IsTextureImage()
        {
            return (type == REWARD_TYPE_AVATAR ||
                    type == REWARD_TYPE_INTERIOR ||
                    type == REWARD_TYPE_RECIPE ||
                    type == REWARD_TYPE_FOOD);
        }

        /// <summary>
        /// アバターの判定
        /// </summary>
        public bool IsAvatar()
        {
            // ItemMaxQuantity uses this, IsInterior and IsConsume to decide which held count to
            // read.
            return (type == REWARD_TYPE_AVATAR);
        }        
        
        /// <summary>
        /// インテリアの判定
        /// </summary>
        public bool IsInterior()
        {
            return (type == REWARD_TYPE_INTERIOR);
        }
        
        /// <summary>
        /// 消費アイテムの判定
        /// </summary>
        public bool IsConsume()
        {
            return (type == REWARD_TYPE_CONSUME);
        }        
        
        /// <summary>
        /// スタミナ回復アイテムの判定
        /// </summary>
        public bool IsStaminaRecover()
        {
            return (type == REWARD_TYPE_STAMINARECOVER);
        }

        /// <summary>
        /// 重複するか判定
        /// </summary>
        public bool IsStackType()
        {
            // This is the sprite set from IsSpriteImage minus medal, so medal rewards are drawn as
            // sprites but do not stack.
            switch (type)
            {
            case REWARD_TYPE_PECO:
            case REWARD_TYPE_EXP:
            case REWARD_TYPE_DIAMOND:
            case REWARD_TYPE_EP:
            case REWARD_TYPE_STAMINARECOVER:
            case REWARD_TYPE_THANKS_POINT:
            case REWARD_TYPE_CONSUME:
                return true;
            }
            return false;
            }
        #endregion
    }
}
