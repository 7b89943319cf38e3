/*
 * A dialog showing a message and a button that opens a link, with the text and URL taken from the
 * request; an optional callback runs when the dialog is unloaded.
 */
using UnityEngine;
using System.Collections;
using App.Controller.Common;
using App.View.Common;
using App.View.Common.Button;

namespace App.Controller
{
    public class WebPageRinkDialogController : DialogController
    {
        [SerializeField]
        protected TextView message;

        [SerializeField]
        protected TextView buttonName;

        [SerializeField]
        protected LoadWebViewDialogButton linkButton;

        System.Action callback;

        /// <summary>
        /// The callback runs before the base unload, and isBack is always passed to the base as
        /// false.
        /// </summary>
        public override UnityEngine.YieldInstruction Unload(bool isBack = false)
        {
            if (callback != null) {
                callback();
            }

            return base.Unload(false);
        }

        public override System.Collections.IEnumerator OnLoad(ControllerRequest request)
        {
            if (this.message != null) {
            this.message.text = request.Get<string>("Message");
            }

            if (this.buttonName != null) {
            this.buttonName.text = request.Get<string>("ButtonName");
            }

            if (this.linkButton != null) {
            this.linkButton.Url = request.Get<string>("LinkUrl");
            }

            this.callback = request.Get<System.Action>("Callback");

            // Opening this dialog empties the dialog history, so a later BackDialog has no earlier
            // dialog to return to.
            Global.History.ClearDialogStack();

            yield break;
        }
    }
}
