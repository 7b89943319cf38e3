/*
 * Describes one purchasable shop item and derives its price, display labels, stock quantity and
 * sale window from the raw fields. getBuyType is the central rule: an item is priced in exactly
 * one currency, and the price and cart logic branch on it. Limited items keep a parsed closing
 * date, cached in closeDateDt, that IsInSession and GetRemainSec share. The static tables map type
 * codes to localization keys or display names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace App.Model.Shop
{
	public class ShopItem : ModelBase
	{
		public const string TYPE_PECO = "peco";
		public const string TYPE_AVATAR = "avatar";
		public const string TYPE_CONSUME = "consume";
		public const string TYPE_INTERIOR = "interior";

		public const string BUY_TYPE_UNDEFINED = "undef";
		public const string BUY_TYPE_DIAMOND = "diamond";
		public const string BUY_TYPE_PECO = "peco";

		public const string INTERIOR_TYPE_WALL_CODE = "30101";
		public const string INTERIOR_TYPE_FLOOR_CODE = "30102";
		public const string INTERIOR_TYPE_LAMP_CODE = "30103";
		public const string INTERIOR_TYPE_HANG_CODE = "30104";
		public const string INTERIOR_TYPE_TABLE_CODE = "30201";
		public const string INTERIOR_TYPE_CHAIR_CODE = "30202";
		public const string INTERIOR_TYPE_PET_CODE = "30301";
		public const string INTERIOR_TYPE_STOVE_CODE = "30302";
		public const string INTERIOR_TYPE_TABLE_OUTOK_CODE = "30303";
		public const string INTERIOR_TYPE_TABLE_OUTNG_CODE = "30304";
		public const string INTERIOR_TYPE_MAT_CODE = "30305";
		public const string INTERIOR_TYPE_WINDOW_CODE = "30401";
		public const string INTERIOR_TYPE_WALLITEM_CODE = "30402";
		public const string INTERIOR_TYPE_DOOR_CODE = "30403";
		public const string INTERIOR_TYPE_TABLE_SMALL_ARTICLE_CODE = "30501";
		public const string INTERIOR_TYPE_PAN_CODE = "30502";

		/// <summary>
		/// Maps item types to localization keys. TYPE_CONSUME has no entry, so getTypeLabel returns
		/// empty for it.
		/// </summary>
		protected static Dictionary<string, string> itemTypes = new Dictionary<string, string>() {
			{TYPE_PECO, "Peco"},
			{TYPE_AVATAR, "Avatar"},
			{TYPE_INTERIOR, "Interior"},
		};
		
		public string type;
		public int itemId;
		public string category;
		public int peco;
		public int diamond;
		public bool isNew;
		public bool isLimited;
		public bool isEvent;
		public bool isUnlocked;
		public int unlockLevel;
		public string closeDate;
		public Item item;

		/// <summary>
		/// MinValue means the closing date has not been parsed yet.
		/// </summary>
		protected DateTime closeDateDt = DateTime.MinValue;

		/// <summary>
		/// Values are display names used as they stand, with no localization, and "all" is an extra
		/// key beside the interior codes.
		/// </summary>
		protected static Dictionary<string, string> interiorTypeNames = new Dictionary<string, string>() {
			{"all", "すべて"},
			{INTERIOR_TYPE_WALL_CODE, "壁"},
			{INTERIOR_TYPE_FLOOR_CODE, "床"},
			{INTERIOR_TYPE_LAMP_CODE, "照明"},
			{INTERIOR_TYPE_HANG_CODE, "吊りアイテム"},
			{INTERIOR_TYPE_TABLE_CODE, "机"},
			{INTERIOR_TYPE_CHAIR_CODE, "椅子"},
			{INTERIOR_TYPE_PET_CODE, "ペット"},
			{INTERIOR_TYPE_STOVE_CODE, "コンロ"},
			{INTERIOR_TYPE_TABLE_OUTOK_CODE, "卓上置物"},
			{INTERIOR_TYPE_TABLE_OUTNG_CODE, "置物"},
			{INTERIOR_TYPE_MAT_CODE, "マット"},
			{INTERIOR_TYPE_WINDOW_CODE, "窓"},
			{INTERIOR_TYPE_WALLITEM_CODE, "壁掛け飾り"},
			{INTERIOR_TYPE_DOOR_CODE, "ドア"},
			{INTERIOR_TYPE_TABLE_SMALL_ARTICLE_CODE, "卓上小物"},
			{INTERIOR_TYPE_PAN_CODE, "鍋"}
		};

		/// <summary>
		/// Each read builds a fresh ItemMaxQuantity from this item, so nothing is cached.
		/// </summary>
		public int quantity {
			get {return getQuantity();}
		}
		
		/// <summary>
		/// Exactly one price must be positive. Peco 0 with diamond 80 gives diamond, and 120 with 0
		/// gives peco. Both zero or both positive logs an error and returns undef.
		/// </summary>
		public string getBuyType() {
			if (peco == 0 && diamond > 0) {
				return BUY_TYPE_DIAMOND;
			} else if (diamond == 0 && peco > 0) {
				return BUY_TYPE_PECO;
			}
			Debug.LogError("Unexpected Buy Type");
			return BUY_TYPE_UNDEFINED;
		}
		
		public bool isBuyPeco() {
			return getBuyType() == BUY_TYPE_PECO;
		}
		
		public bool isBuyDiamond() {
			return getBuyType() == BUY_TYPE_DIAMOND;
		}
		
		/// <summary>
		/// Returns 0 for an undefined buy type. getBuyType can run twice here and so log its error
		/// twice.
		/// </summary>
		public int getPrice() {
			int r = 0;
			if (getBuyType() == BUY_TYPE_DIAMOND) {
				r = diamond;
			} else if(getBuyType() == BUY_TYPE_PECO) {
				r = peco;
			}
			return r;
		}
		
		/// <summary>
		/// The amount is followed by the localized currency name, and an undefined buy type gives
		/// an empty string.
		/// </summary>
		public string getPriceLabel() {
			string r = string.Empty;
			if (getBuyType() == BUY_TYPE_DIAMOND) {
				r =  diamond.ToString()+Localization.instance.Get("Diamond");
			} else if(getBuyType() == BUY_TYPE_PECO) {
				r = peco.ToString()+Localization.instance.Get("Peco");
			}
			return r;
		}
		
		private int getQuantity() {
			App.Model.Common.ItemMaxQuantity quantity = App.Model.Common.ItemMaxQuantity.CreateFromShopItem(this);
			return quantity.currentQuantity;
		}
		
		public string getQuantityLabel() {
			return quantity+Localization.instance.Get("Common_Term_Quantity");
		}

		public bool IsInSession() {
			if(isLimited) {
				// TryParse writes its result into the cache. On failure it stores MinValue, so
				// parsing is retried on each call and the item counts as out of session.
				if(closeDateDt != DateTime.MinValue || DateTime.TryParse(closeDate, out closeDateDt)) {
					if(DateTime.Now < closeDateDt) {
						return true;
					}
				}
				return false;
			}
			// Items that are not limited are always in session.
			return true;
		}

		/// <summary>
		/// Does not check isLimited. Seconds are truncated, so 90.7 seconds left gives 90, and a
		/// past or unparseable date gives 0.
		/// </summary>
		public int GetRemainSec() {
			if(closeDateDt != DateTime.MinValue || DateTime.TryParse(closeDate, out closeDateDt)) {
				TimeSpan delta = closeDateDt.Subtract(DateTime.Now);
				int remainSec = (int)delta.TotalSeconds;
				if(remainSec > 0) {
					return remainSec;
				}
			}
			return 0;
		}

		public class Item {
			public string name;
			public string category;
			public string type;
			public string comment;
			public string imageUrl;
			public string amount;
			public int reverse;
			public float baseRate;
			public float baseAmount;
		}
		
		/// <summary>
		/// An unknown type gives an empty string, and a null type makes the dictionary lookup
		/// throw.
		/// </summary>
		public static string getTypeLabel(string type) {
			string r = string.Empty;
			if (itemTypes.ContainsKey(type)) {
				string label = (string) itemTypes[type];
				r = Localization.instance.Get(label);
			}
			return r;
		}
		
		/// <summary>
		/// An unknown code gives an empty string.
		/// </summary>
		public static string getInteriorTypeName(string typeCode) {
			string r = string.Empty;
			if (interiorTypeNames.ContainsKey(typeCode)) {
				r = (string) interiorTypeNames[typeCode];
			}
			return r;
		}
	}
}
