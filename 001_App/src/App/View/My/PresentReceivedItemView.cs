/*
 * Shows a present that has already been received: its name, amount, unit and, when the model asks
 * for one, a confirm button labeled from the model's localize key. It implements the base drop
 * hooks with the received type and amount and uses the button as the drop origin. OnButtonClick
 * forwards the bound model to the controller's OnConfirm method by message, so the controller
 * decides what confirming does.
 */
using UnityEngine;
using Util;
using App.Controller.My;
using App.Model.Myrstn;

namespace App.View.My {
	public class PresentReceivedItemView : PresentItemViewBase {
		//--------------------------------
		// インスペクターから指定
		//--------------------------------

		[SerializeField]
		private UILabel name = null; // プレゼント名

		[SerializeField]
		private UILabel num = null; // プレゼントの量

		[SerializeField]
		private UILabel unit = null; // プレゼントの単位

		[SerializeField]
		private GameObject button = null; // 決定ボタン

		[SerializeField]
		private UILabel buttonText = null; // 決定ボタンテキスト


		//--------------------------------
		// プライベート
		//--------------------------------

		private PresentReceived presentReceived = null; // プレゼント受取情報



		//--------------------------------
		// インターフェース
		//--------------------------------

		public override void UpdateWidget(Model.ModelBase model) {
			// The button is hidden first so a reused row does not keep the previous model's
			// button; only IsButtonDisplay turns it back on.
			button.SetActive(false);

			base.UpdateWidget(model);

			// このViewに関わるModelを取り出す
			presentReceived = model as PresentReceived;

			// プレゼント名
			name.text = presentReceived.name;

			// プレゼントの量
			num.text = presentReceived.num.ToString();

			// プレゼントの単位テキスト
			unit.text = presentReceived.unit;

			// 「決定」ボタンの描画
			if(presentReceived.IsButtonDisplay()) {
				// The model supplies the localize key, so the button text varies by present.
				buttonText.text = Localization.instance.Get(presentReceived.GetButtonLocalizeKey());
				button.SetActive(true);
			}
		}


		//--------------------------------
		// HeaderCurveAnimation: called in base
		//--------------------------------
		protected override string GetPresentType() {
			return presentReceived.type;
		}

		//--------------------------------
		// HeaderCurveAnimation: called in base
		//--------------------------------
		protected override int GetPresentNum() {
			return presentReceived.num;
		}

		//--------------------------------
		// HeaderCurveAnimation: called in base
		//--------------------------------
		protected override GameObject GetDropTarget() {
			// The button serves as the drop origin even when it is hidden.
			return button.gameObject;
		}


		//--------------------------------
		// 「決定」ボタンコールバック
		//--------------------------------
		private void OnButtonClick() {
			// SendMessage looks up the method named OnConfirm on the controller's GameObject and
			// passes the model as its one argument.
			GetController().SendMessage("OnConfirm", presentReceived);
		}
	}
}
