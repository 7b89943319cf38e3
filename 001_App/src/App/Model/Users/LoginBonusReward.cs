/*
 * Holds one login reward's name and image, and turns a list into a dictionary keyed "1", "2" and
 * so on by position.
 */
using System.Collections.Generic;

namespace App.Model.Users
{
	/// <summary>
	/// ログインボーナスの報酬1つ
	/// </summary>
	public class LoginBonusReward : ModelBase
	{
		public string item_name;
		public string image;

		// 並び順の番号（"1"〜）をキーにした辞書にする
		public static Dictionary<string, LoginBonusReward> FromList(List<LoginBonusReward> list)
		{
			var result = new Dictionary<string, LoginBonusReward>();
			// The list must not be null, and an empty list gives an empty dictionary.
			for (int i = 0; i < list.Count; i++)
			{
				result.Add((i + 1).ToString(), list[i]);
			}
			return result;
		}
	}
}
