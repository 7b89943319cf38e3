/*
 * Records one cinema library entry: its cinema type, chapter and story ids, type and insertion
 * date.
 */
using System;

namespace App.Model.StoryCinema {
	/// <summary>
	/// シナリオシネマライブラリー一覧
	/// </summary>
	public class CinemaLibrary : ModelBase {
		public string cinema_type;
		public int chapter_id;
		public int story_id;
		public string type;
		public DateTime ins_date;
	}
}
