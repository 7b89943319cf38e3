// Stand-in for NGUI's UIRoot: the top of the UI; its height follows the screen, kept at least minimumHeight.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 320;

	public int activeHeight
	{
		get { return Mathf.Max(Screen.height, minimumHeight); }
	}
}
