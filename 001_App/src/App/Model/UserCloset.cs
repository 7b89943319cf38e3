/*
 * Holds one closet item and its counts, filled by one of two initializers. CreateUserCloset fills
 * a real entry with a caller-given amount and an insert time of now. CreateDummyCloset fills a
 * placeholder whose date fields hold DEFAULT_DATE_TIME. IsUsing reads num_equip to tell whether
 * any of the item is equipped.
 */
using App.Net;
namespace App.Model
{
    public class UserCloset
    {
        public const string DEFAULT_DATE_TIME = "0000-00-00 00:00:00";

        public UserCloset() { }

        public void CreateUserCloset(int item_id, int amount = Constants.ONE)
        {
            this.item_id = item_id;
            this.category = Constants.ZERO;
            this.type = Constants.ZERO;
			this.num = amount;
            this.num_equip = Constants.ZERO;
            this.last_mod_date = string.Empty;
            // The time is written in the current culture's default pattern, not in
            // DEFAULT_DATE_TIME's fixed layout.
            this.ins_date = System.DateTime.Now.ToString();
        }

        public void CreateDummyCloset(int id)
        {
            // category is not set here, so it keeps its current value, which is 0 on a new object.
            this.item_id = id;
            this.type = Constants.ZERO;
            this.num = Constants.ONE;
            this.num_equip = Constants.ZERO;
            this.last_mod_date = DEFAULT_DATE_TIME;
            this.ins_date = DEFAULT_DATE_TIME;
        }

        public bool IsUsing()
        {
            // Only a num_equip above 0 counts as in use, so 0 or a negative value returns false.
            return (num_equip > Constants.ZERO) ? true : false;
        }

        public int item_id;
        public int category;
        public int type;
		public int num;
        public int num_equip;
        public string last_mod_date;
        public string ins_date;
	}
}
