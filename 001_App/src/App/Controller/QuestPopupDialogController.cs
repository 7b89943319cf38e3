/*
 * Popup placed over the quest board that shows a quest's navigation label and a localized button
 * label. Its button asks the parent QuestboardDialogController to move to the quest's navigation
 * path and then closes the popup. The opening tween replays every time the popup is enabled.
 */
using UnityEngine;
using System.Collections;

using App.Controller;

namespace App.Controller
{
	public class QuestPopupDialogController : PopupDialogController
	{
		[SerializeField] protected UITweener openTween;

		protected App.Questboard.Quest quest;
		protected bool isReverse;

		protected GameObject parent;

		#region monobehaviour_field

		[SerializeField]
		protected GameObject background;

		#endregion

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			Vector3 pos = request.Get<Vector3> ("Position");
			quest = request.Get<App.Questboard.Quest> ("Quest");
			parent = request.Get<GameObject> ("Parent");
			isReverse = request.Get<bool> ("IsReverse");

			transform.localPosition = pos;
			// With IsReverse set, the background is flipped 180 degrees about the X axis.
			if (isReverse && background != null) {
				background.transform.localRotation = Quaternion.Euler (180, 0, 0);
			}

			// 文言決定
			string label = quest.navigation.title;
			// The key parts are joined with underscores; for example, a type "Foo" gives
			// "Questboard_Button_Label_Foo", and "Sale" also gets "_" plus its target appended.
			string buttonKey = string.Join ("_", new string[] {
				"Questboard",
				"Button",
				"Label",
				quest.navigation.type
			});
			if (quest.navigation.type == "Sale") {
				buttonKey += "_" + quest.navigation.target;
			}

			dispatcher.Set ("NaviLabel", label);
			dispatcher.Set ("NaviButtonLabel", Localization.Localize (buttonKey));
			dispatcher.Notify ();
			yield return 0;
		}

		/// <summary>
		/// The tween is reset before it plays, so it starts from the beginning on each enable.
		/// </summary>
		public void OnEnable ()
		{
			if (openTween != null) {
				openTween.Reset ();
				openTween.Play ();
			}
		}

		public void OnClickButton ()
		{
			// The parent comes from the request; without a QuestboardDialogController on it, the
			// popup only closes.
			App.Questboard.QuestboardDialogController controller = parent.GetComponent<App.Questboard.QuestboardDialogController> ();
			if (controller != null) {
				controller.Transition (quest.navigation.path, quest.navigation.action);
			}
            Global.SceneManager.CloseDialog(this);
		}
	}
}
