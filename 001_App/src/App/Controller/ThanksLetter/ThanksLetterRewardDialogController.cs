/*
 * Shows the rewards passed in the request under "Rewards" by binding them as an array; with a null
 * or empty list, the dialog closes itself at once.
 */
namespace App.Controller.ThanksLetter
{
    using System.Collections;
    using System.Collections.Generic;
    using App.Model.Common;
    using UnityEngine;
    using Global = App.Global;

    public class ThanksLetterRewardDialogController : Controller.DialogController
    {
        public List<Reward> rewards = null;

        public override IEnumerator OnLoad(Controller.ControllerRequest request)
        {
            rewards = request.Get<List<Reward>>("Rewards");

            if (rewards == null || rewards.Count <= 0)
            {
                Global.SceneManager.CloseDialog(this);
                yield break;
            }

            dispatcher.Set("Rewards", rewards.ToArray());
            dispatcher.Notify();
        }

    }
}
