// Stand-in for NGUI's UISlider: holds its value and step count; pressEndCallback is for the end of a
// touch, which never reaches the stand-in.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public int numberOfSteps = 0;
	public System.Action<float> pressEndCallback;

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
