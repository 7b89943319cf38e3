/*
 * Asks the user to allow push notifications for a given context type. OnLoad pauses
 * AppSleepHandler processing, sets localized text for the type, and replaces the OK and Cancel
 * actions when the request provides them. OK registers for push and records that the dialog was
 * shown, while Cancel records the cancellation. Both buttons send an action log, close the dialog
 * and then run their action. When the unload animation completes, sleep processing is enabled
 * again before the base handler runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using App.Util;
using ActionLog = App.Util.ActionLog;
using Sy;
using Sy.Domain.Twitter;
using App.Service;

namespace App.Controller
{
    public class PushConfirmDialogController : ConfirmDialogController
    {
        protected Util.PushConfirmManager.type type;

        /// <summary>
        /// Maps each type to a localization key.
        /// </summary>
        protected Dictionary<Util.PushConfirmManager.type, string> typeMessages = new Dictionary<Util.PushConfirmManager.type, string>()
        {
           { Util.PushConfirmManager.type.Cook, "Push_Confirm_Text_Cook"},
           { Util.PushConfirmManager.type.Stamina, "Push_Confirm_Text_Stamina"},
           { Util.PushConfirmManager.type.Friend, "Push_Confirm_Text_Friend"},
           { Util.PushConfirmManager.type.Setting, "Push_Confirm_Text_Setting"}
        };

        /// <summary>
        /// ロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // Reset so the log sent for this dialog does not carry an earlier result.
            this.ok = false;

            // Paired with EnableProcess in OnUnloadAnimationCompleted.
            AppSleepHandler.GetInstance().DisableProcess();

            this.type = request.Get<PushConfirmManager.type>("Type");
            System.Action paramOkButtonAction = request.Get<System.Action> ("OkButtonAction");
            System.Action paramCancelButtonAction = request.Get<System.Action> ("CancelButtonAction");

			// まだ仕様も固まっていないので普通のアラートを出す処理も入れている
			if (this.type != 0)
			{
				confirmText.text = Localization.instance.Get(getTypeMessage (this.type));
			}

            // Request actions override only when they are non-null; otherwise any earlier actions
            // stay.
            if (paramOkButtonAction != null)
            {
                this.okButtonAction = paramOkButtonAction;
            }
            if (paramCancelButtonAction != null)
            {
                this.cancelButtonAction = paramCancelButtonAction;
            }
            yield return 0;
        }

        protected override IEnumerator OnUnloadAnimationCompleted()
		{
            AppSleepHandler.GetInstance().EnableProcess();

			yield return StartCoroutine (base.OnUnloadAnimationCompleted ());
		}

        public void Ok()
        {
            this.ok = true;
            // ok is set before the log is sent, so the log records the user's choice.
            sendActionLog();
			SyPushNotification.RegistService();
			PushConfirmManager.ShownSystemPushDialog();
            // The action runs after CloseDialog has been called.
            Global.SceneManager.CloseDialog(this);
            if (this.okButtonAction != null)
            {
                this.okButtonAction();
            }
        }

        public void Cancel()
        {
            this.ok = false;
            sendActionLog();
			PushConfirmManager.CancelPushConfirmDialog();
            Global.SceneManager.CloseDialog(this);
            if (this.cancelButtonAction != null)
            {
                this.cancelButtonAction();
            }
        }

        public string getTypeMessage(Util.PushConfirmManager.type type)
        {
            // Throws KeyNotFoundException for a type that is not in typeMessages.
            return typeMessages[type];
        }

        /// <summary>
        /// アクションログ送信
        /// </summary>
        protected void sendActionLog()
        {
            var confirmConfig = new ActionLog.Config.Confirm();
            confirmConfig.SetConfirmType(ActionLog.Config.Confirm.ConfirmType.Push);
            confirmConfig.SetConfirmResult(this.IsOk());
            // The type's enum name is logged as the reason.
            confirmConfig.SetReason(type.ToString());
            confirmConfig.Send();
        }
    }
}
