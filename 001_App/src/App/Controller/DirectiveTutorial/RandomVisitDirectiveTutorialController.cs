/*
 * Runs the random-visit tutorial, whose completion key is RandomVisit. Setup hides the finger
 * before the first step shows. OnFocusRandomVisitButton moves the cutoutMask itself onto the
 * button, without cloning it, and places the finger next to it. OnAdjustButtonCollider fits the
 * current step's collider to that mask. Finish clicks the button before the base Finish closes the
 * dialog.
 */
using System.Collections;
using App.View.Common;
using App.View.Common.Button;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    public class RandomVisitDirectiveTutorialController : DirectiveTutorialController
    {
        [SerializeField] private Transform finger;
        private GameObject randomVisitButton;

        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            randomVisitButton = request.Get<GameObject>("RandomVisitButton");
            yield break;
        }

        protected override void Setup()
        {
            base.Setup();
            finger.gameObject.SetActive(false);
        }

        protected override string GetTutorial()
        {
            return App.Util.DirectiveTutorialManager.Type.RandomVisit.ToString();
        }

        protected override IEnumerator Finish()
        {
            if (randomVisitButton != null)
            {
                randomVisitButton.SendMessage("OnClick");
            }

            yield return StartCoroutine(base.Finish());
        }

        private void OnFocusRandomVisitButton()
        {
            if (randomVisitButton == null)
            {
                return;
            }

            // Moves the template mask itself, 40 units below the button's position.
            Transform adjust = AdjustMaskPosition(cutoutMask.transform, randomVisitButton.transform.position, Vector3.down * 40);
            adjust.gameObject.SetActive(true);
            // The finger goes 100 right and 100 down from the mask.
            finger.localPosition = cutoutMask.transform.localPosition + new Vector3(100, -100, 0);
            finger.gameObject.SetActive(true);
        }

        private void OnAdjustButtonCollider()
        {
            if (randomVisitButton == null)
            {
                return;
            }

            AdjustStepCollider(cutoutMask.transform);
        }
    }
}
