/*
 * Toggles a shop screen between its normal and coin modes with an on-screen button. Each switch
 * makes the avatar jump, slides every target panel sideways by moveX with a bounce tween, and
 * fades the speech balloon out. When the fade-out finishes, the balloon text is changed to match
 * the new mode and the balloon fades back in. For that reason isCoin must already be flipped
 * before the fade-out callback fires.
 */
using System.Collections.Generic;
using UnityEngine;

using App.View.Common.Bind;

public class SwitchShopPanels : MonoBehaviour {
	public GameObject[] TargetObject;
	[SerializeField]
	private CharaAvatarView view;
	[SerializeField]
	private GameObject balloon;
	public int moveX = 650;
	private bool isCoin = false;	
	private string serifShop = "いらっしゃいませー！\nここでは色んなものがあるよ！";
	private string serifCoin = "ちぇーんじ！\nコインショップだよ！";
	private TweenAlpha alpha;
	private float durationTime = 0.8f;
	
	[SerializeField]
	private App.View.Common.TextView textView = null;

	void Start () {
		// Kept so SetBalloonAnimation can attach onFinished callbacks to the balloon's fade.
		alpha = balloon.AddComponent<TweenAlpha>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI()
	{
		if(GUI.Button(new Rect(220, 20, 150, 20), "ショップ切り替え"))
		{
			SwitchPanel();
		}
	}
	
	public void SwitchPanel()
	{
		view.PlayOneShot(AvatarAnimation.JUMP);

		if(isCoin == true)
		{
			for(int i = 0; i < TargetObject.Length; i++)
			{
				GameObject obj = TargetObject[i];
				Vector3 pos = obj.transform.localPosition;
				TweenPosition position = obj.AddComponent<TweenPosition>();
				position.from = obj.transform.localPosition;
				// Coin mode already slid the panels left by moveX, so this moves them back; e.g. x
				// 0 becomes -650 on the way to coin mode and returns to 0 here.
				pos.x = pos.x + moveX;
				position.to = pos;
				position.method = UITweener.Method.BounceIn;
				position.duration = durationTime;
				position.Play();
			}
		}
		else
		{
			for(int i = 0; i < TargetObject.Length; i++)
			{
				GameObject obj = TargetObject[i];
				Vector3 pos = obj.transform.localPosition;
				TweenPosition position = obj.AddComponent<TweenPosition>();
				position.from = obj.transform.localPosition;
				pos.x = pos.x - moveX;
				position.to = pos;
				position.method = UITweener.Method.BounceOut;
				position.duration = durationTime;
				position.Play();
			}			
		}
		SetBalloonAnimation (false);
		// Flipped after the fade-out has started but before it ends, so onFinishBaloonHide reads
		// the new mode.
		isCoin = !isCoin;
	}
	
	private void SetBalloonAnimation(bool isVisible)
	{
		float alphaValue = 0;
		if(isVisible)
		{
			alphaValue = 1;
		}
		if(isVisible) {
			// EventDelegate.Set replaces any callback already on onFinished, so only one of the
			// two handlers is attached at a time.
			EventDelegate.Set(alpha.onFinished, onFinishBalloonShow);
		}
		else {
			EventDelegate.Set(alpha.onFinished, onFinishBaloonHide);
		}
		TweenAlpha.Begin(balloon, durationTime, alphaValue);
		for(int i = 0; i < balloon.transform.childCount; i++) 
		{
			TweenAlpha.Begin(balloon.transform.GetChild(i).gameObject, durationTime, alphaValue);
		}
	}
	
	private void onFinishBaloonHide() {
		Debug.Log("FinishHide target = " + this);
		EventDelegate.Remove(alpha.onFinished, onFinishBaloonHide);
		
		if(isCoin == true) {
			textView.text = serifCoin;
		}
		else {
			textView.text = serifShop;
		}
		SetBalloonAnimation (true);
	}

	private void onFinishBalloonShow() {
		Debug.Log("FinishShow");
		EventDelegate.Remove(alpha.onFinished, onFinishBalloonShow);
	}
}
