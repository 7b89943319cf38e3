/*
 * Reward-received dialog. OnLoad plays a sound effect, adjusts the BGM volume, runs the base load
 * and binds the Reward from the request. It then plays a second effect half a second later.
 * OnUnload invokes the onUnload listeners and does not run the base unload.
 */
using System.Collections;
using Sy;
using Sy.Util;
using UnityEngine;
using App.View.Common;

namespace App.Controller.Common
{

    public class RewardGetDialogController : DialogController
    {
        /// <summary>
        /// ダイアログUnload直前に呼び出されるコールバック
        /// </summary>
        public event System.Action onUnload = null;

        /// <summary>
        /// ダイアログロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            Sy.Util.SyAudio.PlaySE("SE_038");

            //BGM音量調整
            SyAudio.FadeInOutBgmVolume(0.1f,4,0,100);

            yield return StartCoroutine(base.OnLoad(request));
            App.Model.Common.Reward reward = request.Get<App.Model.Common.Reward>("Reward");
            dispatcher.Set("Reward", reward);
            dispatcher.Notify();

            // The second effect comes 0.5 s after binding, so OnLoad finishes only after it has
            // played.
            yield return new WaitForSeconds(0.5f);
            Sy.Util.SyAudio.PlaySE("SE_026");
        }

        /// <summary>
        /// ダイアログアンロード直前
        /// </summary>
        public override IEnumerator OnUnload()
        {
            // Listeners run here in place of the base OnUnload, which is not called.
            if (this.onUnload != null)
            {
                onUnload();
            }
            yield break;
        }
    }
}
