/*
 * Carries the data returned when a team contest's time ends. It holds a type string and a message,
 * and the two checks classify the type as cleared or expired.
 */
using System;
namespace App.Model.Floor.Events
{
	/// <summary>
	/// チーム競争の時間終了時に返却されるデータ
	/// </summary>
	public class FeatureTeamSuspend : ModelBase
	{

        /// <summary>
        /// クリアフラグ
        /// </summary>
        public const string TYPE_CLEARED = "cleared";

        /// <summary>
        /// 時間切れフラグ
        /// </summary>
        public const string TYPE_EXPIRED = "expired";

        /// <summary>
        /// 時間切れタイプ。遷移先に使われます
        /// </summary>
		public string type = null;
        /// <summary>
        /// メッセージも出す
        /// </summary>
        public string msg;

        public bool IsCleared()
        {
            // Lowercases type before comparing, so "CLEARED" also matches; type starts null and
            // must be set before this is called.
            return type.ToLower() == TYPE_CLEARED;
        }

        public bool IsExpired()
        {
            return type.ToLower() == TYPE_EXPIRED;
        }

        public string GetMessage()
        {
            return msg;
        }
       
	}
}
