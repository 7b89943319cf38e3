/*
 * Stores the items a user's avatar has equipped, one string field per slot, and reaches those
 * fields by item type code. typeColumnMap turns a type code into a field name, and GetParts and
 * ChangeParts read or write that field through getFieledVal and setFieledVal. exclusiveParts lists
 * which types conflict with a given type, clothesRateMap weights clothing types for the dressed
 * check, and a separate flag tracks hat use. GetDefault builds a fixed starter outfit once, based
 * on the own user's gender, and caches it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace App.Model
{
    public class UserAvatar : ModelBase
    {
        /// <summary>
        /// Item type codes used as keys in typeColumnMap, exclusiveParts and clothesRateMap;
        /// GetRootCategory takes their first three characters as the category.
        /// </summary>
        public const string TYPE_HAIR = "20101";
        public const string TYPE_EYEBROW = "20102";
        public const string TYPE_EYE = "20103";
        public const string TYPE_NOSE = "20104";
        public const string TYPE_MOUTH = "20105";
        public const string TYPE_BODY = "20108";
        public const string TYPE_ONEPIECE_1_OLD = "20201";
        public const string TYPE_ONEPIECE_2_OLD = "20202";
        public const string TYPE_KIMONO = "20203";
        public const string TYPE_ONEPIECE = "20204";
        public const string TYPE_KIGURUMI = "20205";
        public const string TYPE_TOPS_OLD = "20301";
        public const string TYPE_TOPS = "20302";
        public const string TYPE_TOPS_HAT = "20303";
        public const string TYPE_BOTTOMS_OLD = "20401";
        public const string TYPE_SKIRT_OLD = "20402";
        public const string TYPE_BOTTOMS = "20403";
        public const string TYPE_SHOES = "20501";
        public const string TYPE_GLASSES = "20601";
        public const string TYPE_ACCESSORY_HAND = "20602";
        public const string TYPE_OLD_ITEM = "20603";
        public const string TYPE_ACCESSORY_HEAD = "20604";
        public const string TYPE_HAT = "20605";
        public const string TYPE_MUFFLER = "20606";
        public const string TYPE_ACCESSORY_EAR = "20607";
        public const string TYPE_FACEART = "20608";
        public const string TYPE_SHOULDER_BAG = "20609";
        public const string TYPE_ACCESSORY_BODY = "20610";
        public const string TYPE_ACCESSORY_BACK = "20611";
        public const string TYPE_EFFECT = "20612";
        public const string TYPE_UMBRELLA = "20613";
        public const string TYPE_ITEM = "20614";
        public const string TYPE_ACCESSORY_FACE = "20615";
        public const string TYPE_HAT_EXTENTION = "20616";

        /// <summary>
        /// Root categories are three-character prefixes of type codes, e.g. "20403" falls under
        /// CATEGORY_BOTTOMS.
        /// </summary>
        public const string CATEGORY_FULL = "202";
        public const string CATEGORY_TOPS = "203";
        public const string CATEGORY_BOTTOMS = "204";

        /// <summary>
        /// 服カテゴリー判定用 レイヤー被り有り
        /// TYPE_ONEPIECE_1_OLD = 20201		/* ワンピース１（古い物。2014/11/5のメンテで破棄）		*/
        /// TYPE_ONEPIECE_2_OLD = 20202		/* ワンピース２（古い物。2014/11/5のメンテで破棄）	 	*/
        /// TYPE_KIMONO			= 20203		/* 和装											  	*/
        /// TYPE_ONEPIECE		= 20204		/* ワンピース									  	*/
        /// </summary>
        public const int CLOTHES_RATE_MAX = 3;
        /// <summary>
        /// 服カテゴリー判定用 レイヤー被り有り
        /// TYPE_TOPS_OLD	= 20301			/* トップス（古い物。2014/11/5のメンテで破棄）			*/
        /// TYPE_TOPS		= 20302			/* トップス										*/
        /// TYPE_BOTTOMS_OLD = 20401		/*ボトムス（古い物。2014/11/5のメンテで破棄） 			*/
        /// TYPE_SKIRT_OLD	= 20402			/* スカート（古い物。2014/11/5のメンテで破棄）			*/
        /// TYPE_BOTTOMS	= 20403			/* ボトムス										*/
        /// TYPE_SHOES		= 20501			/* 靴											*/
        /// </summary>
        public const int CLOTHES_RATE_TWO = 2;
        /// <summary>
        /// 服カテゴリー判定用 レイヤー被り無し
        /// TYPE_BODY = 20108                アバター素体
        /// </summary>
        public const int CLOTHES_RATE_ONE = 1;

        /// <summary>
        /// Each slot holds one equipped item id, with null or empty meaning the slot is unused;
        /// most slots are reached by name through typeColumnMap.
        /// </summary>
        public string hair;
        public string eyebrow;
        public string eye;
        public string nose;
        public string mouth;
        public string body;
        public string onepiece;
        /// <summary>
        /// No type code in typeColumnMap maps to this field, so GetParts and ChangeParts cannot
        /// reach it; isUseFullCloth reads it directly.
        /// </summary>
        public string onepiece2;
        public string kimono;
        public string top;
        public string bottom;
        public string skirt;
        public string shoes;
        public string effect;
        public string hand_accessory;
        public string belonging;
        public string head_accessory;
        public string hat;
        public string muffler;
        public string pierce;
        public string face_art;
        public string shoulder_bag;
        public string body_accessory;
        public string tail;
        public string face_accessory;
        /// <summary>
        /// いらないパーツですがマスターデータから来てしまうので仕方なく
        /// </summary>
        public string umbrella;
        public string one_piece;
        public string tops;
        public string bottoms;
        public string item;
        /// <summary>
        /// 20615  メガネみたいな顔アクセサリー用
        /// </summary>
        public string face_accessory2;
        public string kigurumi;
        public string tops_hat;
        public string hat_extention;

        public byte[] FullCaptureBytes;
        public byte[] FaceCaptureBytes;

        // 20120219 追加
        public Dictionary<string, Dictionary<string, string>> image_url;

        // 2012/ 04/ 04 アイテム裏反転テクスチャ対応
        public string need_use_reverse_texture;
        // 2012/ 04/ 04 アイテム裏反転テクスチャ対応 ここまで

        public int[] reverseItemIds;

        /// <summary>
        /// Flag maintained only by SetIsUseHat and ReverseIsUseHat; it is separate from the
        /// IsUseHat property, which reads the equipped fields.
        /// </summary>
        protected bool isUseHat = false;

        /// <summary>
        /// 所有するアバターのレアリティリスト
        /// </summary>
        public List<AvatarRarity> rarity = new List<AvatarRarity>();
        
        /// <summary>
        /// The two old one-piece codes both map to "onepiece", and TYPE_GLASSES maps to
        /// face_accessory while TYPE_ACCESSORY_FACE maps to face_accessory2. The values must match
        /// field names exactly, since they are looked up by name.
        /// </summary>
        protected Dictionary<string, string> typeColumnMap = new Dictionary<string, string>()
        {
            { TYPE_HAIR, "hair" },
            { TYPE_EYEBROW, "eyebrow" },
            { TYPE_EYE, "eye" },
            { TYPE_NOSE, "nose" },
            { TYPE_MOUTH, "mouth" },
            { TYPE_BODY, "body" },
            { TYPE_ONEPIECE_1_OLD, "onepiece" },
            { TYPE_ONEPIECE_2_OLD, "onepiece" },
            { TYPE_KIMONO, "kimono" },
            { TYPE_ONEPIECE, "one_piece" },
            { TYPE_KIGURUMI, "kigurumi" },
            { TYPE_TOPS_OLD, "top" },
            { TYPE_TOPS, "tops" },
            { TYPE_TOPS_HAT, "tops_hat" },
            { TYPE_BOTTOMS_OLD, "bottom" },
            { TYPE_SKIRT_OLD, "skirt" },
            { TYPE_BOTTOMS, "bottoms" },
            { TYPE_SHOES, "shoes" },
            { TYPE_GLASSES, "face_accessory" },
            { TYPE_ACCESSORY_HAND, "hand_accessory" },
            { TYPE_OLD_ITEM, "belonging" },
            { TYPE_ACCESSORY_HEAD, "head_accessory" },
            { TYPE_HAT, "hat" },
            { TYPE_HAT_EXTENTION, "hat_extention" },
            { TYPE_MUFFLER, "muffler" },
            { TYPE_ACCESSORY_EAR, "pierce" },
            { TYPE_FACEART, "face_art" },            
            { TYPE_SHOULDER_BAG, "shoulder_bag" },
            { TYPE_ACCESSORY_BODY, "body_accessory" },
            { TYPE_ACCESSORY_BACK, "tail" },
            { TYPE_EFFECT, "effect" },
            { TYPE_UMBRELLA, "umbrella" },
            { TYPE_ITEM, "item" },
            { TYPE_ACCESSORY_FACE, "face_accessory2" },
        };

        /// <summary>
        /// For each type, the types that cannot be worn at the same time. The lists are not all
        /// symmetric, and types without an entry have no conflicts.
        /// </summary>
        protected Dictionary<string, List<string>> exclusiveParts = new Dictionary<string, List<string>>()
        {
            {TYPE_ONEPIECE_1_OLD,    new List<string>(){ TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_TOPS_OLD, TYPE_BOTTOMS_OLD, TYPE_SKIRT_OLD, TYPE_ONEPIECE, TYPE_TOPS, TYPE_BOTTOMS, TYPE_KIGURUMI, TYPE_TOPS_HAT} }, // 20201
            {TYPE_ONEPIECE_2_OLD,    new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_KIMONO, TYPE_TOPS_OLD, TYPE_BOTTOMS_OLD, TYPE_SKIRT_OLD, TYPE_ONEPIECE, TYPE_TOPS, TYPE_BOTTOMS, TYPE_KIGURUMI, TYPE_TOPS_HAT} }, // 20202
            {TYPE_KIMONO,            new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_TOPS_OLD, TYPE_BOTTOMS_OLD, TYPE_SKIRT_OLD, TYPE_ONEPIECE, TYPE_TOPS, TYPE_BOTTOMS, TYPE_KIGURUMI, TYPE_TOPS_HAT} }, // 20203
            {TYPE_TOPS_OLD,          new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_ONEPIECE, TYPE_TOPS, TYPE_KIGURUMI, TYPE_TOPS_HAT} }, // 20301
            {TYPE_BOTTOMS_OLD,       new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_SKIRT_OLD, TYPE_ONEPIECE, TYPE_BOTTOMS, TYPE_KIGURUMI} }, // 20401
            {TYPE_SKIRT_OLD,         new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_BOTTOMS_OLD, TYPE_ONEPIECE, TYPE_BOTTOMS, TYPE_KIGURUMI} }, // 20402            
            {TYPE_ONEPIECE,          new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_TOPS_OLD, TYPE_BOTTOMS_OLD, TYPE_SKIRT_OLD, TYPE_TOPS, TYPE_BOTTOMS, TYPE_KIGURUMI, TYPE_TOPS_HAT} }, // 20204
            {TYPE_KIGURUMI,          new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_TOPS_OLD, TYPE_BOTTOMS_OLD, TYPE_SKIRT_OLD, TYPE_HAT, TYPE_ONEPIECE, TYPE_TOPS, TYPE_BOTTOMS, TYPE_TOPS_HAT, TYPE_SHOES} }, // 20205
            {TYPE_TOPS,              new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_TOPS_OLD, TYPE_ONEPIECE, TYPE_KIGURUMI, TYPE_TOPS_HAT} }, // 20302
            {TYPE_TOPS_HAT,          new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_TOPS_OLD, TYPE_HAT, TYPE_ONEPIECE, TYPE_TOPS, TYPE_KIGURUMI} }, // 20303            
            {TYPE_BOTTOMS,           new List<string>(){ TYPE_ONEPIECE_1_OLD, TYPE_ONEPIECE_2_OLD, TYPE_KIMONO, TYPE_BOTTOMS_OLD, TYPE_SKIRT_OLD, TYPE_ONEPIECE, TYPE_KIGURUMI} }, // 20403
            {TYPE_SHOES,            new List<string>(){ TYPE_KIGURUMI} }, // 20501
            {TYPE_HAT,              new List<string>(){ TYPE_KIGURUMI, TYPE_TOPS_HAT, TYPE_HAT_EXTENTION, TYPE_ACCESSORY_HEAD} }, // 20605            
            { TYPE_HAT_EXTENTION,   new List<string>(){ TYPE_HAT, TYPE_TOPS_HAT, TYPE_KIGURUMI } }, // 20616
            {TYPE_ACCESSORY_HEAD,    new List<string>(){ TYPE_HAT} },
        };

        /// <summary>
        /// Dressed-check weights: full-body items count 2, the kigurumi counts 3, and separates and
        /// shoes count 1 each.
        /// </summary>
        protected Dictionary<string, int> clothesRateMap = new Dictionary<string, int>()
        {
            { TYPE_ONEPIECE_1_OLD, 2 },
            { TYPE_ONEPIECE_2_OLD, 2 },
            { TYPE_KIMONO, 2 },
            { TYPE_ONEPIECE, 2 },
            { TYPE_KIGURUMI, 3 },
            
            { TYPE_TOPS_OLD,  1 },
            { TYPE_TOPS,      1 },
            { TYPE_TOPS_HAT,  1 },
            { TYPE_BOTTOMS_OLD, 1 },
            { TYPE_SKIRT_OLD, 1 },
            { TYPE_BOTTOMS,   1 },
            { TYPE_SHOES,     1 },
        };
        /// <summary>
        /// Cache for GetDefault, built on its first call.
        /// </summary>
        protected UserAvatar defaultAvatar;

                
        // ==============================
        // JSON用メソッド
        // ==============================
        public static string GetRootCategory(string type)
        {
            // TYPE_TOPS_HAT is treated as a full-body item ("202") even though its prefix is
            // "203".
            if (type == TYPE_TOPS_HAT)
            {
                return CATEGORY_FULL;
            }

            // type must have at least three characters, otherwise ToCharArray throws.
            return new string(type.ToCharArray(0, 3));
        }

        public bool IsUseHat
        {
            get
            {
                // True when either the hat slot or the tops-with-hat slot holds an item.
                return !string.IsNullOrEmpty(GetParts(TYPE_HAT)) || !string.IsNullOrEmpty(GetParts(TYPE_TOPS_HAT));
            }
        }

        public string GetParts(string type)
        {
            string target = string.Empty;
            // An unknown type logs a warning and yields an empty string; the as-cast yields null
            // when the field value is null or not a string.
            if (this.typeColumnMap.TryGetValue(type, out target))
            {
                return this.getFieledVal(target) as string;
            }
            Debug.LogWarning(string.Format("Undefined Type {0}",type));
            return string.Empty;
        }

        public void ChangeParts(string type, string itemId)
        {
            string target = string.Empty;
            // An unknown type is logged and ignored, leaving every field unchanged.
            if (this.typeColumnMap.TryGetValue(type, out target))
            {
                this.setFieledVal(target, itemId);
                return;
            }
            Debug.LogWarning(string.Format("Undefined Type {0}, value = {1}", type, itemId));
        }

        public bool ExistsParts(string type)
        {
            string parts = GetParts(type);            
            // Null and empty both count as not equipped.
            return !string.IsNullOrEmpty(parts);
        }

        public List<string> GetPartsList()
        {
            List<string> result = new List<string>();
            // Walks the map in its enumeration order and collects only non-empty item ids.
            foreach (string type in this.typeColumnMap.Keys)
            {
                string parts = GetParts(type);
                if(!string.IsNullOrEmpty(parts))
                {
                    result.Add(parts);
                }
            }
            return result;
        }

        public bool IsSatisfiedClothes()
        {
            int total = 0;
            // Weights of the equipped types are added one at a time, and the check returns true as
            // soon as the total equals exactly 3, e.g. tops + bottoms + shoes, one-piece + shoes,
            // or a kigurumi alone; a total that passes 3 without landing on it does not count.
            foreach (string type in this.clothesRateMap.Keys )
            {
                if (this.ExistsParts(type))
                {
                    total += this.clothesRateMap[type]; 
                    if(total == CLOTHES_RATE_MAX)
                    {
                        return true;
                    }
                }
            }
            return false;
        }        

        public bool TryGetExclusiveTypes(string type, out List<string> exclusiveParts)
        {
            // The out list is the table's own List instance, so changing it changes the conflict
            // rules for every later call on this avatar; types without an entry return false with
            // a null list.
            return this.exclusiveParts.TryGetValue(type, out exclusiveParts);
        }

        public bool isUseFullCloth()
        {
            // Concatenation treats null as empty, so this is true when any of the five full-body
            // slots is set.
            return !(string.IsNullOrEmpty(onepiece + onepiece2 + kimono + one_piece + kigurumi));
        }

        public void SetIsUseHat(string type)
        {
            // When the flag is clear, it is set only by TYPE_HAT; when set, only
            // TYPE_ACCESSORY_HEAD clears it, matching the hat/head-accessory conflict in
            // exclusiveParts.
            if (!isUseHat) {
                isUseHat = (type == UserAvatar.TYPE_HAT);
            }
            else {
                if(isUseHat && type == UserAvatar.TYPE_ACCESSORY_HEAD){
                    isUseHat = false;
                }
            }
        }

        public void ReverseIsUseHat(string type)
        {
            if (isUseHat) {
                // Clears the flag only when the type is TYPE_HAT; any other type leaves it as is.
                isUseHat = !(type == TYPE_HAT);
            }
        }

        public bool CanShowHair()
        {
            // Hair is shown only when both the hat extension and kigurumi slots are empty.
            return String.IsNullOrEmpty(hat_extention + kigurumi);
        }

        // ==============================
        // パブリックメソッド
        // ==============================
        /// <summary>
        /// リバース指定のあったテクスチャか
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public bool isNeedReverse(int itemId)
        {
            // Linear scan; a null or empty id array gives false.
            if (this.reverseItemIds != null && this.reverseItemIds.Length > 0)
            {
                foreach (int reverseItemId in this.reverseItemIds)
                {
                    if (reverseItemId == itemId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 単純コピー
        /// </summary>
        /// <returns></returns>
        public UserAvatar SimpleCopy()
        {
            // MemberwiseClone is shallow, so the maps, arrays, rarity list and cached default
            // avatar are shared with the original.
            return this.MemberwiseClone() as UserAvatar;
        }

        /// <summary>
        /// スキンカラー、目カラー、髪カラー以外のパーツを取得する。
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetSaveParams()
        {
            // Keys are field names, not type codes, and only non-empty slots are included.
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in this.typeColumnMap)
            {
                string key   = pair.Value;
                string value = GetParts(pair.Key);
                if (!string.IsNullOrEmpty(value))
                {
                    // Both old one-piece codes resolve to the same "onepiece" key, so without this
                    // check Add would throw on the second one.
                    if (!result.ContainsKey(key))
                    {
                        result.Add(key, value);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 初期アバターを取得する
        /// </summary>
        /// <returns>初期アバター</returns>
        public UserAvatar GetDefault()
        {
            // Built once and cached, so a later change of the own user's gender does not affect
            // the cached avatar.
            if (this.defaultAvatar == null)
            {
                this.defaultAvatar = new UserAvatar();
                // Gender comes from the own user, not from the user this avatar belongs to. The
                // comparison is exact and case-sensitive, unlike User.isMale, so any other value
                // gets the second outfit.
                if (Global.UserService.OwnUser.gender == User.GENDER_MALE)
                {
                    this.defaultAvatar.hair = "63";
                    this.defaultAvatar.eyebrow = "132";
                    this.defaultAvatar.eye = "98";
                    this.defaultAvatar.nose = "148";
                    this.defaultAvatar.mouth = "161";
                    this.defaultAvatar.top = "629";
                    this.defaultAvatar.bottom = "631";
                    this.defaultAvatar.shoes = "550";
                }
                else
                {
                    this.defaultAvatar.hair = "20";
                    this.defaultAvatar.eyebrow = "132";
                    this.defaultAvatar.eye = "98";
                    this.defaultAvatar.nose = "148";
                    this.defaultAvatar.mouth = "161";
                    this.defaultAvatar.top = "630";
                    this.defaultAvatar.skirt = "632";
                    this.defaultAvatar.shoes = "550";
                }
            }

            return this.defaultAvatar;
        }

        public bool IsWoreRareAvatar()
        {
            // True when at least one rarity entry is present; a null list gives false.
            return (this.rarity != null && this.rarity.Count > 0) ? true : false;
        }

    }
}
