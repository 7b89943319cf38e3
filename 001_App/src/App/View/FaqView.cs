/*
 * Shows one FAQ entry's title and, on a detail click, hands that entry to the FaqController's
 * Transition coroutine.
 */
using UnityEngine;

namespace App.View
{
	public class FaqView : ViewBase
	{
		// モデル ------------------------------
		protected App.Model.Faq faq;
		public App.Model.Faq Faq
		{
			set { faq = value; }
		}

		// 処理 ------------------------------
		public override void UpdateView()
		{
			// The model is set through the Faq property; until then the label is left as it is.
			if (faq == null)
				return;

			UILabel label = transform.FindChild("Title").GetComponent<UILabel>();
			label.text = faq.title;
		}

		private void OnClickDetailButton()
		{
			App.Controller.FaqController controller = GetController() as App.Controller.FaqController;
			StartCoroutine(controller.Transition(faq));
		}
	}
}
