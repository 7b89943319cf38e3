using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the alpha of the UIPanel on this object (or else of its UIWidgets) in or out over a duration
/// after a delay, then calls the callback.
/// </summary>
public class FadeAnimation : MonoBehaviour
{
	public enum FadeType
	{
		IN,
		OUT,
	}

	[SerializeField]
	protected float duration = 0.3f;

	[SerializeField]
	protected float delay = 0f;

	// When set, the callback of a fade still runs if the object is disabled before the fade ends
	// (the fade's coroutine stops with it).
	public bool isOnDisableCallback = false;

	private Coroutine playing;
	private Action pendingCallback;

	public void Play(FadeType type, float duration = -1f, float delay = -1f)
	{
		PlayCallback(null, type, duration, delay);
	}

	public void PlayCallback(Action callback, FadeType type = FadeType.OUT, float duration = -1f, float delay = -1f)
	{
		Stop();
		pendingCallback = callback;
		if (!gameObject.activeInHierarchy) {
			SetAlpha(type == FadeType.IN ? 1f : 0f);
			Finish();
			return;
		}
		playing = StartCoroutine(Fade(type, duration < 0f ? this.duration : duration, delay < 0f ? this.delay : delay));
	}

	/// <summary>
	/// 再生を止めてアルファを1に戻す
	/// </summary>
	public void Reset()
	{
		Stop();
		pendingCallback = null;
		SetAlpha(1f);
	}

	/// <summary>
	/// 再生を止めて透明にする
	/// </summary>
	public void Hide()
	{
		Stop();
		pendingCallback = null;
		SetAlpha(0f);
	}

	private void OnDisable()
	{
		if (playing != null) {
			playing = null;
			if (isOnDisableCallback) {
				Finish();
			} else {
				pendingCallback = null;
			}
		}
	}

	private IEnumerator Fade(FadeType type, float duration, float delay)
	{
		float from = (type == FadeType.IN) ? 0f : 1f;
		float to = 1f - from;
		SetAlpha(from);
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		float time = 0f;
		while (time < duration) {
			SetAlpha(Mathf.Lerp(from, to, time / duration));
			yield return null;
			time += Time.deltaTime;
		}
		SetAlpha(to);
		playing = null;
		Finish();
	}

	private void Stop()
	{
		if (playing != null) {
			StopCoroutine(playing);
			playing = null;
		}
	}

	private void Finish()
	{
		Action callback = pendingCallback;
		pendingCallback = null;
		if (callback != null) {
			callback();
		}
	}

	private void SetAlpha(float alpha)
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) {
			panel.alpha = alpha;
			return;
		}
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true)) {
			widget.alpha = alpha;
		}
	}
}
