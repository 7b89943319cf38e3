/*
 * Feature quest-clear celebration. On top of the base effect, OnLoad lowers the BGM volume. On
 * unload, each reward is shown in turn as a modal dialog, with an unlock alert after any reward
 * that unlocks a next step. The base unload then resets the avatar.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Feature;
using Sy.Util;

namespace App.Controller.Feature {
	public class FeatureQuestClearDialogController : EffectDialogController {
		//================================================================================
		// フィールド.
		//================================================================================

		[UnityEngine.SerializeField] private AlertDialogController alertDialog;
		[UnityEngine.SerializeField] private RewardDialogController rewardDialog;

		private List<FeatureReward> rewards;

		//================================================================================
		// パブリックメソッド.
		//================================================================================

		public override IEnumerator OnLoad(ControllerRequest request) {
			// BGM音量を下げる.
			SyAudio.FadeInOutBgmVolume(0.2f, 3.0f, 0.0f, 60.0f);

			// A null Rewards value means no reward dialogs are shown on unload.
			rewards = request.Get<List<FeatureReward>>("Rewards");

			yield return StartCoroutine(base.OnLoad(request));

			// Notify runs after the base load has published MyAvatar.
			Dispatcher.Notify();
		}

		public override IEnumerator OnUnload() {
			if (rewards != null) {
				foreach (var reward in rewards) {
					// Each reward dialog is awaited, so the dialogs appear one after another in
					// list order.
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(rewardDialog.gameObject, ControllerRequest.Create("Reward", reward)));

					if (reward.IsUnlockNextStep()) {
						yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialog.gameObject, ControllerRequest.Create("Text", Localization.instance.Get("FeatureQuestClearDialog_Alert_UnlockReward"))));
					}
				}
			}
			yield return StartCoroutine(base.OnUnload());
		}
	}
}
