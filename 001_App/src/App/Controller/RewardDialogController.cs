/*
 * Reward dialog that binds a title, the reward and the reward's name; when the request has no
 * title, a localized default is used.
 */
using System.Collections;
using App.Model.Common;

namespace App.Controller
{
	public class RewardDialogController : DialogController {

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			string title      = request.Get<string> ("Title") ?? Localization.instance.Get ("Common_RewardDialog_Title");
			App.Model.Common.Reward reward = request.Get<App.Model.Common.Reward> ("Reward");

			this.Dispatcher.Set ("Title", title);
			this.Dispatcher.Set ("Reward", reward);
			// The reward must not be null, since its name is read here.
			this.Dispatcher.Set ("RewardName", reward.name);
			this.Dispatcher.Notify ();
			yield break;
		}
	}
}
