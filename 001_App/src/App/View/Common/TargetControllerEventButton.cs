/*
 * Turns press, release or drop input into an action. It either forwards the current entry of a
 * click list to the target controller and advances the index with CommonFunc.ToggleIndex, or runs
 * an ActionEventList once one is set. The controller can be assigned directly, or found among the
 * parents at Awake when searchSceneController is on.
 */
using System.Collections.Generic;
using App.Controller;
using App.Util;
using App.View.Audio;
using UnityEngine;

// ReSharper disable once InconsistentNaming

namespace App.View.Common
{
	public class TargetControllerEventButton : MonoBehaviour
	{
		[SerializeField]
		protected EventTriggerType eventTriggerType;

		List <System.Action> clickEventList;

		int clickEventIndex;

		ActionEventList actionEventList;

		bool isSetActionEventList;

		[SerializeField]
		protected bool searchSceneController = false;

		[SerializeField]
		ControllerBase targetController;

		[SerializeField]
		protected bool isPlayClickSE = true;
		
		public enum EventTriggerType
		{
			OnPress,
			OnRelease,
			OnDrop,
		}

		public void SetEventTriggerType (EventTriggerType type)
		{
			this.eventTriggerType = type;
		}

		void Update ()
		{
		}

		public int GetClickEventIndex ()
		{
			return clickEventIndex;
		}

		public void SetTargetController (ControllerBase controller)
		{
			this.targetController = controller;
		}

		public void SetClickEventIndex (int index = 0)
		{
			if (CanAction ()) {
				// An index past the end becomes 0. The call is ignored while there is no list or
				// no controller.
				clickEventIndex = index >= clickEventList.Count ? 0 : index;
			}
		}

		public void SetClickEvent (List <System.Action> actions)
		{
			clickEventList = actions;
		}

		public void SetActionEvent (ActionEventList actions)
		{
			actionEventList = actions;

			// Once set, the flag is never cleared, so the ActionEventList replaces the click list
			// for good.
			isSetActionEventList = true;
		}

		public bool CanAction ()
		{
			if (clickEventList != null && clickEventList.Count > 0 && targetController != null) {
				return true;
			}

			return false;
		}

		public bool CanActionEventList ()
		{
			return isSetActionEventList;
		}

		void Awake ()
		{
			if (targetController == null && searchSceneController) {
				this.targetController = NGUITools.FindInParents<SceneController> (gameObject);
			}
		}

		void OnPress (bool isDown)
		{
			// OnPress mode fires on the down event, OnRelease mode on the up event.
			if (eventTriggerType == EventTriggerType.OnPress) {
				if (isDown) {
					ClickEvent ();
				}
			}

			if (eventTriggerType == EventTriggerType.OnRelease && !isDown) {
				ClickEvent ();
			}
		}

		void OnDrop (GameObject drag)
		{
			if (eventTriggerType == EventTriggerType.OnDrop) {
				ClickEvent ();
			}
		}

		protected void ClickEvent ()
		{
			// The click list is used only while no ActionEventList has been set.
			if (CanAction () && !CanActionEventList ()) {
				targetController.OnEvent (clickEventList [clickEventIndex]);

				if (isPlayClickSE) {
					PlaySubmitSE.Play ();
				}

				clickEventIndex = CommonFunc.ToggleIndex (clickEventIndex, clickEventList.Count);
			}

			if (CanActionEventList ()) {
				actionEventList.Action ();
			}
		}
	}
}
