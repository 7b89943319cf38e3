using UnityEngine;
using System.Collections;

namespace App.View.Navi
{
	/// <summary>
	/// タイトル,サブタイトルのみ表現するヘッダ
	/// </summary>
	public class SimpleHeaderNavi : HeaderNavi
	{

		/// <summary>
		/// サブタイトル
		/// </summary>
		[SerializeField] UILabel subTitle;

		/// <summary>
		/// Ignored when no subtitle label is assigned.
		/// </summary>
		public string SubTitle{
			set{
				if(subTitle != null){
					subTitle.text = value;
				}
			}
		}

		#region implemented abstract members of App.View.Navi.HeaderNavi

		public override GameObject GetPecoMark ()
		{
			return null;
		}

		public override GameObject GetDiamondMark ()
		{
			return null;
		}

		public override GameObject GetLevelMark ()
		{
			return null;
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void UpdatePeco (int peco)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void IncreasePeco (int peco)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void DecreasePeco (int peco)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void UpdateDiamond (int diamond)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void IncreaseDiamond (int diamond)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void DecreaseDiamond (int diamond)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void IncreaseExp (int exp)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override IEnumerator TryWaitLevelup ()
		{
			// Ends at once so callers waiting on level-up never block here.
			yield break;
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void TryLevelupAppoint (int addExp)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void IncreaseStamina (int stamina)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void DecreaseStamina (int stamina)
		{
		}

		/// <summary>
		/// なにもしない
		/// </summary>
		public override void RecoverStamina (int stamina)
		{
		}
		#endregion
	}
}
