/*
 * Toggles a target between two clamped positions along one axis from a press or a flick, tweening
 * with HOTween. value holds the current side, and isPlay ignores input while a tween runs.
 * OnFlicked is raised after each accepted flick, and after a press only when asked. Reset places
 * the target on the startActivate side without animation.
 */
using UnityEngine;
using Holoville.HOTween;

public class DragFlickView : MonoBehaviour
{

	public enum Direction
	{
		holizonal,
		vertical
	}
	public bool startActivate;
	public Transform target;
	public ClampTransform clamp;
	public Direction direction;
	protected bool value;
	protected bool isPlay;
	[SerializeField]
	private float tweenDulation = 0.5f;
	[SerializeField]
	private EaseType tweenEaseType = EaseType.EaseInBack;
	public event System.Action OnFlicked;

	public bool GetValue()
	{
		return this.value;
	}

	void Awake()
	{
		if (clamp == null) {
			clamp = GetComponent<ClampTransform>();
		}
		Reset();
	}

	public void Reset()
	{
		value = startActivate;
		SetPosition(startActivate, false);
	}

	public void OnFlickPress(bool isFlickEvent)
	{
		if (isPlay) {
			return;
		}
		value = !value;
		SetPosition(value, true);
		if (isFlickEvent && OnFlicked != null) {
			OnFlicked();
		}
	}

	public void OnFlick(Vector2 delta)
	{
		if (isPlay) {
			return;
		}
		// A flick against the current side switches it, a flick with no movement on the axis
		// toggles it, and a flick toward the current side keeps it; the position is set either
		// way.
		if (direction == Direction.holizonal) {
			if (value && delta.x < 0.0f) {
				value = false;
			} else if (!value && delta.x > 0.0f) {
				value = true;
			} else if (delta.x == 0.0f) {
				value = !value;
			}
		} else if (direction == Direction.vertical) {
			if (value && delta.y < 0.0f) {
				value = false;
			} else if (!value && delta.y > 0.0f) {
				value = true;
			} else if (delta.y == 0.0f) {
				value = !value;
			}
		}
		SetPosition(value, true);

		if (OnFlicked != null) {
			OnFlicked();
		}
	}

	public void SetPositionForce(bool val, bool isAnimate)
	{
		SetPosition(val, isAnimate);
	}

	protected void SetPosition(bool val, bool isAnimate)
	{
		float xPos = 0.0f;
		float yPos = 0.0f;
		float currentXPos = 0.0f;
		float currentYPos = 0.0f;
		float clampDistance = 0.0f;
		float duration = 1.0f;

		if (direction == Direction.holizonal) {
			// For example, with clamp.x of (100, 100), tweenDulation 0.5, moving from x 0 to true
			// (100), the duration is 0.5 × 100 / 200 = 0.25 s. A shorter remaining distance gives
			// a shorter tween. On this axis the false side is the negated clamp.x.x.
			xPos = val ? clamp.x.y : clamp.x.x * -1.0f;
			yPos = val ? clamp.y.y : clamp.y.x;
			currentXPos = target.transform.localPosition.x;
			currentYPos = 0.0f;
			clampDistance = clamp.x.y + clamp.x.x;
			duration = tweenDulation * Mathf.Abs((xPos - currentXPos) / clampDistance);
		} else if (direction == Direction.vertical) {
			// Vertical mode mirrors this: the false side is the negated clamp.y.x, and x takes
			// clamp.x.y or clamp.x.x without negation.
			xPos = val ? clamp.x.y : clamp.x.x;
			yPos = val ? clamp.y.y : clamp.y.x * -1.0f;
			currentXPos = 0.0f;
			currentYPos = target.transform.localPosition.y;
			clampDistance = clamp.y.y + clamp.y.x;
			duration = tweenDulation * Mathf.Abs((yPos - currentYPos) / clampDistance);
		}
		Vector3 transPos = new Vector3(xPos, yPos, 0.0f);

		// isPlay stays true until the tween's OnComplete runs, so presses and flicks in between
		// are dropped.
		if (isAnimate) {
			isPlay = true;
			HOTween.To(target.transform, duration, new TweenParms()
				.Prop("localPosition", transPos)
				.Ease(tweenEaseType)
				.OnComplete(() =>
			{
				isPlay = false;
			})
			);
		} else {
			target.transform.localPosition = transPos;
		}
	}
}
