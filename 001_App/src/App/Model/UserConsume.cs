/*
 * Holds the held count of one consumable item. Create fills a real entry with an optional starting
 * count and an insert time of now. CreateDummy fills a zero-count placeholder with
 * DEFAULT_DATE_TIME dates and marks it through isDummy. Has reports whether any of the item is
 * held.
 */
using App.Net;
namespace App.Model
{
    public class UserConsume
    {
        public const string DEFAULT_DATE_TIME = "0000-00-00 00:00:00";

        // Item ids of the consumables; the gacha ticket is item 2, as in GachaDetail.
        public static class Type
        {
            public const int TICKET_TISSUE = 2;
        }

        public UserConsume() { }

        public void Create(int item_id, int addNum = Constants.ZERO)
        {
            this.item_id = item_id;
            this.type = string.Empty;
            // addNum defaults to 0, so Create(id) alone builds an entry that Has() reports as not
            // held.
            this.num = addNum;
            this.last_mod_date = string.Empty;
            this.ins_date = System.DateTime.Now.ToString();
            this.isDummy = false;
        }

        public void CreateDummy(int id)
        {
            this.item_id = id;
            this.type = string.Empty;
            this.num = Constants.ZERO;
            this.last_mod_date = DEFAULT_DATE_TIME;
            this.ins_date = DEFAULT_DATE_TIME;
            // Only this flag separates a placeholder from a real entry created with no count,
            // since both have num 0.
            this.isDummy = true;
        }

        public bool Has()
        {
            // A negative count also returns false.
            return (num > Constants.ZERO) ? true : false;
        }

        public int item_id;
        public string type;
		public int num;
        public string ins_date;
        public string last_mod_date;
        public bool isDummy;
    }
}
