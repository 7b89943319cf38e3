/*
 * Holds the result of one gacha draw and answers questions about it. Most checks look only at the
 * first content, so calling RaritySortHigh first makes them describe the rarest prize. Every
 * accessor returns false, 0 or null when there are no contents.
 */
using System.Collections.Generic;
using System.Linq;

namespace App.Model.Gacha
{
	/// <summary>
	/// ガチャを引いた結果
	/// </summary>
	public class GachaResult : ModelBase
	{
		public GachaDetail gacha;				// 引いたガチャ（サーバーの最新状態）
		public string buyType;					// "diamond" / "ticket" / "rare_ticket" ...
		public List<GachaCollection> contents;	// 当たったもの
		public int currentDiamond;
		public int currentPeco;
		public bool isShort;					// 通貨・チケットが足りない
		public Shortage shortage;
		public string error;

		/// <summary>
		/// 足りなかったもの
		/// </summary>
		public class Shortage
		{
			public const string TYPE_COIN = "coin";
			public const string TYPE_RARE_TICKET = "rare_ticket";
			public const string TYPE_SUPER_RARE_TICKET = "super_rare_ticket";
			public const string TYPE_ULTRA_RARE_TICKET = "ultra_rare_ticket";

			public string type;
			public int num;

			public bool isCoin() { return type == TYPE_COIN; }
			public bool isRareTicket() { return type == TYPE_RARE_TICKET; }
			public bool isSuperRareTicket() { return type == TYPE_SUPER_RARE_TICKET; }
			public bool isUltraRareTicket() { return type == TYPE_ULTRA_RARE_TICKET; }
		}

		/// <summary>
		/// 1つ目の当たり（RaritySortHigh の後は一番レアなもの）
		/// </summary>
		public GachaCollection content
		{
			get { return (contents != null && contents.Count > 0) ? contents[0] : null; }
		}

		// レシピが重なった時のレベル
		public int compose
		{
			get { return content != null ? content.compose : 0; }
		}

		// 持ち物がいっぱいでプレゼントボックスに送られた
		public bool isPresent
		{
			get { return content != null && content.isPresent; }
		}

		public List<GachaCollection> Contents()
		{
			// Never returns null, so callers can loop without a check; the empty list is created
			// fresh on each call and is not stored.
			return contents ?? new List<GachaCollection>();
		}

		public bool isError()
		{
			return !string.IsNullOrEmpty(error);
		}

		public bool isSuccess()
		{
			// Success needs both an empty error and no shortage.
			return !isError() && !isShort;
		}

		public bool isMultiple()
		{
			return contents != null && contents.Count > 1;
		}

		public bool isRareAbove() { return content != null && content.isRareAbove(); }
		public bool isSuper() { return content != null && content.isSuper(); }
		public bool isSsuper() { return content != null && content.isSsuper(); }
		public bool isRecipeComposed() { return content != null && content.isRecipeComposed(); }

		// 引いたガチャのフィーバーが開催中か
		public bool isAvailableFever()
		{
			// Reads the shared fever info, so the answer follows the current GachaFeverService
			// data rather than the data at the time of the draw.
			var fever = Global.GachaFeverService.FeverInfo;
			return gacha != null && fever != null && fever.FeverCheck(gacha.id);
		}

		/// <summary>
		/// レアリティの高い順に並べる（同じレアリティは元の順）
		/// </summary>
		public void RaritySortHigh()
		{
			if (contents == null)
			{
				return;
			}
			// OrderByDescending is stable, so ties keep their order, and a rarity that is null or
			// missing from RarityList counts as 0. Example: values 1, 3 and one unknown sort to 3,
			// 1, unknown.
			contents = contents.OrderByDescending(c => (c.rarity != null && c.RarityList.ContainsKey(c.rarity)) ? c.RarityList[c.rarity] : 0).ToList();
		}
	}
}
