/*
 * Drives a guided tutorial shown as a dialog, one StepView at a time. OnLoad turns off the main
 * UICamera and the sleep process, runs the subclass InitRoutine, localizes every label, calls
 * Setup and hides all steps before showing the first. OnNextStep hides the current step and shows
 * the next one. After the last step, Finish records the key from GetTutorial as done and closes
 * the dialog, and OnUnload restores the camera and the sleep process. The protected helpers place
 * clones of cutoutMask and the current step's collider over targets in the screen behind.
 */
using System.Collections.Generic;
using App.Prefs;
using App.Util;
using App.View.Common.Button;
using App.View.DirectiveTutorial;
using UnityEngine;
using System.Collections;
using App.View.FriendList;
using App.Controller.FriendList;

namespace App.Controller.DirectiveTutorial
{
    // The game's quest StepView lives in the global namespace and would win over the using above.
    using StepView = App.View.DirectiveTutorial.StepView;

    public abstract class DirectiveTutorialController : DialogController
    {
        /// <summary>
        /// Steps play in list order; the list must not be empty, because Show reads steps[0].
        /// </summary>
        public List<StepView> steps;
        public UITexture texture;
        [SerializeField] protected UITexture cutoutMask;

        private int index;
        /// <summary>
        /// Set to steps.Count in OnLoad; it marks the end of the sequence, not the last valid
        /// index.
        /// </summary>
        private int lastIndex;
        /// <summary>
        /// Blocks OnNextStep while a step transition is running.
        /// </summary>
        private bool isStep;
        private UICamera mainUICamera;

        public sealed override IEnumerator OnLoad(ControllerRequest request)
        {
            mainUICamera = request.Get<UICamera>("UICamera");
            if (mainUICamera != null)
            {
                // Stops NGUI input reaching the screen behind until OnUnload turns the camera back
                // on.
                mainUICamera.enabled = false;
            }

            AppSleepHandler.GetInstance().DisableProcess();
            this.texture.alpha = 0;

            yield return StartCoroutine(InitRoutine(request));

            LocalizeTextToAll();

            Setup();

            foreach (StepView step in steps)
            {
                step.gameObject.SetActive(false);
            }

            lastIndex = steps.Count;

            // Show is started and not awaited, so OnLoad finishes while the first step is still
            // appearing.
            StartCoroutine(Show());
        }

        public override IEnumerator OnUnload()
        {
            AppSleepHandler.GetInstance().EnableProcess();
            if (mainUICamera != null)
            {
                mainUICamera.enabled = true;
            }
            yield break;
        }

        protected abstract IEnumerator InitRoutine(ControllerRequest request);

        protected virtual void Setup()
        {
            
        }

        protected abstract string GetTutorial();

        /// <summary>
        /// Clones the cutoutMask template under the current step and moves the clone onto trans.
        /// Callers set width and height on the template first, because each clone copies them.
        /// Returns null when no template is assigned.
        /// </summary>
        protected Transform AddCutoutMask(Transform trans)
        {
            if (cutoutMask == null)
            {
                Debug.LogError("cutoutMask is null");
                return null;
            }

            GameObject maskObject = NGUITools.AddChild(GetCurrentStep().gameObject, cutoutMask.gameObject);
            Transform maskTransform = AdjustMaskPosition(maskObject.transform, trans.position);
            maskObject.SetActive(true);

            return maskTransform;
        }

        protected Transform AdjustMaskPosition(Transform maskTransform, Vector3 position)
        {
            return AdjustMaskPosition(maskTransform, position, Vector3.zero);
        }

        protected Transform AdjustMaskPosition(Transform maskTransform, Vector3 position, Vector3 option)
        {
            // The target is taken into the mask's own space and added to its local position, so it
            // lands exactly on target only when the mask has unit scale and no rotation; z is
            // zeroed to keep the depth.
            Vector3 grid = maskTransform.InverseTransformPoint(position);
            grid.z = 0;
            maskTransform.localPosition += grid + option;

            return maskTransform;
        }

        /// <summary>
        /// Fits the current step's BoxCollider to the widget bounds of trans, centred on
        /// trans.localPosition, so trans should share the collider's parent space, as a mask from
        /// AddCutoutMask does.
        /// </summary>
        protected BoxCollider AdjustStepCollider(Transform trans)
        {
            BoxCollider collider = GetCurrentStep().collider as BoxCollider;
            if (collider == null)
            {
                Debug.LogError("boxcollider is null");
                return null;
            }
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(trans);
            collider.center = trans.localPosition;
            collider.size = new Vector3(bounds.size.x, bounds.size.y, 0);

            return collider;
        }

        protected void LocalizeTextToAll()
        {
            List<UILocalize> list = new List<UILocalize>();
            // Passing true includes inactive children, so steps that are still hidden get
            // localized too.
            list.AddRange(GetComponentsInChildren<UILocalize>(true));
            list.ForEach(t =>
                {
                    t.Localize();
                });
        }

        /// <summary>
        /// Marks the tutorial done, resets the step state and asks the scene manager to close this
        /// dialog.
        /// </summary>
        protected virtual IEnumerator Finish()
        {
            App.Prefs.DirectiveTutorial get = App.Prefs.Abstract<App.Prefs.DirectiveTutorial>.GetInstance();
            get.Set(GetTutorial(), true);

            index = 0;
            isStep = false;

            Global.SceneManager.CloseDialog(this);
            yield break;
        }

        protected StepView GetCurrentStep()
        {
            return steps[index];
        }

        /// <summary>
        /// Only the first step is auto-stepped here; OnNextStep calls AutoStep itself for later
        /// steps.
        /// </summary>
        private IEnumerator Show()
        {
            StepView next = steps[index];
            yield return StartCoroutine(next.Show(texture));

            if (index == 0)
            {
                steps[index].AutoStep();           
            }
        }

        private IEnumerator Hide()
        {
            StepView current = steps[index];
            yield return StartCoroutine(current.Hide());
        }

        private IEnumerator OnNextStep()
        {
            if (isStep)
            {
                yield break;
            }

            isStep = true;

            // With three steps lastIndex is 3: from index 0 and 1 it moves to the next step, and
            // from index 2 it goes to Finish.
            if (index < lastIndex - 1)
            {
                yield return StartCoroutine(Hide());
                ++index;
                yield return StartCoroutine(Show());
                // isStep is cleared before AutoStep so that the new step can advance again.
                isStep = false;
                steps[index].AutoStep();
            }
            else
            {
                yield return StartCoroutine(Hide());
                yield return StartCoroutine(Finish());
            }
        }

        /// <summary>
        /// Disabling this object destroys it.
        /// </summary>
        private void OnDisable()
        {
            Destroy(gameObject);
        }
    }
}
