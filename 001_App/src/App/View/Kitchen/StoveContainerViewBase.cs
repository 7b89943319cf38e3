/*
 * Holds the stove model shown by a stove container. Each time the widget is updated it records the
 * stove's status and rebuilds the content, and the new content's StoveStatusBase then receives the
 * stove and draws itself.
 */
using App.Controller;
using App.Model;
using App.Model.Kitchen;
using App.View.Common;
using UnityEngine;

namespace App.View.Kitchen
{
    public class StoveContainerViewBase : ContainerViewBase
    {
        protected Stove stove;
        protected string currentStatus;
        protected StoveStatusBase stoveStatus;

        public override void UpdateWidget(ModelBase model)
        {
            stove = model as Stove;
            currentStatus = stove.Status;
            ReplaceContent();
        }

        protected override void OnReplace(GameObject obj)
        {
            // status comes from the base container. Content without a StoveStatusBase is left
            // uninitialised, and stoveStatus becomes null.
            stoveStatus = status as StoveStatusBase;
            if(stoveStatus == null) {
                return;
            }

            // Initialize runs first because Draw reads the stove and controller it sets.
            stoveStatus.Initialize(stove);
            stoveStatus.Draw();
        }
    }
}
