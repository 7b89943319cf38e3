/*
 * Runs the story-quest guided tutorial. InitRoutine takes the menu button, the story button and
 * the quest icon from the request, and points the two guidance trails at the buttons. The private
 * handlers then highlight the menu button, open the menu, highlight the story button and finally
 * mask it again with a collider. Each highlight places the step's finger relative to the added
 * cutout. When the base finish routine completes, the quest icon is clicked in code so the player
 * ends up on the quest view.
 */
using System.Collections;
using UnityEngine;
using App.Util;
using App.View.Common.Button;
using App.View.My.MyIcon;

namespace App.Controller.DirectiveTutorial {
	/// <summary>
	/// ストーリー進行指示チュートリアル.
	/// </summary>
	public class StoryQuestDirectiveTutorialController : DirectiveTutorialController {
		[SerializeField] private GameObject finger;									// フィンガー.
		[SerializeField] private TrailPosition step1PointTrail;						// ガイダンス1 尻尾位置.
		[SerializeField] private TrailPosition step2PointTrail;						// ガイダンス2 尻尾位置.

		private GameObject menuButton;
		private GameObject storyButton;

		private GameObject questIconView;

		//================================================================================
		// コルーチン.
		//================================================================================

		// 初期化.
		protected override IEnumerator InitRoutine(ControllerRequest request) {
			// リクエスト.
			menuButton = request.Get<GameObject>("MenuButton");
			storyButton = request.Get<GameObject>("StoryButton");
			questIconView = request.Get<GameObject>("QuestIconView");

			// コンポーネント.
			if (menuButton != null) {
				// A trail is retargeted only when the request supplied its button; otherwise the
				// trail keeps its serialized target.
				step1PointTrail.Target = menuButton;
			}
			if (storyButton != null) {
				step2PointTrail.Target = storyButton;
			}
			yield break;
		}

		//================================================================================
		// イベント.
		//================================================================================

		// チュートリアルID.
		protected override string GetTutorial() {
			// The StoryQuest enum member's name is the tutorial ID, so renaming that member
			// changes the ID.
			return DirectiveTutorialManager.Type.StoryQuest.ToString();
		}

		// チュートリアル終了.
		protected override IEnumerator Finish() {
			// The quest view opens only after the base finish coroutine has fully run.
			yield return StartCoroutine(base.Finish());
			// クエスト表示にジャンプ.
			if (questIconView != null) {
				MyIconQuestView btn = questIconView.GetComponent<MyIconQuestView>();
				if (btn != null) {
					// SendMessage calls OnClick on every component of the GameObject; the
					// GetComponent check only makes sure a MyIconQuestView is present first.
					btn.SendMessage("OnClick");
				}
			}
		}

		/// <summary>
		/// メニューボタンにフォーカスあてる.
		/// </summary>
		private void OnFocusMenuButton() {
			if (menuButton == null) {
				return;
			}

			// チュートリアルマスクの調整.
			cutoutMask.width = 100;
			cutoutMask.height = 100;
			Transform maskTrans = AddCutoutMask(menuButton.transform);

			// Fingerの調整.
			Transform fingerTrans = GetCurrentStep().GetFinger().transform;
			// The finger sits 100 right of and 50 below the mask's local position, so a mask at
			// (20, 300) puts the finger at (120, 250).
			fingerTrans.localPosition = maskTrans.localPosition + new Vector3(100.0f, -50.0f, 0.0f);

			// コライダーの調整.
			AdjustStepCollider(maskTrans);
		}

		/// <summary>
		/// メニュー開く.
		/// </summary>
		private void OnShowMenu() {
			if (menuButton == null) {
				return;
			}

			IconMenuButton btn = menuButton.GetComponent<IconMenuButton>();
			if (btn != null) {
				btn.SendMessage("Execute");
			}
		}

		/// <summary>
		/// ストーリーボタンにフォーカスあてる.
		/// </summary>
		private void OnFocusStoryButton() {
			if (storyButton == null) {
				return;
			}
			// チュートリアルマスクの調整.
			cutoutMask.width = 100;
			cutoutMask.height = 100;
			Transform maskTrans = AddCutoutMask(storyButton.transform);

			// Fingerの調整.
			Transform fingerTrans = GetCurrentStep().GetFinger().transform;
			// Unlike the menu focus, this step adjusts no collider; OnLastStep does that, adding
			// another mask on the same button.
			fingerTrans.localPosition = maskTrans.localPosition + new Vector3(100.0f, -50.0f, 0.0f);
		}
		
		/// <summary>
		/// 最後のステップ.
		/// </summary>
		private void OnLastStep() {
			Transform maskTrans = AddCutoutMask(storyButton.transform);
			AdjustStepCollider(maskTrans);
		}
	}
}
