/*
 * Binds the requested Reward and its comment, then notifies bindings. Because the comment is read
 * from the Reward, the request must carry a non-null Reward.
 */
using UnityEngine;
using System.Collections;
using App.Model.Common;

public class RouletteResultDialogController : App.Controller.DialogController
{
	private Reward reward;

	public RouletteResultDialogController () {}

	public override IEnumerator OnLoad ( App.Controller.ControllerRequest request ) {
		this.reward = request.Get<Reward> ( "Reward" );
		this.dispatcher.Set( "Reward", reward );
		this.dispatcher.Set( "Comment", reward.comment );
		this.dispatcher.Notify ();
		yield break;
	}
}
