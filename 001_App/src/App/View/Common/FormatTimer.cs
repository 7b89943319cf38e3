/*
 * Writes the timer's remaining time, formatted by Util.StringHelper, into the label through
 * format, and fills FinishFormat with 0 when the timer ends.
 */
using UnityEngine;
using App.Util;

namespace App.View.Common
{
	public class FormatTimer : TimerBase
	{
		public string format = "{0}";

		/// <summary>
		/// D2 pads the 0 passed on finish to two digits, so the default shows 00 before the suffix.
		/// </summary>
		[SerializeField]
		public string FinishFormat = "{0:D2}秒";

		protected override void UpdateTimer(Timer timer)
		{
			label.text = string.Format(this.format, global::Util.StringHelper.Time2FormatString(timer.remainTime));
		}

		protected override void FinishTimer()
		{
			label.text = string.Format(FinishFormat, 0);
		}
	}
}
