/*
 * Owns one CommonTimerList on its own GameObject, kept across scene loads, and forwards set, clean
 * and delete calls to it. Every forwarding method returns quietly until Initialize has created the
 * list.
 */
namespace App.Controller {
	using UnityEngine;
	using App.Util;
	using App.View.Common;
	using System;

	public class TimerManager : MonoBehaviour {

		public CommonTimerList commonTimerList;
	
		public void Initialize()
		{
			// Later calls reuse the existing list, so only one timer object is created.
			if (commonTimerList != null) return;

			GameObject go = new GameObject("CommonTimerList");
			DontDestroyOnLoad(go);
			go.AddComponent<CommonTimerList>();
			commonTimerList = go.GetComponent<CommonTimerList>();
		}

		public void SetCommonTimerList(CommonEnum.TimerType type, int second, Action action, bool isLoop = false)
		{
			if (commonTimerList == null) return;

			commonTimerList.Set(type, second, action, isLoop);
		}

		public void CleanCommonTimerList()
		{
			if (commonTimerList == null) return;

			commonTimerList.Clean();
		}

		public void DeleteCommonTimerList(CommonEnum.TimerType type)
		{
			if (commonTimerList == null) return;

			commonTimerList.Delete(type);
		}

	}
}
