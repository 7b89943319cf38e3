/*
 * Carries the server's account of why a feature raid stopped for the player, along with their role
 * and earned contribution, and turns it into a localized message. Each Is check lowercases type
 * and compares it with one reason constant. The two message builders chain those checks with ep
 * and isOwner to pick a Localization key and pass it to Localization.instance.Get.
 * GetClearedMessage returns an empty string unless the reason is cleared. GetInfoMessage handles
 * the expired and filled reasons, and gives a generic owner or other message for anything else.
 */
using System;
using App.Model.Common;

namespace App.Model.Floor.Events
{
	/**
	 * フィーチャーレイドの継続対象になった時の情報取得用モデル
	 */
    public class FeatureRaidSuspend : ModelBase
    {
        // 終了理由タイプ
        public const string TYPE_TIMEOVER = "timeover";
        public const string TYPE_CLEARED = "cleared";
        public const string TYPE_EXPIRED = "expired";
        public const string TYPE_FILLED = "filled";

        [JsonFx.JsonName("raid_id")]
        public int raidId;
        [JsonFx.JsonName("is_owner")]
        public bool isOwner;
        public string type;
        public int ep;
        /// <summary>サーバ側で組み立てて送られてくるメッセージ</summary>
        public string msg;
        /// <summary>レイドSOSボタンのURL</summary>
        public string url;

        /**
         * 終了理由判定メソッド
         */
        public bool IsTimeOver()
        {
            // Lowercasing first lets "TimeOver" or "TIMEOVER" match. A null type throws
            // NullReferenceException here and in the other three checks.
            return (type.ToLower() == TYPE_TIMEOVER);
        }

        public bool IsCleared()
        {
            return (type.ToLower() == TYPE_CLEARED);
        }

        public bool IsExpired()
        {
            return (type.ToLower() == TYPE_EXPIRED);
        }

        public bool IsFilled()
        {
            return (type.ToLower() == TYPE_FILLED);
        }

	    /**
	     * 報酬があるかどうかを判定
	     * @return true:ある false:ない
	     */
        public bool IsAwardEp()
        {
            // A negative ep also counts as no reward.
            return (ep > 0);
        }

        /**
         * クリア時の専用メッセージを作成する
         * @return クリア時のメッセージ
         */
        public String GetClearedMessage()
        {
            if (!IsCleared()) {
                return string.Empty;
            }

            // クリア時のメッセージ
            string retMessage = string.Empty;
            // The EP check runs before the owner check, so an owner who earned ep gets the shared
            // cleared message rather than the owner variant.
            if (IsAwardEp())
            {
                retMessage = "Floor_FeatureRaid_Suspend_Cleared"; // 討伐完了したのでEPが付与された時
            }
            else if (isOwner)
            {
                retMessage = "Floor_FeatureRaid_Suspend_Cleared_NoEP_Own"; // 討伐完了したがEPはない時(自分が主催者)
            }
            else
            {
                retMessage = "Floor_FeatureRaid_Suspend_Cleared_NoEP_Other"; // 討伐完了したがEPはない時(他プレイヤー主催レイド)
            }
            return Localization.instance.Get(retMessage);
        }

        /**
         * 有効期限切れや定員切れの場合のメッセージを作成する
         * @return 案内メッセージ
         */
        public String GetInfoMessage()
        {
            // 案内メッセージ
            string retMessage = string.Empty;
            // Expired is checked before filled. Timeover and cleared reasons fall to the last two
            // branches, so type "cleared" with isOwner true yields the key
            // Floor_FeatureRaid_Suspend_Own.
            if (IsExpired()) {
                retMessage = "Floor_FeatureRaid_Suspend_Expired"; // （有効期限切れの時）
            } else if (IsFilled()) {
                if (isOwner) {
                    retMessage = "Floor_FeatureRaid_Suspend_Filled_Own"; // 参加人数オーバーで終了した時(自分が主催者)
                } else {
                    retMessage = "Floor_FeatureRaid_Suspend_Filled_Other"; // 参加人数オーバーで終了した時(他プレイヤー主催レイド)
                }
            }  else if (isOwner) {
                retMessage = "Floor_FeatureRaid_Suspend_Own"; // （主催者が挑戦した時）
            } else {
                retMessage = "Floor_FeatureRaid_Suspend_Other"; // （他プレイヤーが挑戦した時）
            }
            return Localization.instance.Get(retMessage);
        }
    }
}
