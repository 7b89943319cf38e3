using System.Collections;
using App.View.Interior;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    /// <summary>
    /// Uses the inspector-chosen key from its base, turns off the RoomInitializer passed in the
    /// request for the length of the tutorial, and turns it back on in Finish before the base
    /// Finish closes the dialog.
    /// </summary>
    public class InteriorDirectiveTutorialController : CommonDirectiveTutorialController
    {
        private RoomInitializer roomInitializer;
    
        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            GameObject go = request.Get<GameObject>("RoomInitializer");
            if (go != null)
            {
                roomInitializer = go.GetComponent<RoomInitializer>();
            }

            if (roomInitializer != null)
            {
                roomInitializer.enabled = false;
            }

            yield break;
        }

        protected override IEnumerator Finish()
        {
            if (roomInitializer != null)
            {
                roomInitializer.enabled = true;
            }

            yield return StartCoroutine(base.Finish());
        }
    }
}
