/*
 * Shop master record. It treats items inserted within the last 30 days as new and items with
 * limited equal to 1 as limited.
 */
using System;
using App.Model;

namespace App.Model.Master
{
    public class ShopMaster : ModelBase
    {
        const int LIMITED_ENABLE = 1;

        public int id;
        public int priority_order;
        public int peco;
        public int diamond;
        public int unlock_level;
        public int limited;
        public String open_date;
        public String close_date;
        public String ins_date;

        public ShopMaster()
        {
        }

        public bool isNew()
        {
            DateTime date;
            // An ins_date that cannot be parsed gives false. The difference is taken against local
            // time, so a future date also counts as new.
            if (DateTime.TryParse(ins_date, out date))
            {
                TimeSpan theDay = DateTime.Now - date;
                if (theDay.TotalDays <= 30)
                {
                    return true;
                }
            }
            return false;
        }

        public bool isLimited()
        {
            return this.limited == LIMITED_ENABLE;
        }
    }
}
