/*
 * Runs the closet-save tutorial, whose completion key is the ClosetSave type name. InitRoutine
 * takes the ClosetController from the GameObject stored under "ClosetController" in the request.
 * OnSaveAvatar runs that controller's SaveAvatar and then reports back.
 */
using System.Collections;
using App.Controller.Closet;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    public class ClosetSaveDirectiveTutorialController : DirectiveTutorialController
    {
        private ClosetController controller;

        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            GameObject go = request.Get<GameObject>("ClosetController");
            if (go != null)
            {
                controller = go.GetComponent<ClosetController>();
            }

            yield break;
        }

        protected override string GetTutorial()
        {
            return App.Util.DirectiveTutorialManager.Type.ClosetSave.ToString();
        }

        /// <summary>
        /// onFinish runs even when no ClosetController was found, so the caller always continues;
        /// it must not be null.
        /// </summary>
        private IEnumerator OnSaveAvatar(System.Action onFinish)
        {
            if (controller != null)
            {
                yield return StartCoroutine(controller.SaveAvatar());
            }
            onFinish();
        }

    }
}
