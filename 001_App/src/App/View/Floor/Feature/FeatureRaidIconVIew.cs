/*
 * Shows or hides a raid icon that carries a web-view button, fading it in and out and keeping a
 * state so that a repeated Show or Hide does nothing. Awake hides the object and gives the button
 * a callback that asks FloorController for a reserved reload with the sale cache deleted. SetUrl
 * sets the page the button loads.
 */
using UnityEngine;
using App.Controller.Floor;
using App.View.Common.Button;

namespace App.View.Floor.Feature
{
	public class FeatureRaidIconVIew : ViewBase
	{

		[SerializeField]
		protected LoadWebViewDialogButton webviewBtn;
	    [SerializeField]
	    protected FadeAnimation fade;
		protected State state ;	//!<状態

		public enum State
		{
			none,
			show,
			hide,
		}
		/** --------------------------------
		 *    初期化関連
		 *
		 * ---------------------------------*/
		/**
		 *	 初期化
		 * 
		 */
		public void Awake()
		{
			this.gameObject.SetActive( false );
			state = State.none;

			if(webviewBtn != null){
			
				// A pending reserved reload is cancelled once, when this view wakes, not when the
				// button is pressed.
				FloorController.CancelReserveReload();
				System.Action callback = () => {
					FloorController.TryReservedReloadWithDeleteSaleCache();
				};
				webviewBtn.callback = callback;
			};
			
		}

		/**  表示開始 **/
		public void Show()
		{
			if( state == State.show	)return ;
			
			this.gameObject.SetActive( true );
			webviewBtn.enabled = true;
			fade.Play(FadeAnimation.FadeType.IN);
			state = State.show;
		}
		/**  非表示開始 **/
		public void Hide()
		{
			if( state == State.hide	)return ;
			
			webviewBtn.enabled = false;
			fade.Play(FadeAnimation.FadeType.OUT);
			state = State.hide;
		}

		/** ボタン無効 **/
		public void DisableButton(){
			webviewBtn.enabled = false;
		}

		/** ボタン有効 **/
		public void EnableButton(){
			webviewBtn.enabled = true;
		}

		public void SetUrl(string url)
		{
			webviewBtn.Url = url;
		}
		
	}
}
