/*
 * Shows the outcome of a gacha purchase attempt. Exactly one of three panels becomes active,
 * chosen from the GachaResult in the request, and the result's shortage is published to bound
 * views. A coin-supply click is only recorded in a flag, which GachaTopController reads after the
 * dialog closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model.Gacha;

namespace App.Controller.Gacha
{
	public class GachaDialogBuyDoneController : DialogController
	{
		protected bool isRequestCoinSupply = false;
		protected GachaResult gachaResult;
		public bool IsRequestCoinSupply {
			get { return isRequestCoinSupply; }
			set { isRequestCoinSupply = value; }
		}

		public GameObject ok;
		public GameObject ngCoin;
		public GameObject ngOther;

		// -------------------------------------------------
        public override IEnumerator OnLoad(ControllerRequest request)
        {
			isRequestCoinSupply = false;
			gachaResult = request.Get<GachaResult>("GachaResult");

			bool isOk = gachaResult != null && gachaResult.isSuccess();
			// The coin panel needs a result that exists, did not succeed, is not an error and has
			// isShort set. A null result or an error result falls through to ngOther.
			bool isNgCoin = !isOk && gachaResult != null && !gachaResult.isError() && gachaResult.isShort;
			bool isNgOther = !isOk && !isNgCoin;

			ok.SetActive(isOk);
			ngCoin.SetActive(isNgCoin);
			ngOther.SetActive(isNgOther);

			if (gachaResult != null)
			{
				Dispatcher.Set("Shortage", gachaResult.shortage);
			}
			Dispatcher.Notify();

			yield return 0;
        }

		// ---------------------------------Delegate

		public void OnClickSupplyCoin()
		{
			isRequestCoinSupply = true;

			Global.SceneManager.CloseDialog(this);
		}

	}
}
