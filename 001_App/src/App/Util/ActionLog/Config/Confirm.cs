/*
 * Builds the "config::confirm" action log for a permission confirm screen, setting the screen
 * type, the user's answer and a reason as parameters through SetParam.
 */
using UnityEngine;

namespace App.Util.ActionLog.Config
{
    public class Confirm : Abstract
    {
        public enum ConfirmType
        {
            Push,
            Location
        }

        protected const string CONFIRM_RESULT_ENABLE = "1";
        protected const string CONFIRM_RESULT_DISABLE = "0";

        public Confirm() : base() { }

        protected override string getLogName()
        {
            return "config::confirm";
        }

        /// <summary>
        /// ログに設定する確認画面のタイプを設定します
        /// </summary>
        /// <param name="type"></param>
        public void SetConfirmType(ConfirmType type)
        {
            // Enum names are lowercased, so Push becomes "push" and Location becomes "location".
            SetParam("confirm_type", type.ToString().ToLower());
        }

        /// <summary>
        /// ログに設定する確認画面のアクション結果を設定します。
        /// </summary>
        /// <param name="isOk"></param>
        public void SetConfirmResult(bool isOk)
        {
            // true is logged as "1" and false as "0".
            string param = (!isOk) ? CONFIRM_RESULT_DISABLE : CONFIRM_RESULT_ENABLE;
            SetParam("confirm_result", param);
        }

        /// <summary>
        /// ログに設定する理由を設定します。
        /// </summary>
        /// <param name="value"></param>
        public void SetReason(string value)
        {
            // value must not be null, since it is lowercased before it is stored.
            SetParam("reason", value.ToLower());
        }
    }
}
