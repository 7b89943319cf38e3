/*
 * Shows a thanks-letter dialog with a header title, a points text and a slider gauge, and animates
 * the gauge from the before values to the after values of an Accept model. UpdateWidget must run
 * first, because UpdateSlider reads the stored model and format strings. A title level-up takes
 * two UpdateSlider passes: the first fills the gauge to 1 and sets isUpdated, and the second
 * resets it to 0 under the new title and fills it to the new progress.
 */
using UnityEngine;
using System.Collections;
using App.Model.ThanksLetter;
using App.View.Common;
using Holoville.HOTween;

namespace App.View.ThanksLetter
{
	public class ThanksLetterDialogView : ViewBase
	{
		[SerializeField] protected TextView headerTitleText;
		[SerializeField] protected UISprite badgeImage;
		[SerializeField] protected UISlider pointSlider;
		[SerializeField] protected TextView pointText;
		[SerializeField] protected BoxCollider[] buttonColliders;
		
		protected Accept accept;
		/// <summary>
		/// Set between the fill-to-full pass and the following pass of a level-up, and cleared at
		/// the end of that second pass.
		/// </summary>
		protected bool isUpdated;
		protected string titleFormat = string.Empty;
		protected string pointFormat = string.Empty;

		public void UpdateWidget(Accept model)
		{
			accept = model;
			titleFormat = Localization.instance.Get("ThanksLetterOpenDialog_Text_Title_Format");
			pointFormat = Localization.instance.Get("ThanksLetterOpenDialog_Text_Point");

			if(accept.title.IsNoTitle()) {
				headerTitleText.text = Localization.instance.Get("ThanksLetterOpenDialog_Text_Title_None");
			} else {
				headerTitleText.text = string.Format(titleFormat, accept.title.name, accept.title.level);
			}

			pointText.text = string.Format(pointFormat, accept.GetBeforeRemainPoint());
			pointSlider.value = accept.GetBeforeProgress();
		}

		public IEnumerator UpdateSlider()
		{
			yield return new WaitForSeconds(0.4f);

			if(accept.isTitleUpdate() && !isUpdated) {
				pointText.text = string.Format(pointFormat, "0");

				yield return StartCoroutine(PlaySliderAnimation(1.0f));

				isUpdated = true;
			} else {
				if(accept.isTitleUpdate()) {
					pointSlider.value = 0.0f;

					// ゲージ用の文字列を更新後の物に変更
					headerTitleText.text = string.Format(titleFormat, accept.title_updated.name, accept.title_updated.level);
				}

				yield return new WaitForSeconds(0.2f);

				pointText.text = string.Format(pointFormat, accept.GetAfterRemainPoint());

				yield return StartCoroutine(PlaySliderAnimation(accept.GetAfterProgress()));

				isUpdated = false;
			}
		}

		private IEnumerator PlaySliderAnimation(float value)
		{
			// The tween is relative: going from 0.3 to 1.0, it adds 0.7 over 1 s with cubic
			// ease-out.
			float addValue = value - pointSlider.value;

			Tweener tweener = HOTween.To(pointSlider, 1.0f, new TweenParms().Prop("value", addValue, true).Ease(EaseType.EaseOutCubic));

			// Polls every fixed update until the tween ends. The final assignment then sets the
			// exact target in case the tween steps fall short of it.
			while(!tweener.isComplete) {
				yield return new WaitForFixedUpdate();
			}

			pointSlider.value = value;
		}

		public void SetActiveButtons(bool isActive)
		{
			// Without a collider array there is nothing to toggle.
			if(buttonColliders == null) return;

			foreach(BoxCollider col in buttonColliders) {
				col.enabled = isActive;
			}
		}
	}
}
