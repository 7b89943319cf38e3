// Stand-in for NGUI's UICamera: the event camera. With no touch input there is no current event camera and no touch.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();

	// The camera that delivered the event being handled; no input reaches the stand-in, so it stays null.
	public static Camera currentCamera;

	public static int touchCount
	{
		get { return 0; }
	}

	// The camera of the first enabled UICamera.
	public static Camera mainCamera
	{
		get
		{
			for (int i = 0; i < mList.Count; i++)
			{
				if (mList[i] != null)
				{
					return mList[i].GetComponent<Camera>();
				}
			}
			return null;
		}
	}

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}
}
