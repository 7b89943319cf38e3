// Stand-in for NGUI's UIPopupList: holds its items and the chosen value, which it shows in its label.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	[SerializeField] string mSelectedItem = "";

	UILabel textLabel;

	// The label under it; a wired popup has the one the editor would have given it.
	void Awake()
	{
		textLabel = GetComponentInChildren<UILabel>();
		if (textLabel == null && gameObject.wired)
		{
			textLabel = NGUITools.AddChild(gameObject).AddComponent<UILabel>();
			textLabel.name = "Label";
		}
	}

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (textLabel != null)
			{
				textLabel.text = value;
			}
		}
	}
}
