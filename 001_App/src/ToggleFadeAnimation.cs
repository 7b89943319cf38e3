using System.Collections;
using UnityEngine;

/// <summary>
/// Shown: fades in with the FadeAnimation on the same object, waits hideWait seconds, then fades out.
/// </summary>
[RequireComponent(typeof(FadeAnimation))]
public class ToggleFadeAnimation : MonoBehaviour
{
	[SerializeField]
	private float hideWait = 3f;

	private FadeAnimation fade;
	private Coroutine toggling;

	private void OnEnable()
	{
		toggling = StartCoroutine(Toggle());
	}

	/// <summary>
	/// 非表示までの待ち時間を変えて、表示からやり直す
	/// </summary>
	public void UpdateHideWait(float wait)
	{
		hideWait = wait;
		if (toggling != null) {
			StopCoroutine(toggling);
		}
		if (enabled && gameObject.activeInHierarchy) {
			toggling = StartCoroutine(Toggle());
		}
	}

	private IEnumerator Toggle()
	{
		if (fade == null) {
			fade = GetComponent<FadeAnimation>();
		}
		bool fading = true;
		fade.PlayCallback(() => fading = false, FadeAnimation.FadeType.IN);
		while (fading) {
			yield return null;
		}
		yield return new WaitForSeconds(hideWait);
		fade.Play(FadeAnimation.FadeType.OUT);
		toggling = null;
	}
}
