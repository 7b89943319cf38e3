/*
 * Writes the bound value, run through Format, to a TextView and a UILabel on the same object,
 * whichever of them exist. Awake blanks both so no text shows before the first update.
 */
using UnityEngine;
using App.View.Common;

namespace App.View.Common.Bind
{
	public class BindTextView : BindSingleView
	{
		public string Format = "{0}";
		protected TextView textView;
		protected UILabel label;
		
		public override void Awake ()
		{
			base.Awake ();
			
			textView = gameObject.GetComponent<TextView>();
			label = gameObject.GetComponent<UILabel>();
			
			if (textView != null) {
				textView.text = string.Empty;
			}
			if (label != null)
			{
				label.text = string.Empty;
			}
		}
		
		public override void UpdateView ()
		{
			object val = GetByPath (BindPath);
			TextUpdate(val);
		}
		
		public void UpdateView (object val)
		{
			TextUpdate(val);
		}
		
		public void TextUpdate(object val)
		{
			// Null becomes empty text, so with Format "{0}pt" a value of 5 gives "5pt" and null
			// gives "pt".
			if (val == null) {
				val = string.Empty;
			}
			string tmpText = string.Format(Format, val);
			if (textView != null) {
				textView.text = tmpText;
			}
			if (label != null) {
				label.text = tmpText;
			}
		}
	}
}
