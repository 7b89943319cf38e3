/*
 * Base for story cinema views that report finished steps to a controller by message name. Curtain,
 * title, normal and auto sequence completions each send their own named message to
 * cinema_controller.
 */
using System;
using App.Controller;
using UnityEngine;

namespace App.View.StoryCinema
{
	public class CinemaViewBase : ViewBase {
		[SerializeField]
		public ControllerBase cinema_controller;
		protected void onCompleteCurtain () {
			_onComplete ("OnCompleteCurtainAnime");
		}
		protected void onCompleteTitle () {
			_onComplete ("OnCompleteTitleAnime");
		}
		protected void onCompleteNormalSequence () {
			_onComplete ("OnCompleteNormalSequence");
		}
		protected void onCompleteAutoSequence () {
			_onComplete ("OnCompleteAutoSequence");
		}
		/// <summary>
		/// Sends only while the controller's object is active in the hierarchy. A missing or
		/// destroyed controller is caught, and the message is dropped.
		/// </summary>
		protected void _onComplete( string method ) {
			try {
				if ( cinema_controller.gameObject != null && cinema_controller.gameObject.activeInHierarchy ) {
					cinema_controller.SendMessage (method, SendMessageOptions.DontRequireReceiver);
				}
			} catch ( MissingReferenceException ) {
			} catch ( NullReferenceException ) {
			}


		}
	}
}
