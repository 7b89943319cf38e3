// Stand-in for NGUI's UILabel: holds its text and font; nothing is drawn or measured.
using UnityEngine;

public class UILabel : UIWidget
{
	public UIFont font;

	[SerializeField] protected string mText = "";

	public virtual string text
	{
		get { return mText; }
		set
		{
			if (mText == value)
			{
				return;
			}
			mText = value ?? "";
			MarkAsChanged();
		}
	}
}
