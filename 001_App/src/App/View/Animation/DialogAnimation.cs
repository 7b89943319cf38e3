/*
 * Animates a dialog by tweening its scale between half and full size with HOTween and setting the
 * alpha of all its widgets. Show snaps to half scale and full alpha and then grows. Hide shrinks
 * and only then sets the alpha to 0. complete runs after the tween ends, and isBack is ignored.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// ダイアログの表示・非表示の演出。拡大しながら表示し、縮小して消す
	/// </summary>
	public class DialogAnimation : ControllerAnimation
	{
		[SerializeField]
		protected float duration = 0.2f;

		// The widgets shown and hidden with the dialog; gathered on first use and again after
		// ClearContentCache (for content added later).
		private UIWidget[] contentCache;

		public void Show(Action complete)
		{
			Show(complete, false);
		}

		public void Hide(Action complete)
		{
			Hide(complete, false);
		}

		public override void Show(Action complete, bool isBack)
		{
			transform.localScale = Vector3.one * 0.5f;
			SetAlpha(1f);
			Play(Vector3.one, 1f, complete);
		}

		public override void Hide(Action complete, bool isBack)
		{
			Play(Vector3.one * 0.5f, 0f, complete);
		}

		public void ClearContentCache()
		{
			contentCache = null;
		}

		private void Play(Vector3 scale, float alpha, Action complete)
		{
			// Any running tween on the transform is killed first, so a Hide started during a Show
			// continues from the current scale instead of competing with it.
			HOTween.Kill(transform);
			HOTween.To(transform, duration, new TweenParms()
				.Prop("localScale", scale)
				.OnComplete(() => {
					SetAlpha(alpha);
					if (complete != null) {
						complete();
					}
				}));
		}

		private UIWidget[] Content()
		{
			if (contentCache == null) {
				contentCache = GetComponentsInChildren<UIWidget>(true);
			}
			return contentCache;
		}

		private void SetAlpha(float alpha)
		{
			foreach (UIWidget widget in Content()) {
				if (widget != null) {
					widget.alpha = alpha;
				}
			}
		}
	}
}
