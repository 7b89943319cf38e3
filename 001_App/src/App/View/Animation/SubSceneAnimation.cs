/*
 * Slides a sub-scene sideways into and out of view with iTween, moving it 640 units off either
 * side of the resting position saved in Awake. The isBack flag mirrors the direction. Each
 * transition calls complete after a fixed one-second wait rather than when the tween ends.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Animation {
	public class SubSceneAnimation : ControllerAnimation {
		private Vector3 localPosition;
		private float positionBecomeHide = 640;

		void Awake() {
			// The resting position is saved before the object is moved offscreen to the left, so
			// Show can return to it.
			localPosition = transform.localPosition;
			transform.localPosition = new Vector3(positionBecomeHide * -1, localPosition.y, localPosition.z);

			HOTween.Init (true, true, true);
		}

		public override void Show (System.Action complete, bool isBack)
		{
			// Forward entries come in from the left and back entries from the right.
			Vector3 tmpPosition = (isBack == false) ? new Vector3(positionBecomeHide * -1, localPosition.y, localPosition.z) :
				new Vector3(positionBecomeHide, localPosition.y, localPosition.z);
			transform.localPosition = tmpPosition;

			iTween.MoveTo(gameObject, iTween.Hash(
				"x", localPosition.x,
				"islocal", true,
				"time", 1f
			));
			StartCoroutine(InvokeAfter(1f, complete));
		}

		public override void Hide (System.Action complete, bool isBack)
		{
			// Forward exits leave to the right and back exits to the left; only x is tweened.
			float tmpPosition = (isBack == false) ? positionBecomeHide : positionBecomeHide * -1;

			iTween.MoveTo(gameObject, iTween.Hash(
				"x", tmpPosition,
				"islocal", true,
				"time", 1f
				));
			StartCoroutine(InvokeAfter(1f, complete));
		}

		private IEnumerator InvokeAfter(float delay, System.Action complete)
		{
			yield return new WaitForSeconds(delay);
			// A null complete is skipped.
			if (complete != null) complete();
		}
	}
}
