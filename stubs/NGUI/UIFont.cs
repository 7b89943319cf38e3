// Stand-in for NGUI's UIFont: holds the dynamic font and its size and spacing.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	// The shipped fonts are dynamic fonts; a blank one stands in for the font asset.
	public Font dynamicFont = new Font();
	public int dynamicFontSize = 16;
	public int horizontalSpacing;

	public int size
	{
		get { return dynamicFontSize; }
	}
}
