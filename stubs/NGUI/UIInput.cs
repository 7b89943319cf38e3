// Stand-in for NGUI's UIInput: holds the typed text and shows it in its label; no keyboard reaches it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;

	[SerializeField] string mValue = "";
	[System.NonSerialized] public bool selected;

	// As NGUI does, an input without a label uses the first one under it.
	void Awake()
	{
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>();
		}
		// A wired input has the label the editor would have given it.
		if (label == null && gameObject.wired)
		{
			label = NGUITools.AddChild(gameObject).AddComponent<UILabel>();
			label.name = "Label";
		}
	}

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null)
			{
				label.text = mValue;
			}
		}
	}
}
