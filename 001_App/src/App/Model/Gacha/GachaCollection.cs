/*
 * Describes one content item a gacha can yield: its ids, a rarity string, a content type string
 * and several flags. The predicates compare those strings against private constants. Lookup
 * dictionaries turn a rarity into a number for ranking and into an icon sprite name. Other lookups
 * turn a content type into a display label and a scene name. When a lookup finds no entry, the
 * method returns an empty string.
 */
using System.Collections.Generic;

namespace App.Model.Gacha
{
    /// <summary>
    /// １つのガチャで発生する内容ごとに、個別に管理するためのデータ
    /// </summary>
    public class GachaCollection : ModelBase
    {
        /// <summary>
        /// 個数
        /// </summary>
        public int      amount { set; get; }

        /// <summary>
        /// 出た印を判別する定数
        /// </summary>
        private const int GET_CONTENT_HAS = 1;

        /// <summary>
        /// 内容タイプ定数
        /// Chestのscreenchangerから参照される
        /// </summary>
        private const string CONTENT_TYPE_AVATAR    = "avatar";
        private const string CONTENT_TYPE_INTERIOR  = "interior";
        private const string CONTENT_TYPE_RECIPE    = "recipe";
        /// <summary>
        /// Food has no entry in the label or scene tables, so those lookups give empty strings for
        /// food content.
        /// </summary>
        private const string CONTENT_TYPE_FOOD      = "food";

        /// <summary>
        /// 内容タイプ表示文言定数
        /// </summary>
        private const string CONTENT_TYPE_AVATAR_STR    = "アバター";
        private const string CONTENT_TYPE_INTERIOR_STR  = "インテリア";
        private const string CONTENT_TYPE_RECIPE_STR  = "レシピ";

        /// <summary>
        /// 通常/企画定数
        /// </summary>
        private const string TYPE_NORMAL     = "normal";
        private const string TYPE_INCENTIVE  = "incentive";

        /// <summary>
        /// レアリティの定数
        /// </summary>
        private const string RARITY_NORMAL     = "normal";
        private const string RARITY_RARE       = "rare";
        private const string RARITY_SUPER      = "super";
        private const string RARITY_SSUPER      = "ssuper";

        /// <summary>
        /// レアリティ判別比較用数値
        /// </summary>
        private const int RARITY_NORMAL_NUM     = 1;
        private const int RARITY_RARE_NUM       = 2;
        private const int RARITY_SUPER_NUM      = 3;
        private const int RARITY_SSUPER_NUM      = 4;

        /// <summary>
        /// レアリティアイコン用スプライト定数
        /// </summary>
        private const string RARITY_SPRITE_NAME_RARE        = "label_even";
        /// <summary>
        /// Only rare and super map to sprites, so normal and ssuper items get empty sprite names.
        /// </summary>
        private const string RARITY_SPRITE_NAME_SUPER       = "label_gentei_item";

        /// <summary>
        /// レアリティ判別比較用リスト
        /// </summary>
        public Dictionary<string, int>  RarityList        = new Dictionary<string, int>()
                        {{RARITY_NORMAL, RARITY_NORMAL_NUM},
                         {RARITY_RARE, RARITY_RARE_NUM},
                         {RARITY_SUPER, RARITY_SUPER_NUM},
                         {RARITY_SSUPER, RARITY_SSUPER_NUM}};
        /// <summary>
        /// レアリティアイコン用スプライトマッピングリスト
        /// </summary>
        public Dictionary<int, string>  RarityIconSpriteNameList        = new Dictionary<int, string>()
                        {{RARITY_RARE_NUM, RARITY_SPRITE_NAME_RARE},
                         {RARITY_SUPER_NUM, RARITY_SPRITE_NAME_SUPER}
                         };
        /// <summary>
        /// 内容タイプ表示文言用マッピングリスト
        /// </summary>
        public Dictionary<string, string>  ContentTypeNameList        = new Dictionary<string, string>()
                        {{CONTENT_TYPE_AVATAR, CONTENT_TYPE_AVATAR_STR},
                         {CONTENT_TYPE_INTERIOR, CONTENT_TYPE_INTERIOR_STR},
                         {CONTENT_TYPE_RECIPE, CONTENT_TYPE_RECIPE_STR}};
        /// <summary>
        /// 内容タイプ表示シーンリンク用マッピングリスト
        /// </summary>
        public Dictionary<string, string>  ContentTypeSceneList        = new Dictionary<string, string>()
                        {{CONTENT_TYPE_AVATAR, "Closet"},
                         {CONTENT_TYPE_INTERIOR, "DecoRoomEdit"},
                         {CONTENT_TYPE_RECIPE, "Recipe"}};

        public int      gachaId;
        public string   type;
        public int      contentIndex;
        public int      contentId;
        public string   rarity;
        public string   contentType;
        public bool     isGot;
        public string   name;
        public int      compose;
        public bool     isPresent;
        public bool     in_recipe_event_term;


        /// <summary>
        /// 内容がアバターかどうか
        /// </summary>
        public bool isAvatar() {
            // Uses an exact, case-sensitive match; a null contentType gives false.
            return ( contentType != null && contentType == CONTENT_TYPE_AVATAR );
        }
        /// <summary>
        /// 内容がインテリアかどうか
        /// </summary>
        public bool isInterior() {
            return ( contentType != null && contentType == CONTENT_TYPE_INTERIOR );
        }
        /// <summary>
        /// 内容がレシピかどうか
        /// </summary>
        public bool isRecipe() {
            return ( contentType != null && contentType == CONTENT_TYPE_RECIPE );
        }
        /// <summary>
        /// 内容が食材かどうか
        /// </summary>
        public bool isFood() {
            return ( contentType != null && contentType == CONTENT_TYPE_FOOD );
        }

        
        /// <summary>
        /// インセンティブガチャかどうか
        /// </summary>
        /// <returns></returns>
        public bool isInsentive()
        {
            // Only the exact string "incentive" counts; a null type gives false.
            return ( type == TYPE_INCENTIVE );
        }
        
        /// <summary>
        /// レアリティが通常かどうか
        /// </summary>
        public bool isNormal() {
            return ( !string.IsNullOrEmpty(rarity) && rarity == RARITY_NORMAL );
        }
        /// <summary>
        /// レアリティがレアかどうか
        /// </summary>
        public  bool isRare() {
            return ( !string.IsNullOrEmpty(rarity) && rarity == RARITY_RARE );
        }
        /// <summary>
        /// レアリティが超レアかどうか
        /// </summary>
        public  bool isSuper() {
            return ( !string.IsNullOrEmpty(rarity) && rarity == RARITY_SUPER );
        }
        /// <summary>
        /// レアリティが超レアかどうか
        /// </summary>
        public  bool isSsuper() {
            return ( !string.IsNullOrEmpty(rarity) && rarity == RARITY_SSUPER );
        }
        
        /// <summary>
        /// レアリティがレアリティ定数以上かどうか
        /// インセンティブガチャの告知は確定ポである物は含まれない
        /// </summary>
        public bool isRareAbove() {
            // Rare, super and ssuper pass because their rank is 2 or more. Normal, unknown strings
            // and null fail, and the null test also keeps ContainsKey from throwing.
            return ( rarity != null && RarityList.ContainsKey( rarity ) && RarityList[rarity] >= RARITY_RARE_NUM );
        }
        /// <summary>
        /// レアリティのアイコン用スプライト名称を返す
        /// </summary>
        public string getRarityIconSpriteName()
        {
            string sprite = string.Empty;
            if ( isRareAbove() ) {
                // For example, "super" ranks 3 and maps to label_gentei_item. "ssuper" ranks 4 but
                // has no sprite entry, so the result stays empty.
                int num = RarityList[rarity];
                if ( RarityIconSpriteNameList.ContainsKey( num ) ) {
                    sprite = RarityIconSpriteNameList[num];
                }
            }
            return sprite;
        }
        /// <summary>
        /// 内容のタイプ名称を返す
        /// </summary>
        public string getContentTypeName()
        {
            string name = string.Empty;
            // contentType must be non-null here, because Dictionary.ContainsKey rejects a null
            // key.
            if ( ContentTypeNameList.ContainsKey( contentType ) ) {
                name = ContentTypeNameList[contentType];
            }
            return name;
        }
        /// <summary>
        /// 内容のシーン名称を返す
        /// </summary>
        public string getContentSceneName()
        {
            string name = string.Empty;
            // For example, avatar gives Closet, interior gives DecoRoomEdit and recipe gives
            // Recipe. The same non-null rule applies as in getContentTypeName.
            if ( ContentTypeSceneList.ContainsKey( contentType ) ) {
                name = ContentTypeSceneList[contentType];
            }
            return name;
        }

        /// <summary>
        /// レシピが作成期間中かどうか
        /// </summary>
        public bool IsInRecipeEvent() {
            return in_recipe_event_term;
        }

        /// <summary>
        /// 作成可能レシピかどうか
        /// </summary>
        public bool isRecipeComposed() {
            // True only for recipe content with a positive compose count; a compose of 0 or less
            // gives false.
            return ( isRecipe() && compose > 0 );
        }
    }
}
