/*
 * Holds one dish's master data and derives display values from it. The category number selects a
 * short English key, which builds the icon sprite name. It also selects a text color and a
 * background color from two lookup tables, and both fall back to white for unknown categories. The
 * learning_type string classifies the dish. Set copies a FoodMaster record in and computes
 * learning_exp through the master.
 */
using UnityEngine;

namespace App.Model
{
    /// <summary>
    /// 料理の単体情報のマスターデータ
    /// </summary>
    public class Food : ModelBase
    {
        public const int COOK_TYPE_GRILL = 1;
        public const int COOK_TYPE_BOIL = 2;
        public const int COOK_TYPE_POT = 3;
        public const int COOK_TYPE_BLEND = 4;
        public const int COOK_TYPE_BRAISE = 5;
        public const int COOK_TYPE_DECORATE = 6;
        public const int COOK_TYPE_COLD = 7;
        public const int COOK_TYPE_ETC = 99;
        public const int CATEGORY_JPN = 1;
        public const int CATEGORY_WEST = 2;
        public const int CATEGORY_CHINA = 3;
        public const int CATEGORY_ITALY = 4;
        public const int CATEGORY_FRENCH = 5;
        public const int CATEGORY_ASIAN = 6;
        public const int CATEGORY_CAFFE = 7;
        /// <summary>
        /// Zero covers every category and maps to "all" in CategoryStr, but it has no entry in
        /// either color table.
        /// </summary>
        public const int CATEGORY_ALL = 0;

        /// <summary>
        /// Codes in the 90s appear in neither color table nor CategoryStr, so they get white colors
        /// and an empty key.
        /// </summary>
        public const int CATEGORY_RECOMMEND = 91;
        public const int CATEGORY_BONUS_FOOD = 92;
        public const int CATEGORY_RECIPE_PANEL = 93;
        public const int CATEGORY_ICEBOX_AVAILABLE = 94;

        public const int CATEGORY_MAX = 10;
        public const string LEARNING_TYPE_NORMAL = "normal";
        public const string LEARNING_TYPE_OPEN = "open";
        public const string LEARNING_TYPE_SECRET = "secret";
        private const string LEARNING_TYPE_SPARK = "spark";
        private const string LEARNING_TYPE_OTHER = "other";
        public int food_id;
        public string name;
        public int rank;
        public int category;
        public string learning_type;
        public int peco;
        public int unlock_level;
        public string comment;
        public int learning_exp;
        public string category_name;

        // 文言カラー
        private readonly System.Collections.Generic.Dictionary<int, Color> categoryColor = new System.Collections.Generic.Dictionary<int, Color>()
        {
            {1, new Color(0.4117647f, 0.6392157f, 0.96862745f, 1f)},
            {2, new Color(0.96862745f, 0.34117648f, 0.25882354f, 1f)},
            {3, new Color(0.93333334f, 0.63529414f, 0.11372549f, 1f)},
            {4, new Color(0.37254903f, 0.76862746f, 0.5568628f, 1f)},
            {5, new Color(0.69411767f, 0.38039216f, 0.11764706f, 1f)},
            {6, new Color(0.70980394f, 0.36862746f, 0.8901961f, 1f)},
            {7, new Color(0.52156866f, 0.38039216f, 0.38431373f, 1f)}
        };

        // 背景色
        private readonly System.Collections.Generic.Dictionary<int, Color> categoryBgColor = new System.Collections.Generic.Dictionary<int, Color>()
        {
            {1, new Color(0.59607846f, 0.7490196f, 0.98039216f)},
            {2, new Color(1f, 0.59607846f, 0.627451f)},
            {3, new Color(1f, 0.8f, 0.4627451f)},
            {4, new Color(0.59607846f, 0.8666667f, 0.7019608f)},
            {5, new Color(0.81960785f, 0.59607846f, 0.28627452f)},
            {6, new Color(0.7882353f, 0.5411765f, 0.92156863f)},
            {7, new Color(0.61960787f, 0.5058824f, 0.50980395f)}
        };

        /// <summary>
        /// 料理ジャンルの文字列
        /// </summary>
        /// <value>The category string.</value>
        public string CategoryStr
        {
            get
            {
                // Unknown codes, including the 90s ones, yield an empty string instead of
                // throwing.
                switch (this.category)
                {
                    case CATEGORY_ALL:
                        return "all";
                    case CATEGORY_JPN:
                        return "japan";
                    case CATEGORY_WEST:
                        return "western";
                    case CATEGORY_CHINA:
                        return "china";
                    case CATEGORY_ITALY:
                        return "italy";
                    case CATEGORY_FRENCH:
                        return "french";
                    case CATEGORY_ASIAN:
                        return "asian";
                    case CATEGORY_CAFFE:
                        return "cafe";
                    default:
                        return string.Empty;
                }
            }
            
        }

        /// <summary>
        /// 成長型かどうか
        /// </summary>
        /// <value><c>true</c> if this instance is growth; otherwise, <c>false</c>.</value>
        public bool IsGrowth
        {
            // An open or secret type counts as growth; normal, other and any unknown string do
            // not.
            get { return this.IsOpen || this.IsSecret; }
        }

        /// <summary>
        /// オープン型かどうか
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        public bool IsOpen
        {
            // Uses an exact, case-sensitive match, so a null learning_type gives false.
            get { return this.learning_type == LEARNING_TYPE_OPEN; }
        }

        /// <summary>
        /// シークレット型かどうか
        /// </summary>
        /// <value><c>true</c> if this instance is secret; otherwise, <c>false</c>.</value>
        public bool IsSecret
        {
            get { return this.learning_type == LEARNING_TYPE_SECRET; }
        }

        /// <summary>
        /// その他かどうか
        /// </summary>
        /// <value><c>true</c> if this instance is other; otherwise, <c>false</c>.</value>
        public bool IsOther
        {
            get { return this.learning_type == LEARNING_TYPE_OTHER; }
        }

        /// <summary>
        /// 猫アイコンのスプライト名を取得
        /// </summary>
        /// <value>The sprite.</value>
        public string CategorySprite
        {
            get { return this.GetCategorySpriteName(); }
        }

        /// <summary>
        /// 料理のカテゴリ別スプライト名を取得
        /// </summary>
        /// <returns>The category sprite name.</returns>
        public string GetCategorySpriteName()
        {
            // For example, category 2 gives "reb_icon_western", and an unknown category gives
            // "reb_icon_" with nothing after it.
            return string.Format("reb_icon_{0}", this.CategoryStr);
        }

        /// <summary>
        /// 文言カラー
        /// </summary>
        public Color GetCategoryColor()
        {
            Color color;
            // TryGetValue avoids throwing for category 0 and for codes above 7; those fall back to
            // opaque white.
            if (categoryColor.TryGetValue(this.category, out color))
            {
                return color;
            }
            return new Color(1f, 1f, 1f, 1f);
        }

        /// <summary>
        /// 背景色
        /// </summary>
        public Color GetCategoryBgColor()
        {
            Color color;
            // Uses the same fallback as the text color. The background entries use the Color
            // constructor without alpha, which makes them opaque.
            if (categoryBgColor.TryGetValue(this.category, out color))
            {
                return color;
            }
            return new Color(1f, 1f, 1f, 1f);
        }

        /// <summary>
        /// マスターを設定
        /// </summary>
        /// <param name="foodMaster">Food master.</param>
        public void Set(App.Model.Master.FoodMaster foodMaster)
        {
            // Overwrites every data field from the master, so foodMaster must be non-null.
            // learning_exp is computed by getNumExpByRecipeGet instead of being copied.
            this.food_id = foodMaster.food_id;
            this.name = foodMaster.name;
            this.rank = foodMaster.rank;
            this.category = foodMaster.category;
            this.learning_type = foodMaster.learning_type;
            this.peco = foodMaster.peco;
            this.unlock_level = foodMaster.unlock_level;
            this.comment = foodMaster.comment;
            this.learning_exp = foodMaster.getNumExpByRecipeGet();
            this.category_name = foodMaster.category_name;
        }
    }
}
