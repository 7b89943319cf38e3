/*
 * Pops a dialog in and out with HOTween. Awake runs Init once, which records the target's starting
 * position and scale and parks the target below the screen. Play moves it back, grows it from a
 * tenth of its size and then shows its inner content; PlayReverse shrinks it and parks it again.
 * Both coroutines poll a flag set by the tween's OnComplete every frame, so they end only when the
 * tween ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace App.View.Tutorial
{
	public class DialogMock : MockAnimation
	{
		[SerializeField]
		protected GameObject				target;
		[SerializeField]
		private List<GameObject>			contentsInner;

		private List<GameObject>			contentsInnerCache;
		private float						positionBecomeHide;
		private Vector3						initailLocalPosition;
		private Vector3						initialLocalScale;
		/// <summary>
		/// Keeps a second Init call from recording the parked position as the starting position.
		/// </summary>
		private bool						initialized;

		protected virtual void	Awake()
		{
			Init();
		}

		protected void	Init()
		{
			if (initialized)
			{
				return;
			}
			initialized = true;
			initailLocalPosition = target.transform.localPosition;
			initialLocalScale = target.transform.localScale;
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(target.transform);
			// Parks the centre half a screen height plus half the dialog height plus 300 units
			// below the origin. For example, a 600-high screen and 200-high bounds give (100 +
			// 300) * -1 - 300 = -700. Screen.height / 2 uses integer division, so an odd height
			// rounds down.
			positionBecomeHide = (bounds.extents.y + Screen.height / 2) * -1 - 300;
			target.transform.localPosition = new Vector3(initailLocalPosition.x, positionBecomeHide, initailLocalPosition.z);
			HOTween.Init(true, true, true);
		}

		public override System.Collections.IEnumerator	Play()
		{
			ContentsInnerHide();
			target.transform.localScale = new Vector3(0.1f, 0.1f, initialLocalScale.z);
			bool complete = false;
			Sequence showSequence = new Sequence();
			showSequence.Append(
				HOTween.To
				(
					target.transform,
					0,
					new TweenParms().Prop("localPosition", initailLocalPosition)
				)
			);
			showSequence.Append(
				HOTween.To
				(
					target.transform,
					0.3f,
					new TweenParms()
						.Prop("localScale", initialLocalScale)
						.Ease(EaseType.EaseOutExpo)
						.OnComplete(() => {
							ContentsInnerShow();
							complete = true;
						})
				)
			);
			showSequence.Play();
			while (!complete)
			{
				yield return 0;
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			bool	complete = false;
			HOTween.To
			(
				target.transform,
				0.1f,
				new TweenParms()
					.Prop("localScale", new Vector3(0.1f, 0.1f, initialLocalScale.z))
					.Ease(EaseType.EaseInBack)
					.OnComplete
					(() =>
						{
							target.transform.localScale = Vector3.one;
							target.transform.localPosition = new Vector3(initailLocalPosition.x, positionBecomeHide, initailLocalPosition.z);
							complete = true;
						}
					)
			);
			while (!complete)
			{
				yield return 0;
			}
		}

		/// <summary>
		/// Builds the list once and returns it on every later call. If the serialized contentsInner
		/// has entries, that list is used. Otherwise it takes the target's direct children that are
		/// active at the first call, leaving out the ones named Frame and GroupTopRight. A child
		/// that is hidden at that moment stays out of the list, so later shows never turn it on.
		/// </summary>
		private List<GameObject>	GetContentsInner()
		{
			if (contentsInnerCache != null)
			{
				return contentsInnerCache;
			}
			if (contentsInner.Count > 0)
			{
				contentsInnerCache = contentsInner;
			}
			else
			{
				contentsInnerCache = target.transform.Cast<Transform>()
					.Where(ts => ts.name != "Frame" && ts.name != "GroupTopRight" && ts.gameObject.activeSelf == true)
					.Select(ts => ts.gameObject)
					.ToList();
			}

			return contentsInnerCache;
		}

		private void	ContentsInnerShow()
		{
			GetContentsInner().ForEach(go => go.SetActive(true));
		}

		private void	ContentsInnerHide()
		{
			GetContentsInner().ForEach(go => go.SetActive(false));
		}
	}
}
