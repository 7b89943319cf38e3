/*
 * Runs a UI dialog through its load and unload, keeping the parent SceneController's dialog count,
 * a dimming mask and the dialog history in step. Load finds the SceneController and can show a
 * loading indicator, which LoadAnimationStart hides again. LoadInternal raises the count, adds a
 * mask and pushes the dialog onto the history. Unload lowers the count, removes the mask and pops
 * the history, either directly or later through OnUnloadAnimationCompleted. Every mask in the
 * scene shares one alpha budget, so adding or removing a dialog re-spreads the alpha over all
 * masks still present.
 */
using System.Collections;
using UnityEngine;

namespace App.Controller
{
    public class DialogController : ControllerBase
    {
        /// <summary>
        /// Turned off on Awake, after the load animation and on Unload; no code here turns it back
        /// on.
        /// </summary>
        [SerializeField] protected App.View.Common.Button.CloseDialogButton backgroundCloseButton;
        public DialogMaskController maskPrefab;
        [SerializeField] protected Transform contentTop;

        /// <summary>
        /// Total alpha spread over every mask in the scene, so 0.3 with three masks gives each one
        /// 0.1.
        /// </summary>
        [SerializeField] protected float maskAlpha = 0.3f;
        [SerializeField] protected bool isShowLoadingIndicator = true;
        protected bool closeEnable = true;
        /// <summary>
        /// Read by OnUnloadAnimationCompleted to choose between BackDialog and PopDialogStack; the
        /// isBack parameters of Load and Unload are separate from this field.
        /// </summary>
        protected bool isBack;

        private DialogMaskController maskObject;
        protected SceneController sceneController;
        protected bool isAwaked;

        public SceneController SceneController
        {
            get { return sceneController; }
            set { sceneController = value; }
        }


        public bool CloseEnable
        {
            get { return closeEnable; }
            protected set { closeEnable = value; }
        }


        /// <summary>
        /// Removes any AudioListener that FindInParents finds from this object upward, then every
        /// listener on active children, so the dialog adds no listener to the scene.
        /// </summary>
        private void Awake()
        {
            AudioListener destroyTarget = NGUITools.FindInParents<AudioListener>(gameObject);

            if (destroyTarget != null)
            {
                Destroy(destroyTarget);
            }
            
            AudioListener[] t = GetComponentsInChildren<AudioListener>();
            if(t!=null)
            {
                for (int i = 0; i < t.Length; i++)
                {
                    Destroy(t[i]);
                }
            }

            CloseEnable = true;
            DisableBackgroundCloseButton();
        }


        /// <summary>
        /// The SceneController is looked up again on each Load, replacing any value set through the
        /// property.
        /// </summary>
        public override YieldInstruction Load(ControllerRequest request = null, bool pushHistory = true, bool isBack = false)
        {
            sceneController = NGUITools.FindInParents<SceneController>(gameObject);
            if (isShowLoadingIndicator)
            {
                // Hidden again in LoadAnimationStart once the animation begins.
                SceneLoadingSSView.GetInstance().WaitAndShow();
            }
            YieldInstruction durationAnimation = base.Load(request, pushHistory, isBack);
            return durationAnimation;
        }


        /// <summary>
        /// Sealed so that no subclass can skip the count, mask and history bookkeeping that Unload
        /// reverses.
        /// </summary>
        protected sealed override void LoadInternal(ControllerRequest request)
        {
            if (sceneController != null)
            {
                sceneController.DialogCount++;
            }
            ShowMask();
            Global.History.PushDialogScene(this, request);
            // Assigning this callback hands the history pop to OnUnloadAnimationCompleted instead
            // of Unload.
            unloadAnimationCompleted = OnUnloadAnimationCompleted;
        }

        protected override void LoadAnimationStart()
        {
            if (isShowLoadingIndicator)
            {
                SceneLoadingSSView.GetInstance().CancelAndHide();
            }
        }
        

        protected override void LoadAnimationCompleted()
        {
            DisableBackgroundCloseButton();

            base.LoadAnimationCompleted();
        }


        public override YieldInstruction Unload(bool isBack = false)
        {
            // A repeated call returns null before touching anything, so the dialog count is never
            // decremented twice for one dialog.
            if (unloadCalled)
            {
                return null;
            }
            DisableBackgroundCloseButton();
            
            if (sceneController != null)
            {
                sceneController.DialogCount--;
                // Clamped so that an extra Unload can't drive the count below zero.
                if (sceneController.DialogCount < 0)
                {
                    sceneController.DialogCount = 0;
                }
            }

            HideMask();

            // With no animation or no callback the history is popped here; otherwise the callback
            // set in LoadInternal does it.
            if (controllerAnimation == null || unloadAnimationCompleted == null)
            {
                Global.History.PopDialogStack();
            }

            // Always passes false to the base, whatever isBack the caller gave.
            return base.Unload(false);
        }

        protected virtual IEnumerator OnUnloadAnimationCompleted()
        {
            if (isBack)
            {
                Global.History.BackDialog();
            }
            else
            {
                Global.History.PopDialogStack();
            }

            yield return 0;
        }


        protected void ShowMask()
        {
            if (maskPrefab != null)
            {
                // The mask is placed under contentTop at unit scale and the local origin.
                maskObject = Instantiate(maskPrefab) as DialogMaskController;
                
                maskObject.transform.parent = contentTop;
                maskObject.transform.localScale = Vector3.one;
                maskObject.transform.localPosition = Vector3.zero;

                maskObject.FinalAlpha = maskAlpha;

                // The search includes the mask just created, so with two masks and maskAlpha 0.3
                // each one moves toward 0.15.
                DialogMaskController[] masks = FindObjectsOfType<DialogMaskController>();
                foreach (DialogMaskController mask in masks)
                {
                    mask.UpdateAlpha(maskAlpha / masks.Length, 0.5f);
                }
            }
        }


        /// <summary>
        /// Treats the last array entry as the mask that is going away and gives the others the
        /// FinalAlpha of the entry before it, split between them. With three masks, lastIndex is 1
        /// and masks 0 and 1 each get that alpha divided by 2.
        /// </summary>
        protected void HideMask()
        {
            DialogMaskController[] masks = FindObjectsOfType<DialogMaskController>();

            if (maskObject == null)
            {
                return;
            }

            if (masks.Length >= 2)
            {
                int lastIndex = masks.Length - 2;
                float alpha = masks[lastIndex].FinalAlpha;

                for (int i = 0; i <= lastIndex; ++i)
                {
                    if (masks[i].gameObject != null)
                    {
                        masks[i].UpdateAlpha(alpha / (lastIndex + 1), 0.5f);
                    }
                }
            }

            // The field is cleared only in the Hide callback, once the object is destroyed.
            maskObject.Hide(0.05f, () =>
            {
                Destroy(maskObject.gameObject);
                maskObject = null;
            });
        }

        public void DisableBackgroundCloseButton()
        {
            if (backgroundCloseButton != null)
            {
                backgroundCloseButton.enabled = false;
            }
        }
    }
}
