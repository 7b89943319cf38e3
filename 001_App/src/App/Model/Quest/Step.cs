/*
 * Describes one quest step, derives its progress text and clear state, and maps its type to the
 * scene and request opened by its button. setStepParam must run before actionScene or
 * actionRequest are read, because both are filled only there.
 */
using System.Collections.Generic;
using App.Controller;

namespace App.Model.Quest
{
	/// <summary>
	/// ストーリーのステップ（「とくいさきのさらいち」など）。種類で飛び先の画面が決まる
	/// </summary>
	public class Step : ModelBase
	{
		public int step_id;
		public string type;			// "learning" / "cooking" / "selling" / ...
		public string title;
		public int count;			// いまの数
		public int target_num;		// 目標の数
		public int target_id;		// 料理などの対象（0 ならなし）
		public bool is_clear;

		public string actionScene;
		public ControllerRequest actionRequest;

		public string Title
		{
			get { return title; }
		}

		public bool isClear
		{
			// Either the server flag or a reached target clears the step, and with target_num 0
			// only is_clear counts.
			get { return is_clear || (target_num > 0 && count >= target_num); }
		}

		public string buttonLable
		{
			get { return Localization.instance.Get("QuestDetail_Step_Button_" + type); }
		}

		public string countString
		{
			// The count is capped at the target, so 5 of 3 shows "3/3".
			get { return string.Format("{0}/{1}", System.Math.Min(count, target_num), target_num); }
		}

		// レシピ詳細を開くステップか
		public bool isLoadRecipeDialog
		{
			get { return (type == "learning" || type == "cooking") && target_id > 0; }
		}

		public bool isLoadCommunity
		{
			get { return type == "to_community"; }
		}

		/// <summary>
		/// 飛び先の画面とそのリクエストを作る
		/// </summary>
		public void setStepParam(List<int> tableIds, List<int> stoveIds)
		{
			// Each call replaces any earlier request with a fresh one.
			actionRequest = ControllerRequest.Create();
			switch (type)
			{
				case "learning":
				case "cooking":
					actionScene = "Kitchen";
					// The food id is set under two keys, once as an int and once as a string.
					actionRequest.Set("FoodId", target_id);
					actionRequest.Set("Foodid", target_id.ToString());
					break;
				case "add_stove":
				case "upgrade_stove":
					actionScene = "Kitchen";
					break;
				case "selling":
					actionScene = "Floor";
					break;
				case "add_table":
				case "upgrade_table":
					actionScene = "Floor";
					break;
				case "requesting_friend":
				case "making_friend":
					actionScene = "FriendList";
					break;
				case "equiping_avatar":
					actionScene = "Closet";
					break;
				case "settlement_interior":
					actionScene = "DecoRoomEdit";
					break;
				case "post_friend_bbs":
					actionScene = "SocialFeed";
					break;
				case "play_gacha":
					actionScene = "Gacha";
					break;
				default:
					// Any unlisted type, including null, opens the My scene.
					actionScene = "My";
					break;
			}
		}
	}
}
