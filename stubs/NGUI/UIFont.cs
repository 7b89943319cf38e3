// Stand-in for NGUI's UIFont: holds the dynamic font and its size and spacing.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	// Every label's font has a dynamic font in the shipped prefabs; a blank one stands in for it.
	public Font dynamicFont = new Font();
	public int dynamicFontSize = 16;
	public int horizontalSpacing;

	public int size
	{
		get { return dynamicFontSize; }
	}
}
