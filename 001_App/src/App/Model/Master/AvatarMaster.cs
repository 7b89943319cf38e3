/*
 * Avatar item master record. CanSell decides from the item's gender string and the user's flags
 * whether the item may be offered.
 */
using System;

namespace App.Model.Master
{
	public class AvatarMaster
    {
        public const string GENDER_MALE = "MALE";
        public const string GENDER_FEMALE = "FEMALE";
        public const string GENDER_COMMON = "COMMON";


		public int item_id;
		public int priority;
		public string name;
		public int category;
		public int type;
		public int present;
		public int reverse;
		public string gender;
		public string opt_params;
		public string comment;
		public string ins_date;

		public bool CanSell(Model.User user)
        {
            // Genders are compared case-insensitively. COMMON suits every user, MALE and FEMALE
            // suit only the matching user flag, and any other value is refused.
            if(this.gender.ToLower() == GENDER_COMMON.ToLower())
            {
                return true;
            }

            if(user.isMale && this.gender.ToLower() == GENDER_MALE.ToLower())
            {
                return true;
            }

            if(user.isFemale && this.gender.ToLower() == GENDER_FEMALE.ToLower())
            {
                return true;
            }

            return false;
        }
	}
}
