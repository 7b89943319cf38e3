// Stand-in for NGUI's UIToggledObjects: follows the toggle on its object, showing `activate` while it is on
// and `deactivate` while it is off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null)
		{
			toggle.onChange.Add(new EventDelegate(Toggle));
		}
	}

	void Toggle()
	{
		bool val = GetComponent<UIToggle>().value;
		foreach (GameObject go in activate)
		{
			if (go != null) go.SetActive(val);
		}
		foreach (GameObject go in deactivate)
		{
			if (go != null) go.SetActive(!val);
		}
	}
}
