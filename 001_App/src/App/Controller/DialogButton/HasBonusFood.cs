/*
 * Wraps a bonus food array; IsEnable returns false both for a null array and for an empty one.
 */
using App.Model.Feature;

namespace App.Controller.DialogButton
{
	/// <summary>
	/// 開催中のボーナスフードのうちユーザーが覚えているもの。カテゴリ選択のボーナスフードボタンを出すかに使う
	/// </summary>
	public class HasBonusFood
	{
		public FeatureBonusFood[] foods;

		public HasBonusFood(FeatureBonusFood[] foods)
		{
			this.foods = foods;
		}

		public bool IsEnable()
		{
			return foods != null && foods.Length > 0;
		}
	}
}
