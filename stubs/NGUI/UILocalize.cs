// Stand-in for NGUI's UILocalize: puts the localised text of `key` into the label on its object.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		Localize();
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
		{
			label.text = Localization.instance.Get(key);
		}
	}
}
