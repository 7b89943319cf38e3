// Stand-in for NGUI's UIPopupList: holds its items and the chosen value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	[SerializeField] string mSelectedItem = "";

	public string value
	{
		get { return mSelectedItem; }
		set { mSelectedItem = value; }
	}
}
