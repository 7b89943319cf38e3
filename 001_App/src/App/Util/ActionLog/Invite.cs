/*
 * Sends an "invite::post" action log with the player's level, install timestamp and the given
 * invite type through the inherited static Log.
 */
using App.Model;
using System.Collections.Generic;

namespace App.Util.ActionLog
{
    /// <summary>
    /// インゲームで共有された結果のログを取ります。
    /// </summary>
    public class Invite : Abstract
    {
        public Invite() : base()
        {
        }

        protected override string getLogName()
        {
            // わざわざ作るの面倒くさいので無理矢理ログ用関数を呼んでる //
            return string.Empty;
        }

        public static void LogPost(string inviteType)
        {
            string actionName = "invite::post";

            Dictionary<string, string> logParams = new Dictionary<string, string>();

            logParams.Add("campaign_id",    string.Empty);                      // キャンペーンID（無さそうだけど無かったら空にしてください）
            // Reads OwnUser, so the own user must be loaded before this is called.
            logParams.Add("level",          Global.UserService.OwnUser.level.ToString());           // キャンペーン後のレベル
            logParams.Add("install_ts",     Global.UserService.OwnUser.install_ts.ToString());      // 登録日

            logParams.Add("invite_type", inviteType);

            Log(actionName, logParams);
        }
    }
}
