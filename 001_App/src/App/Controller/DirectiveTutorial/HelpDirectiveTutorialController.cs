/*
 * Runs the help tutorial, whose completion key is Help. InitRoutine takes the stoves object from
 * the request. OnCutoutStars places a clone of cutoutMask under contentTop over the StarsView of
 * each StoveStatusHelp that has one, and keeps the clones in cutoutObjects. OnDestoryCutoutObjects
 * destroys them all. A stove without a StarsView gets no cutout.
 */
using System.Collections;
using System.Collections.Generic;
using App.View.Common;
using App.View.Kitchen;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{

    public class HelpDirectiveTutorialController : DirectiveTutorialController
    {
        private GameObject stoves;
        private List<GameObject> cutoutObjects = new List<GameObject>();


        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            stoves = request.Get<GameObject>("Stoves");
            yield break;
        }

        protected override string GetTutorial()
        {
            return App.Util.DirectiveTutorialManager.Type.Help.ToString();
        }
        
        private void OnCutoutStars()
        {
            if (stoves == null)
            {
                return;
            }

            StoveStatusHelp[] stoveStatus = stoves.GetComponentsInChildren<StoveStatusHelp>();
            
            foreach (StoveStatusHelp status in stoveStatus)
            {
                StarsView stars = status.GetComponentInChildren<StarsView>();
                if (stars == null)
                {
                    continue;
                }

                GameObject cutoutObject = NGUITools.AddChild(contentTop.gameObject, cutoutMask.gameObject);
                Transform transform = cutoutObject.transform;
                // The clone starts at contentTop's local origin, so the star's position in the
                // clone's space becomes its offset, shifted 21 units left.
                transform.localPosition = cutoutObject.transform.InverseTransformPoint(stars.transform.position) +
                                   Vector3.left * 21f;

                cutoutObject.SetActive(true);
                cutoutObjects.Add(cutoutObject);
            }
        }

        private void OnDestoryCutoutObjects()
        {
            foreach (GameObject obj in cutoutObjects)
            {
                Destroy(obj);
            }
        }

    }

}
