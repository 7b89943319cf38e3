// Stand-in for NGUI's UITweener: moves a value from its start to its end over `duration` seconds on the engine's
// clock (after `delay`), eased by `method`, then calls onFinished. Play(false) runs it backwards.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mWaited;
	float mFactor;
	float mDirection = 1f;

	public float tweenFactor
	{
		get { return mFactor; }
	}

	protected virtual void Update()
	{
		// Always the scaled engine time here, while NGUI's tweeners by default ignore the time
		// scale and run on real time.
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWaited = 0f;
		}
		if (mWaited < delay)
		{
			mWaited += delta;
			if (mWaited < delay)
			{
				return;
			}
			delta = mWaited - delay;
		}
		mFactor += (duration > 0f) ? mDirection * delta / duration : mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - 1f);
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// Disabled before the handlers run, so a handler may start the tween again.
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn:
				return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
			case Method.EaseOut:
				return Mathf.Sin(0.5f * Mathf.PI * f);
			case Method.EaseInOut:
				return f - Mathf.Sin(f * 2f * Mathf.PI) / (2f * Mathf.PI);
			case Method.BounceIn:
				return 1f - Bounce(1f - f);
			case Method.BounceOut:
				return Bounce(f);
			default:
				return f;
		}
	}

	static float Bounce(float f)
	{
		if (f < 1f / 2.75f) return 7.5625f * f * f;
		if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to the start of the current direction (the end when it plays backwards).
	public void Reset()
	{
		mStarted = false;
		mFactor = (mDirection < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	public void Toggle()
	{
		mDirection = (mFactor > 0f) ? -1f : 1f;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
}
