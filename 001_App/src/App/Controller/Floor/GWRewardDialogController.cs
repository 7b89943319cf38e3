/*
 * Shows a reward dialog by passing the "Rewards" array and the "Label" string from the request to
 * the bound views after the base load finishes.
 */
using System.Collections;

namespace App.Controller.Floor
{
	/// <summary>
	/// 獲得報酬ダイアログコントローラー
	/// </summary>
	public class GWRewardDialogController : DialogController
	{
		/// <summary>
		/// ロード時イベント
		/// </summary>
		/// <param name="request">コントローラーリクエスト</param>
		/// <returns>IEnumerator</returns>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return StartCoroutine(base.OnLoad(request));

			App.Model.Common.Reward[] rewards = request.Get<App.Model.Common.Reward[]>("Rewards");
			string label = request.Get<string>("Label");
			dispatcher.Set("Label", label);
			dispatcher.Set("RewardList", rewards);
			dispatcher.Notify();
		}
	}
}
