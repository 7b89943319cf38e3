// Stand-in for NGUI's UIPlayTween: plays the tweens on tweenTarget (itself when unset), and on its children
// when includeChildren, in playDirection.
using UnityEngine;
using AnimationOrTween;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public bool includeChildren = false;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		bool dirForward = (playDirection == Direction.Reverse) ? !forward : forward;
		foreach (UITweener tw in tweens)
		{
			if (playDirection == Direction.Toggle)
			{
				tw.Toggle();
				continue;
			}
			if (resetOnPlay)
			{
				tw.Reset();
			}
			tw.Play(dirForward);
		}
	}
}
