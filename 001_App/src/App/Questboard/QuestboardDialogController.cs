/*
 * Questboard dialog. On load it fetches the quest list and publishes it through the dispatcher.
 * Tapping a quest opens a popup placed above or below the tapped entry. Transition opens other
 * dialogs through MultiTransition. Finishing a quest calls the service, resets the questboard
 * clear flag, shows a result dialog, asks the scene to refresh its present list and then closes
 * this dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static App.Global;
using App.Controller;
using App.Prefs;

namespace App.Questboard
{
    public class QuestboardDialogController : DialogController
    {
		[SerializeField] protected GameObject acceptResultDialog;
        [SerializeField] protected GameObject questlistPopup;
        [SerializeField][Range(-150f, 150f)] protected float popupX = 110f;
        [SerializeField][Range(-200f, 200f)] protected float popupY = -140f;
        [SerializeField] protected UIDraggablePanel dragPanel;

        [SerializeField] protected List<DialogController> dialogs;
        [SerializeField] protected float reverseSlashold = -480f;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
			transform.localPosition = new Vector3(-1000f, 0f, 0f);

            yield return StartCoroutine(base.OnLoad(request));

            var service = new QuestboardService();
            yield return StartCoroutine(service.Request());

            var quests = service.quests;
            // With no quest list, the dispatcher is neither set nor notified, so bound views keep
            // whatever they showed before.
            if (quests == null) yield break;

            dispatcher.Set("quests", quests);
            dispatcher.Notify();
        }

        public IEnumerator OnClickShortcut(Quest quest, GameObject obj)
        {
            Vector3 pos = obj.transform.localPosition;
            // The entry's y is taken in the panel's frame by adding the panel's scroll offset;
            // entries lower than reverseSlashold flip the popup's vertical offset.
            float posY = pos.y + dragPanel.transform.localPosition.y;
            bool isReverese = posY < reverseSlashold;

            float x = popupX;
            // Example: an entry at y -300 in a panel scrolled to -250 gives posY -550, below -480,
            // so y becomes 140 instead of -140 and IsReverse is true.
            float y = (isReverese) ? (popupY * -1f) : popupY;

            var req = ControllerRequest.Create(
                "Position", new Vector3(x, y, 0f)
            );
            req.Set("Quest", quest);
            req.Set("Parent", gameObject);
            req.Set("IsReverse", isReverese);

            yield return StartCoroutine(SceneManager.InstantiateDialogModal(questlistPopup, req, obj, null, "Dialog2"));
        }

        public void Transition(string path, string action = "")
        {
            var dialog = new MultiTransition(path, dialogs, action);
            dialog.Load();

            // This dialog closes only when the transition resolves to a dialog; the empty dummy
            // coroutine is first attached to unloadAnimationCompleted.
            if (dialog.IsDialog())
            {
                unloadAnimationCompleted += dummy;
                SceneManager.CloseDialog(this);
            }
        }

        public IEnumerator dummy()
        {
            yield break;
        }

        public void FinishQuest(int id)
        {
            // Start finish.

            StartCoroutine(Finish(id));
        }

        public IEnumerator Finish(int id)
        {
            var service = new QuestboardService();
            yield return StartCoroutine(service.Finish(id));

            // On a scene-changing error it stops before the clear flag, the result dialog or the
            // present-list refresh are touched.
            if (SceneManager.IsErrorChangeScene)
            {
                yield break;
            }

            var questboard_clear_flag_prefab = Abstract<App.Prefs.Quest>.GetInstance();
            questboard_clear_flag_prefab.SetClearFlag(false, App.Prefs.Quest.QuestType.Questboard);

            yield return StartCoroutine(SceneManager.InstantiateDialogModal(acceptResultDialog, null, gameObject, null, "Dialog2"));
            // Waits 0.2 s after the result dialog is created, then calls UpdatePresentList on the
            // current scene through SendMessage.
            yield return new WaitForSeconds(0.2f);
            SceneManager.currentScene.SendMessage("UpdatePresentList");

            SceneManager.CloseDialog(this);
        }
    }
}
