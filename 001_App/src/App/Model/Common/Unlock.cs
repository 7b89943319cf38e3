/*
 * Describes an unlock requirement; the player's current level from UserService decides it, and a
 * minute count is formatted for display.
 */
namespace App.Model.Common
{
    public class Unlock : ModelBase
    {
        public int id;
        public int peco;
        public int level;
        public int time;

        public Unlock() {}

        public bool CanUnlock()
        {
            return (Global.UserService.OwnUser.level >= this.level);
        }

        public string TimeToString()
        {
            // The stored time is multiplied by 60 before formatting; for example, 5 becomes 300.
            return global::Util.StringHelper.Time2FormatString(this.time * 60);
        }
    }
}
