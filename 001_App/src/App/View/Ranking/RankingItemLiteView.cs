/*
 * Renders a compact ranking row for ranks 1 to 3, wrapping the rank, score and nickname each in an
 * NGUI color tag chosen by rank.
 */
using System.Collections.Generic;

using UnityEngine;
using App.Model;

namespace App.View.Ranking
{
	public class RankingItemLiteView : ListViewBase
	{
		[SerializeField]
		UILabel rank;
		[SerializeField]
		UILabel score;
		[SerializeField]
		UILabel nickname;
		Model.Ranking ranking = null;
		/// <summary>
		/// "{0}" receives the text and "[-]" closes the color. Only ranks 1, 2 and 3 are keys, so
		/// for any other rank the indexer throws KeyNotFoundException.
		/// </summary>
		readonly Dictionary<int, string> colorFormatDict = new Dictionary<int, string>
		{
			{1, "[FF8400]{0}[-]"},
			{2, "[6A8BC3]{0}[-]"},
			{3, "[9D5535]{0}[-]"}
		};

		#region ListViewBase methods
		public override void UpdateWidget (ModelBase model)
		{
			base.UpdateWidget (model);
			ranking = model as Model.Ranking;

			string format = colorFormatDict [ranking.rank];
			string rankFormat = Localization.instance.Get ("RankingDialog_Format_Rank");
			// The localized rank format is applied first, and its result is then wrapped in the
			// color tag.
			rank.text = string.Format (format, string.Format (rankFormat, ranking.rank));
			score.text = string.Format (format, ranking.score);
			nickname.text = string.Format (format, ranking.nickname);
		}
		#endregion
	}
}
