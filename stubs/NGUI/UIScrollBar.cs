// Stand-in for NGUI's UIScrollBar: holds its value and bar size (both 0..1).
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public UISprite background;

	[SerializeField] float mValue = 0f;
	[SerializeField] float mSize = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
