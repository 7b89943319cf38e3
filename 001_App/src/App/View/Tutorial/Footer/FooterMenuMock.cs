/*
 * Waits waitSecond, shows or hides the footer menu view as configured, then waits 0.3 seconds
 * more. PlayReverse does the opposite action at once. Show and Hide on the view do nothing when it
 * is already in that state.
 */
using System.Collections;
using UnityEngine;

namespace App.View.Tutorial.Footer
{
	public class FooterMenuMock : MockAnimation
	{
		[SerializeField]
		private TutorialFooterMenuView	footerMenuView;
		[SerializeField]
		private ActionType				actionType;
		[SerializeField]
		private float					waitSecond = 0.5f;

		public override IEnumerator	Play()
		{
			yield return new WaitForSeconds(waitSecond);

			if (actionType == ActionType.Show) {
				footerMenuView.Show();
			} else {
				footerMenuView.Hide();
			}

			yield return new WaitForSeconds(0.3f);
		}

		public override IEnumerator	PlayReverse()
		{
			if (actionType == ActionType.Show) {
				footerMenuView.Hide();
			} else {
				footerMenuView.Show();
			}

			yield break;
		}

		protected enum ActionType
		{
			Show, Hide
		}
	}
}
