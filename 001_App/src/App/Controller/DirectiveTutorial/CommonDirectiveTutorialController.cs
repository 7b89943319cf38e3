/*
 * Runs a tutorial that needs no request data and whose completion key is the name of the type
 * chosen in the inspector.
 */
using System.Collections;
using App.Util;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    public class CommonDirectiveTutorialController : DirectiveTutorialController
    {
        [SerializeField] private DirectiveTutorialManager.Type type;

        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            yield break;
        }

        protected override string GetTutorial()
        {
            return type.ToString();
        }
    
    }
}
