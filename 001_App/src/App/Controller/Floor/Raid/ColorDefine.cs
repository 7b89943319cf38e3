/*
 * Maps a 1-based rank to a color from an array set in the inspector.
 */
using UnityEngine;

namespace App.Controller.Floor.Raid
{
	/// <summary>
	/// レイド（GW）カードのランクごとの色。インスペクターでランク1から順に並べる
	/// </summary>
	public class ColorDefine : MonoBehaviour
	{
		[SerializeField]
		protected Color[] gwRankColors = new Color[0];

		/// <summary>
		/// ランク（1始まり）の色。範囲外は一番近いランクの色、定義がなければ白
		/// </summary>
		public Color GetGWRankColorByRank(int rank)
		{
			if (gwRankColors == null || gwRankColors.Length == 0) {
				return Color.white;
			}
			// Example: with three colors, rank 5 clamps to index 2 and rank 0 clamps to index 0.
			int index = Mathf.Clamp(rank - 1, 0, gwRankColors.Length - 1);
			return gwRankColors[index];
		}
	}
}
