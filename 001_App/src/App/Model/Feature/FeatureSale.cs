/*
 * Holds one feature's settings as read from JSON, with JsonFx JsonName attributes mapping the
 * snake_case keys onto camelCase fields, and derives simple flags from them. GetFeatureType turns
 * the type string into a FeatureType, and CheckType compares against that result, so both share
 * the same fallback to recipe. The other helpers treat zero or empty values as absent.
 */
namespace App.Model.Feature
{
    public class FeatureSale
    {
        public int feature_id;
        public string type;
        [JsonFx.JsonName("is_join")]
        public bool isJoin;
        [JsonFx.JsonName("background_name")]
        public string backgroundName;
        [JsonFx.JsonName("table_name")]
        public string tableName;
        [JsonFx.JsonName("addDamage")]
        public bool addDamage;
        [JsonFx.JsonName("bgm_no")]
        public int bgmNo;
        [JsonFx.JsonName("team_id")]
        public int teamId;
        [JsonFx.JsonName("bonus_item_value")]
        public float bonusItemValue;
        [JsonFx.JsonName("bonus_item_labael")]
        public string bonusItemLabel;
        [JsonFx.JsonName("rule_url")]
        public string ruleUrl;
        [JsonFx.JsonName("panel_ep")]
        public int panelEp;
        [JsonFx.JsonName("show_panel")]
        public bool showPanel;
        [JsonFx.JsonName("raid_id")]
        public int raidId;
        [JsonFx.JsonName("raid_title")]
        public string raidTitle;
        [JsonFx.JsonName("raid_can_sos")]
        public bool raidCanSos;

        public FeatureType GetFeatureType()
        {
            // A null type, or any string other than "raid" or "castle", falls through to recipe.
            // Matching is case-sensitive, so "Castle" also returns recipe.
            if (type != null)
            {
                switch (type)
                {
                    case "raid" :
                        return FeatureType.raid;
                    case "castle" :
                        return FeatureType.castle;
                }
            }
            return FeatureType.recipe;
        }

        public bool CheckType(FeatureType type){

            return type == GetFeatureType();
        }

        public bool isJoinTeam()
        {
            // A teamId of 0 means no team; any other value, negative ones too, counts as joined.
            return !(teamId == 0);
        }
        
        // BGMあり
        public bool HasBgm()
        {
            return bgmNo > 0;
        }

        public bool HasBonusItemInfo()
        {
            // Both the label and the rule URL must be non-empty, so a null or "" in either one
            // gives false.
            return !string.IsNullOrEmpty(bonusItemLabel) && !string.IsNullOrEmpty(ruleUrl);
        }
    }
}
