using System.Collections;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    /// <summary>
    /// Uses the inspector-chosen key from its base and takes the GameObject under "Container" from
    /// the request; Finish then defers to the base Finish.
    /// </summary>
    public class KFCommonDirectiveTutorialController : CommonDirectiveTutorialController
    {
        [SerializeField] private GameObject finger;
        private GameObject container;
    
        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            container = request.Get<GameObject>("Container");
            yield break;
        }

        protected override IEnumerator Finish()
        {
            if (container != null)
            {
                UnlockPopupDialogController popup = container.GetComponentInChildren<UnlockPopupDialogController>();
            }

            yield return StartCoroutine(base.Finish());
        }
    }
}
