/*
 * Title banner for a raid with a text label and a web-view button, faded in and out by an optional
 * FadeAnimation. Show does nothing while the label is empty, so SetLabel has to come first. The
 * State field keeps the last request, so a fade plays only when the state changes. Awake wires the
 * button to FloorController's reserved reload in the same way as the raid icon.
 */
using System;
using UnityEngine;
using App.View.Common;
using App.View.Common.Button;
using App.Controller.Floor;

namespace App.View.Floor.Feature
{
	public class FeatureRaidTitleView : ViewBase
	{
		/** 状態 **/
		public enum State
		{
			none,
			show,
			hide,
		}
		
		/** --------- **/
		/** 変数郡 **/
		/** --------- **/
		[SerializeField]
		protected TextView textLabel;		//!< Title text
		[SerializeField]
		protected LoadWebViewDialogButton webBtn;	//!< ボタンクリックでWebViewを立ち上げる
	    [SerializeField]
	    protected FadeAnimation fade;			//!<フェードアニメーション

		protected State state;	//!<状態
		
		/** ---------------- **/
		/**   初期化         **/
		/** ---------------- **/
		
		/* 初期化 */
		public void Awake(){
			// Starting from none means the first Show always plays the fade-in when a fade is
			// assigned.
			state = State.none;
			FadeReset();

			if(webBtn != null){
			
				FloorController.CancelReserveReload();
				System.Action callback = () => {
					FloorController.TryReservedReloadWithDeleteSaleCache();
				};
				webBtn.callback = callback;
			};
		}

		/** --------------- **/
		/**  設定開始       **/
		/** ---------------- **/	
		public void SetLabel(string label){
			textLabel.text = label;
		}

		public void SetUrl(string url)
		{
			webBtn.Url = url;
		} 
	
		/** --------------- **/
		/**  表示/非表示     **/
		/** ---------------- **/	
		/** 表示 **/
		public void Show()
		{
			//表示テキストがないなら、表示しない
			if( string.IsNullOrEmpty(textLabel.text) )return ;

			//非表示なら、表示させる
			if( !gameObject.activeSelf ){
				gameObject.SetActive(true);
				if( fade != null ) fade.Hide (); //オブジェクトがアンアクティブになるため、フェードをリセットして非表示に
			}
			
			//フェードがNULLでないか＋状態が変わったら、フェードさせる
			if( fade != null && state != State.show )
				fade.Play(FadeAnimation.FadeType.IN);
			state = State.show;

			//ボタン有効
			EnableButton();
		}
		
		/** 非表示 **/
		public void Hide()
		{
			//フェードがNULLでないか＋状態が変わったら、フェードさせる
			if( fade != null && state != State.hide ){
				fade.Play(FadeAnimation.FadeType.OUT);
				fade.Reset(); //一瞬でアルファ(color)を戻すため
			
			}
			// Hide leaves the object active and the button enabled; only the fade and the state
			// change.
			state = State.hide;		
		}

		/** フェードをリセットさせる **/
		public void FadeReset()
		{
			if( fade != null )
				fade.Reset();
				
		}

		/** 状態取得 **/
		public State GetStatus()
		{
			// Returns the last requested state, which changes as soon as Show or Hide is called
			// and does not wait for the fade to finish.
			return state;
		}

		/** 状態が表示状態かどうかを返す **/
		public bool IsShow()
		{
			if( state == State.show )
				return true;
			return false;
			
		}
		
		/** ボタン無効 **/
		public void DisableButton(){
			webBtn.enabled = false;
		}

		/** ボタン有効 **/
		public void EnableButton(){
			webBtn.enabled = true;
		}
		
	}
}
