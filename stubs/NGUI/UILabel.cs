// Stand-in for NGUI's UILabel: holds its text and font; nothing is drawn or measured.
using UnityEngine;

public class UILabel : UIWidget
{
	static UIFont mSharedFont;

	[SerializeField] UIFont mFont;

	// Every label in the shipped prefabs has a font; a label given none shares one plain font, kept across scenes.
	public UIFont font
	{
		get
		{
			if (mFont == null)
			{
				if (mSharedFont == null)
				{
					GameObject go = new GameObject("UIFont");
					Object.DontDestroyOnLoad(go);
					mSharedFont = go.AddComponent<UIFont>();
				}
				mFont = mSharedFont;
			}
			return mFont;
		}
		set { mFont = value; }
	}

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
