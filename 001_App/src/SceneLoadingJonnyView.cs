/*
 * Loading screen that survives scene loads, where Hide fades the panel in and Show fades it out.
 * Hide sets a tip, fades in, then starts DisplayInStages: a wait message, the white cover fading
 * away to start the character animation, and the tip three seconds later. Show stops that
 * coroutine, fades the white cover back, rewinds both clips, hides the children, fades the panel
 * out and deactivates the object.
 */
using System;
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

using App.Model;

public class SceneLoadingJonnyView : SceneLoadingBaseView {
	private const string ANIMATION1 = "Loading_anime1_1";
	private const string ANIMATION2 = "Loading_anime1_2";
	private const float FADE_DURATION = 0.3f;

	[SerializeField] private UIPanel panel;
	[SerializeField] private UITexture whiteTexture;
	[SerializeField] private Animation jonnyAnimation;
	[SerializeField] private GameObject jonny;
	[SerializeField] private GameObject pleaseWait;
	[SerializeField] private GameObject tips;
	[SerializeField] private UILabel tipsLabel;

	private Tips tipsModel = new Tips();

	void Awake() {
		DontDestroyOnLoad(this.gameObject);

		panel.alpha = 0;
		whiteTexture.alpha = 1;
		jonny.SetActive(false);
		pleaseWait.SetActive(false);
		tips.SetActive(false);
	}

	public override void Show(Action complete = null) {
		// Stopping by name works because DisplayInStages is started by name in Hide.
		StopCoroutine("DisplayInStages");
		HOTween.To(whiteTexture, 0.5f, new TweenParms()
			.Prop("alpha", 1f, false)
			.OnComplete(() => { 
				jonnyAnimation.Stop();
				jonnyAnimation.Rewind(ANIMATION1);
				jonnyAnimation.Rewind(ANIMATION2);
				jonny.SetActive(false);
				pleaseWait.SetActive(false);
				tips.SetActive(false);
				HOTween.To(panel, FADE_DURATION, new TweenParms()
					.Prop("alpha", 0f, false)
					.OnComplete(() => { 
					gameObject.SetActive(false); 
					if (complete != null) complete();
				}));
			})
		);
	}

	public override void Hide(Action complete = null) {
		tipsLabel.text = tipsModel.GetTipsOne();
		gameObject.SetActive(true);
		HOTween.To(panel, FADE_DURATION, new TweenParms()
			.Prop("alpha", 1f, false)
			.OnComplete(() => {
				if (complete != null) complete();
				StartCoroutine("DisplayInStages");
			})
		);
		// Unused assets start unloading while the panel fades in.
		Resources.UnloadUnusedAssets();
	}

	private IEnumerator DisplayInStages() {
		pleaseWait.SetActive(true);
		HOTween.To(whiteTexture, 0.5f, new TweenParms()
			.Prop("alpha", 0f, false)
			.OnComplete(() => { 
				jonnyAnimation.Play(ANIMATION1);
			})
		);
		yield return new WaitForSeconds(3);
		tips.SetActive(true);
	}
	
	private void OnPlayWakeUpAnimation() {
		// Ignored while the second clip plays; otherwise it plays that clip and
		// WaitWakeUpAnimationFinished checks each physics step, then returns to the first clip.
		if (jonnyAnimation.IsPlaying(ANIMATION2)) {
			return;
		}

		jonnyAnimation.Play(ANIMATION2);
		jonnyAnimation.Rewind(ANIMATION1);
		StartCoroutine(WaitWakeUpAnimationFinished());
	}

	private IEnumerator WaitWakeUpAnimationFinished() {
		while (jonnyAnimation.IsPlaying(ANIMATION2)) {
			yield return new WaitForFixedUpdate();
		}
		jonnyAnimation.Play(ANIMATION1);
	}
}
