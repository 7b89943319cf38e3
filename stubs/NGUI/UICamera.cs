// Stand-in for NGUI's UICamera: the event camera. Only the host's finger (Input.Finger) touches the screen.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> mList = new List<UICamera>();

	// The camera that delivers the touch being handled: the first one's while the host's finger is on the screen.
	public static Camera currentCamera
	{
		get { return Input.GetMouseButton(0) || Input.GetMouseButtonUp(0) ? mainCamera : null; }
	}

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
