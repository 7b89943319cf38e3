/*
 * Shows the terms of use, or the privacy policy when isPrivacyPolicy is set, fetched through
 * IAgreementService into the text view. By default, closing reopens the FAQ dialog as a modal.
 * TransitionFaq instead reopens it at the FAQ entry stored under 80000.
 */
using System.Collections;
using UnityEngine;
using App;
using App.Service;
using App.View.Common;
using Sollevik;

namespace App.Controller {
	public class FaqTermController : DialogController {
		[SerializeField]
		protected TextView view;
		[SerializeField]
		protected FaqController faqDialog = null;
		[SerializeField]
		protected bool isPrivacyPolicy = false;

		public override IEnumerator OnLoad(ControllerRequest request) {
			// This is the default close action; TransitionFaq replaces it before closing.
			unloadAnimationCompleted = OnUnloadAnimationCompletedSelf;

			if (isPrivacyPolicy) {
				Debug.Log("GetPrivacyPolicy");
				// The error callback does nothing, so a failed fetch leaves the view's current
				// text.
				Sollevik.Service.GetService<IAgreementService>().GetPrivacyPolicy(InitView, (Error error) => {});
			} else {
				Debug.Log("GetUsePolicy");
				Sollevik.Service.GetService<IAgreementService>().GetUsePolicy(InitView, (Error error) => {});
			}

			yield return new WaitForFixedUpdate();
		}
		private void InitView(Agreement agreement) {
			if (view == null) { return; }
			// A null agreement clears the text rather than keeping the old content.
			view.text = (agreement == null) ? string.Empty : agreement.Body;
			// Fits the box collider to the new text.
			NGUITools.UpdateWidgetCollider(view.GetComponent<BoxCollider>(), false);
		}

		// 問い合わせ呼び出し
		public void TransitionFaq(){
			unloadAnimationCompleted = OnUnloadAnimationCompletedTransitionFaq;
			Global.SceneManager.CloseDialog(this);
		}

		private IEnumerator OnUnloadAnimationCompletedTransitionFaq() {
			// FaqController.OnLoad receives this entry as Faq and passes it to Transition.
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(faqDialog.gameObject, ControllerRequest.Create("Faq", FaqService.instance.FaqList[80000])));
		}
		
		private IEnumerator OnUnloadAnimationCompletedSelf() {
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(faqDialog.gameObject));
		}
	}
}
