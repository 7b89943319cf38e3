// Stand-in for NGUI's UIToggle: holds its state, flips it when clicked and calls onChange when it starts and whenever
// it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] bool mValue = false;

	void Start()
	{
		EventDelegate.Execute(onChange);
	}

	void OnClick()
	{
		value = !value;
	}

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}
}
