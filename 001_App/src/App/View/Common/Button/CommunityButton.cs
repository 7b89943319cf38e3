/*
 * When triggered, opens the community service fetched from the service registry and starts the
 * quest service's community request as a coroutine. Nothing happens when no such service is
 * registered.
 */
using UnityEngine;

namespace App.View.Common.Button
{
	public class CommunityButton : TriggerButton
	{
		protected QuestService questService;

		protected override void Execute ()
		{
			Sollevik.ICommunityService service = Sollevik.Service.GetService<Sollevik.ICommunityService> ();
			if (service == null) {
				return;
			}
			// Created on first use and reused for later presses.
			if(this.questService == null){
				this.questService = new QuestService();
			}

			StartCoroutine( this.questService.RequestJudgeComunity() );
			service.Open (OnSuccess, OnError);
		}

		void OnSuccess (Sollevik.Model model)
		{
		}

		void OnError (Sollevik.Error error)
		{
		}
	}
}
