/*
 * Fetches the diamond balance from the user service. It then sets the total, paid and free amounts
 * on the dispatcher and notifies bound views once, after all three are set.
 */
using App.Util;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace App.Controller.Setting
{
	public class ConfirmDiamondDialogController : DialogController
	{
		//ダイアログOpen
		//OF通信
		//TextViewに値設定
		public override IEnumerator OnLoad(ControllerRequest request )
		{
			//TextViewに値設定
			yield return StartCoroutine(Global.UserService.RequestDiamondCurrency());

			Dispatcher.Set("Currency", Global.UserService.DiamondCurrency.currency);
			Dispatcher.Set("PaidCurrency", Global.UserService.DiamondCurrency.paidCurrency);
			Dispatcher.Set("FreeCurrency",Global.UserService.DiamondCurrency.freeCurrency);
			Dispatcher.Notify();
		}
	}
}
