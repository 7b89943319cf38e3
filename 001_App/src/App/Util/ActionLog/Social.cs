/*
 * Sends a "social::do" action log describing an action toward another user, with the target's id
 * and level and the player's own level.
 */
using System.Collections.Generic;
using App.Model;

namespace App.Util.ActionLog {
    /// <summary>
    /// ログ：social::do を取ります。
    /// </summary>
    public class Social : Abstract {
        public const string TYPE_VIEW_OTHER = "view_other";
        public const string TYPE_VIEW_PROFILE = "view_profile";

        public Social() : base() { }

        protected override string getLogName() {
            return string.Empty;
        }

        public static void LogDo(User targetUser, string socialType) {
            // グループユーザの場合という単純な条件でログ用ユーザーIDを切り替える
            string targetUid = "0";
            string targetLevel = "0";
            // When IsMio is true, the target id and level are logged as "0"; otherwise the
            // target's guid and level are used. Both targetUser and the own user must be non-null.
            if (!targetUser.IsMio()) {
                targetUid = targetUser.guid;
                targetLevel = targetUser.level.ToString();
            }

            string actionName = "social::do";

            Dictionary<string, string> logParams = new Dictionary<string, string>();

            logParams.Add("target_uid", targetUid);
            logParams.Add("social_type", socialType);
            logParams.Add("social_point", string.Empty);
            logParams.Add("social_score", string.Empty);
            logParams.Add("level", Global.UserService.OwnUser.level.ToString());
            logParams.Add("target_level", targetLevel);

            Log(actionName, logParams);
        }

    }
}
