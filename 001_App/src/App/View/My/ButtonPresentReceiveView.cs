/*
 * Forwards a click to the present item view set by UpdateWidget, ignores clicks before one is set,
 * and fades out or resets on request.
 */
using UnityEngine;
using App.Controller.My;

namespace App.View.My {
	public class ButtonPresentReceiveView : ViewBase {
		[SerializeField] protected FadeAnimation fadeAnime;

		protected PresentItemView view;

		public void UpdateWidget(PresentItemView view) {
			this.view = view;
		}

		private void OnClick() {
			if (this.view != null) {
				this.view.Receive();
			}
		}

		public void FadeOut() {
			fadeAnime.Play(FadeAnimation.FadeType.OUT);
		}

		public void ResetFade() {
			fadeAnime.Reset();
		}
	}
}
