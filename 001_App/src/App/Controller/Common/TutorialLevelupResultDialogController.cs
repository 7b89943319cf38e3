/*
 * Replaces the inherited level-up result dialog's load step with one that ends at once and does
 * nothing.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.View;
using App.View.Common;
using App.Util;

namespace App.Controller.Common
{
	public class TutorialLevelupResultDialogController : ChefLevelupResultDialogController
	{
		public override IEnumerator OnLoad ( ControllerRequest request )
		{
			yield break;
		}
	}
}
