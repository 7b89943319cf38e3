/*
 * A timer view that adds a slider showing the elapsed share of totalTime next to the
 * remaining-time label.
 */
using UnityEngine;
using App.Util;

namespace App.View.Common
{
	/// <summary>
	/// 残り時間をラベルに、経過の割合をスライダーに出すタイマー
	/// </summary>
	public class ProgressTimer : TimerBase
	{
		[SerializeField] protected UISlider progress;

		private int totalTime;

		/// <summary>
		/// These hide the base Initialize with new, so a call made through a TimerBase reference
		/// skips them and leaves totalTime unset.
		/// </summary>
		public new void Initialize(int time)
		{
			totalTime = time;
			base.Initialize(time);
		}

		public new void Initialize(int time, int remainTime)
		{
			totalTime = time;
			base.Initialize(time, remainTime);
		}

		protected override void UpdateTimer(Timer timer)
		{
			if (label != null) {
				label.text = global::Util.StringHelper.Time2FormatString(timer.remainTime);
			}
			if (progress != null) {
				// Example: a total of 60 with 15 remaining gives 45/60 = 0.75; a total of 0 shows
				// a full bar.
				progress.value = totalTime > 0 ? (float)(totalTime - timer.remainTime) / totalTime : 1f;
			}
		}

		protected override void FinishTimer()
		{
			if (progress != null) {
				progress.value = 1f;
			}
		}
	}
}
