/*
 * Result dialog that shows the success buttons or the failure button based on the request's
 * IsSuccess. Text and text pivot are optional. The web view button disables the success buttons,
 * opens the request's Url and waits for the web view's close callback before closing this dialog;
 * an empty Url closes it at once. Both button groups are hidden again once the close animation
 * completes.
 */
namespace App.Controller
{
    using System.Collections;

    using App.View.Common;
    using App.Service;
    using App.Model;

    using UnityEngine;

    public class FeatureRaidResultDialogController : DialogController
    {
        [SerializeField]
        protected TextView text;

        [SerializeField]
        protected GameObject buttonsSuccess;

        [SerializeField]
        protected GameObject buttonFailed;

        [SerializeField]
        protected ButtonManagerView[] successButtons;

        [SerializeField]
        protected WebViewDialogController webviewDialogPrefab;

        protected string webviewUrl = string.Empty;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            isBack = request.Get<bool>("IsBack");

            // Read as an object so a missing pivot can be detected. When present it must unbox as
            // int before the cast to UIWidget.Pivot.
            var pivotAsObjcet = request.Get<object>("TextPivot");
            if (pivotAsObjcet != null)
            {
                var pivot = (UIWidget.Pivot)(int)pivotAsObjcet;
                text.pivot = pivot;
            }

            var mainText = request.Get<string>("Text");
            var isSuccess = request.Get<bool>("IsSuccess");
            webviewUrl = request.Get<string>("Url");

            // Empty or missing text keeps the label's current text.
            if (!string.IsNullOrEmpty(mainText))
            {
                this.text.text = mainText;
            }

            SwitchButtonsActive(isSuccess);
            buttonFailed.gameObject.SetActive(!isSuccess);
            SwitchButtons(true);
            yield return 0;
        }

        public IEnumerator OnClickWebviewButton()
        {
            SwitchButtons(false);
            
            if (!string.IsNullOrEmpty(webviewUrl))
            {
                var isClosed = false;
                System.Action callback = () =>
                                {
                                    isClosed = true;
                                };

                new MultiTransition(MultiTransition.Type.WebViewDialog.ToString(), webviewUrl, null, webviewDialogPrefab).Load(callback);
                
                // Polled once per fixed update. The dialog stays open until the callback sets
                // isClosed.
                while (!isClosed)
                {
                    yield return new WaitForFixedUpdate();
                }
            }

            Global.SceneManager.CloseDialog(this);
        }
        
        protected void SwitchButtons(bool isActive)
        {
            if (successButtons != null)
            {
                foreach (var button in successButtons)
                {
                    // Only buttons whose enabled state differs from the target are toggled.
                    if (isActive == button.IsEnable())
                    {
                        continue;
                    }

                    button.Toggle(isActive);
                }
            }
        }

        protected void SwitchButtonsActive(bool isActive)
        {
            if (successButtons != null)
            {
                foreach (var button in successButtons)
                {
                    button.gameObject.SetActive(isActive);
                }
            }
        }

        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            SwitchButtonsActive(false);
            buttonFailed.SetActive(false);
            yield return StartCoroutine(base.OnUnloadAnimationCompleted());
        }
    }
}
