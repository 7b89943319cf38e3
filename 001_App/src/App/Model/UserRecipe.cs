/*
 * Holds one recipe's level and cook count. createUserRecipe starts a real entry at level 1 with
 * ins_date set to the local time in DATE_TIME_FORMAT. createDummyRecipe starts a placeholder whose
 * dates are DEFAULT_DATE_TIME. isNew depends on this split: it never reports a placeholder as new,
 * and it reports a real entry as new for 24 hours after ins_date.
 */
using System;
using App.Net;

namespace App.Model
{
    public class UserRecipe : ModelBase
    {
        public const string DEFAULT_DATE_TIME = "0000-00-00 00:00:00";
        public const string DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

        public UserRecipe()
        {
        }

        public void createUserRecipe(int id)
        {
            this.food_id = id;
            this.level = 1;
            this.cook_num = Constants.ZERO;
            this.last_cook_date = string.Empty;
            // Using a fixed format here lets isNew parse the value back.
            this.ins_date = DateTime.Now.ToString(DATE_TIME_FORMAT);
        }

        public void createDummyRecipe(int id)
        {
            this.food_id = id;
            this.level = 1;
            this.cook_num = Constants.ZERO;
            this.last_cook_date = DEFAULT_DATE_TIME;
            this.ins_date = DEFAULT_DATE_TIME;
        }

        public bool isNew()
        {
            // 未取得状態だったら、falseを返す
            if (this.ins_date == DEFAULT_DATE_TIME)
            {
                // This check has to come before the parse, because DateTime.Parse would throw on
                // the 00 month and day in DEFAULT_DATE_TIME.
                return false;
            }

            // 24時間以内に登録のものであればnewを表示する
            DateTime dt = DateTime.Parse(this.ins_date);
            // The bound is inclusive: an entry inserted at 10:00 yesterday and checked at 10:00
            // today gives 24.0 hours, so it is still new. A future ins_date gives negative hours,
            // which also returns true.
            if ((DateTime.Now - dt).TotalHours <= 24d)
            {
                return true;
            }
            return false;
        }

		// DB属性定義
		public int food_id;
		public int level;
		public int cook_num;
		public string last_cook_date;
		public string ins_date;
	}
}
