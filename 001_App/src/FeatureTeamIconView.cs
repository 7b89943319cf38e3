/*
 * Fading team icon with a web-view button and a particle effect. It is hidden at Awake and
 * switched between shown and hidden states, so a repeated Show or Hide does nothing.
 */
using UnityEngine;
using App.View.Common.Button;

public class FeatureTeamIconView : App.View.ViewBase
{

	[SerializeField]
	protected LoadWebViewDialogButton webviewBtn;
    [SerializeField]
    protected FadeAnimation fade;
	[SerializeField]
	protected ParticleSystem effect;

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
		
		// Hide fades out and disables the button but leaves the object active.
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

	public void PlayEpAnimation()
	{
		// Stopping first makes Play restart the effect from the beginning, even if it is still
		// running.
		effect.Stop();
		effect.Play();
	}
}
