using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using App.View.Common;
using App.Util;
using App.Model;
using Sy.Util;

namespace App.Controller
{
	/// <summary>
	/// Extends the confirm dialog with a message, a consumption amount and an icon for the currency
	/// or ticket being spent. OnLoad fills these from the request's "ConsumptionConfirmMessage" and
	/// only then runs the base OnLoad, which reads the common text, label and callback keys.
	/// </summary>
	public class ConsumptionConfirmDialogController : ConfirmDialogController
	{
		
		public NeedConfirmMessage consumptionConfirmMessage;

		[SerializeField]
		protected TextView message;

		[SerializeField]
		protected TextView consumptionNumText;

		[SerializeField]
		protected UISprite consumptionIconPeco;

		[SerializeField]
		protected UISprite consumptionIconDiamond;

		[SerializeField]
		protected UISprite consumptionIconGachaTicket;

		[SerializeField]
		protected UISprite consumptionIconRoomTicket;

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// The request must carry this message, since its fields are read straight away.
			this.consumptionConfirmMessage = request.Get<NeedConfirmMessage> ("ConsumptionConfirmMessage");
			this.message.text = consumptionConfirmMessage.message;
			this.consumptionNumText.text = consumptionConfirmMessage.numText;
			this.UpdateConsumptionIcon ();
			yield return StartCoroutine (base.OnLoad (request));
			yield return 0;
		}

		/// <summary>
		/// Each icon is shown only when the message type equals its own category, so a type that
		/// matches none of the four hides every icon. It can be called again after
		/// consumptionConfirmMessage changes.
		/// </summary>
		public void UpdateConsumptionIcon ()
		{
			this.consumptionIconPeco.gameObject.SetActive (this.consumptionConfirmMessage.type == CommonEnum.Category.Consumption_Peco);
			this.consumptionIconDiamond.gameObject.SetActive (this.consumptionConfirmMessage.type == CommonEnum.Category.Consumption_Diamond);
			this.consumptionIconGachaTicket.gameObject.SetActive (this.consumptionConfirmMessage.type == CommonEnum.Category.Consumption_GachaTicket);
			this.consumptionIconRoomTicket.gameObject.SetActive (this.consumptionConfirmMessage.type == CommonEnum.Category.Consumption_RoomTicket);
		}
	}
}
