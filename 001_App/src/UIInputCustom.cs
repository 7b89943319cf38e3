/*
 * Puts defaultText into the label at Start and whenever defaultText is assigned, but only while
 * value is empty and a label exists.
 */
using UnityEngine;

/// <summary>
/// 入力が空のときにdefaultText（プレースホルダー）をラベルに出すUIInput
/// </summary>
public class UIInputCustom : UIInput
{
	[SerializeField]
	private string mDefaultText = "";

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			// Null is stored as empty, so the label never receives null from here.
			mDefaultText = value ?? "";
			ShowDefaultText();
		}
	}

	private void Start()
	{
		ShowDefaultText();
	}

	private void ShowDefaultText()
	{
		if (label != null && string.IsNullOrEmpty(value)) {
			label.text = mDefaultText;
		}
	}
}
