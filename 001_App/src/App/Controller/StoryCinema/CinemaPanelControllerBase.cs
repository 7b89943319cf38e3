/*
 * Relays completion of the curtain, title and two story sequence stages from this panel to the
 * linked cinema controller through Unity's SendMessage. Subclasses call the protected methods, and
 * each sends only while the controller's GameObject is active.
 */
using UnityEngine ;

namespace App.Controller.StoryCinema
{
	public class CinemaPanelControllerBase : PanelController {
		/// <summary>
		/// Receiver for every notice, assigned in the Inspector.
		/// </summary>
		[SerializeField] public ControllerBase cinema_controller;
		/// <summary>
		///	 幕アニメーション終了通知
		/// </summary>
		protected void onCompleteCurtain() {
			if( cinema_controller.gameObject != null && cinema_controller.gameObject.activeSelf ) {
				// DontRequireReceiver means no error is logged when no component has a method of
				// that name.
				cinema_controller.SendMessage("OnCompleteCurtainAnime",SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// タイトルアニメーション終了通知
		/// </summary>
		protected void onCompleteTitle() {
			if( cinema_controller.gameObject != null && cinema_controller.gameObject.activeSelf ) {
				cinema_controller.SendMessage("OnCompleteTitleAnime",SendMessageOptions.DontRequireReceiver);
			}
		}
		/// <summary>
		/// ストーリー前半終了通知
		/// </summary>
		protected void onCompleteNormalSequence() {
			if( cinema_controller.gameObject != null && cinema_controller.gameObject.activeSelf ) {
				cinema_controller.SendMessage("OnCompleteNormalSequence",SendMessageOptions.DontRequireReceiver);
			}
		}
		/// <summary>
		/// ストーリー後半終了通知
		/// </summary>
		protected void onCompleteAutoSequence() {
			if( cinema_controller.gameObject != null && cinema_controller.gameObject.activeSelf ) {
				cinema_controller.SendMessage("OnCompleteAutoSequence",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
