using App.View.Common;

namespace App.Util
{
	/// <summary>
	/// A countdown label for a limited term: the label reads the term's format (with {0} for
	/// the time left) while the term runs, and the term's closing text once it is over.
	/// </summary>
	public abstract class RemainTimerBase : TimerBase
	{
		private string prefixFormat = "{0}";

		/// <summary>
		/// Back to the plain time before a term sets its own wording.
		/// </summary>
		public void Init()
		{
			prefixFormat = "{0}";
			if (label != null) {
				label.text = string.Empty;
			}
		}

		public void SetLabelPrefixFormat(string format)
		{
			// A bare prefix such as "あと" gets the time after it.
			prefixFormat = (format ?? string.Empty).Contains("{0}") ? format : format + "{0}";
		}

		public void TermSession(string format)
		{
			SetLabelPrefixFormat(format);
		}

		/// <summary>
		/// Stops the countdown and shows the closing text in its place.
		/// </summary>
		public void TermFinish(string text)
		{
			Stop();
			if (label != null) {
				label.text = text;
			}
		}

		protected void DrawRemainLabel(int time)
		{
			label.text = string.Format(prefixFormat, global::Util.StringHelper.Time2FormatString(time));
		}
	}
}
