/*
 * Runs the MyOther tutorial, whose completion key is MyOther. InitRoutine takes the help button
 * from the request. OnShowTutorialPoint attaches a clone of the finger prefab to that button.
 * Finish sends OnClick to the button, so its click action runs as the tutorial ends and before the
 * base Finish closes the dialog.
 */
using System.Collections;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    public class MyOtherDirectiveTutorialController : DirectiveTutorialController
    {
        [SerializeField] private GameObject finger;
        private GameObject helpButton;
    
        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            helpButton = request.Get<GameObject>("HelpButton");
            yield break;
        }

        protected override IEnumerator Finish()
        {
            if(helpButton != null)
            {
                helpButton.SendMessage("OnClick");
            }

            yield return StartCoroutine(base.Finish());
        }

        protected override string GetTutorial()
        {
            return App.Util.DirectiveTutorialManager.Type.MyOther.ToString();
        }

        private void OnShowTutorialPoint()
        {
            if (helpButton != null)
            {
                // The local variable hides the field; this.finger is the template and the local is
                // its clone.
                GameObject finger = NGUITools.AddChild(helpButton, this.finger);
                finger.transform.localPosition = new Vector3(40, -40, 0);
                finger.transform.eulerAngles = new Vector3(0, 180 , 135);
                // AddChild leaves the clone at unit scale, so this sets it to 0.6.
                finger.transform.localScale *= 0.6f;
            }
        }
    }
}
