/*
 * Drives the kitchen's ice box panel from Global.IceBoxService.list, showing its level, the badge
 * sprite, the free slot count, and the level-up button only when the list can level up. Button
 * actions are wired in Awake. Each OnEnable clears leftover effect children and redraws the panel.
 * The level-up dialog gets two callbacks: on success the list is fetched again, the badge and fade
 * effects play, and the view is redrawn; on failure the view is only redrawn. TryIceBoxInsert
 * checks whether a finished stove's dishes fit. If they don't, it offers a level-up or plays a
 * failure animation; if they do, it asks the server to store them and reports the result through
 * its callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.View;
using App.View.Common;
using App.View.Kitchen;
using App.Service;
using UnityEngine;
using App.Util;
using Holoville.HOTween;	
using Sy.Util;

namespace App.Controller.Kitchen {

public class KitchenIceBoxController : ControllerBase
{
	[
	SerializeField]
	protected KitchenController kitchenController;
	[SerializeField]
	protected TargetControllerEventButton buttonClose;
	[SerializeField]
	protected TargetControllerEventButton buttonOpenLevelUpDialog;



	//個数表示
	[SerializeField]
	protected IceBoxLevelUpDialogController iceBoxLevelUpPrehab;
	[SerializeField]
	protected CustomUILabel levelNum;
	[SerializeField]
	protected UISprite levelBackGround;
	[SerializeField]
	protected TextView spaceNum;
	[SerializeField]
	protected UITexture iceBoxImage;
	[SerializeField]
	protected Transform iceBoxEffctBox;

	[SerializeField]
	protected GameObject effctLevelUpSteam;
	[SerializeField]
	protected GameObject effctLevelUpBadgeSteam;

	[SerializeField]
	protected UITexture feadSprite;
	[SerializeField]
	protected float feadDulation = 1.0f;

	[SerializeField]
	protected Transform insertPoint;

	private void Awake()
	{
		InitButtonAction();
		
	}

	private void OnEnable()
	{
		// Effects left from a previous showing are destroyed before the view is redrawn.
		Util.CommonFunc.AllChildDestroy(iceBoxEffctBox.gameObject);
		UpDateView();
	}

	protected void InitButtonAction()
	{
		// The close button is wired only when a kitchen controller is assigned, while the level-up
		// button is always wired to this panel.
		if(kitchenController != null)
		{
			buttonClose.SetTargetController(kitchenController);
			List<Action> eventList = new List<Action>
			{
				()=>{
					kitchenController.OnIceBoxClose();
				}
			};
			buttonClose.SetClickEvent(eventList);
		
		}
		buttonOpenLevelUpDialog.SetTargetController(this);
		{
			List<Action> eventList = new List<Action>
			{
				()=>
				{
					OpenLevelUpDialog();
				}
			};
			buttonOpenLevelUpDialog.SetClickEvent(eventList);
		}
	}
	public void UpDateView()
	{
		levelNum.text = Global.IceBoxService.list.level.ToString();
		levelBackGround.ChangeSpriteSerialNumber(Global.IceBoxService.list.level);
		spaceNum.text = Global.IceBoxService.list.vacancyStoreNum.ToString();
		// The button is hidden whenever CanLevelUp is false, so the dialog can only be reached
		// from here when a level-up is possible.
		buttonOpenLevelUpDialog.gameObject.SetActive(Global.IceBoxService.list.CanLevelUp());
	}
	/// <summary>
	/// num is sent as "ShortVacancyStore": 0 when opened from the button, or the shortfall when
	/// TryIceBoxInsert finds too little room.
	/// </summary>
	public void OpenLevelUpDialog(int num=0)
	{
		Action successCallback = ()=>{
			StartCoroutine(StartLevelUpView());
		};
		
		Action failedCallback = ()=>{
			UpDateView();
		};

			
		ControllerRequest cReq = ControllerRequest.Create(
			"LevelUpSuccesCallback",successCallback
			,"LevelUpFailedCallback",failedCallback
			,"ItemList",Global.IceBoxService.list
			,"ShortVacancyStore",num
			);
		StartCoroutine(Global.SceneManager.InstantiateDialogModal(iceBoxLevelUpPrehab.gameObject,cReq));
	}
	public void OpenShortStoreDialog(int num=0)
	{
		Action successCallback = ()=>{
			StartCoroutine(StartLevelUpView());
		};
		
		Action failedCallback = ()=>{
			UpDateView();
		};
			
		ControllerRequest cReq = ControllerRequest.Create(
			"LevelUpSuccesCallback",successCallback
			,"LevelUpFailedCallback",failedCallback
			,"ItemList",Global.IceBoxService.list
			,"ShortVacancyStore",num
			);
		StartCoroutine(Global.SceneManager.InstantiateDialogModal(iceBoxLevelUpPrehab.gameObject,cReq));
	}
	/// <summary>
	/// The list is fetched before the animation, so the UpDateView that follows shows the new level
	/// and free slot count.
	/// </summary>
	public IEnumerator StartLevelUpView()
	{
		yield return StartCoroutine(Global.IceBoxService.RequestGetList());
		yield return StartCoroutine(StartLevelUpAnimation());	
		UpDateView();
	}
	/// <summary>
	/// Plays the badge steam, then fades the overlay to opaque over feadDulation, waits 1 second
	/// and starts the fade back to clear. The coroutine returns as soon as the fade-out starts, so
	/// the caller's redraw runs while it is still fading.
	/// </summary>
	protected IEnumerator StartLevelUpAnimation()
	{
		GameObject _EffctLevelUpBadgeSteam = NGUITools.AddChild(levelBackGround.gameObject,effctLevelUpBadgeSteam);
		_EffctLevelUpBadgeSteam.transform.localPosition=Vector3.zero;
		
		
		SyAudio.PlaySE("SE_052");


		HOTween.To(
			feadSprite
			, feadDulation
			, new TweenParms().Prop("color",new Color(1.0f,1.0f,1.0f ,1.0f))
			);
		
		yield return new WaitForSeconds(1.0f);

		HOTween.To(
			feadSprite
			, feadDulation
			, new TweenParms().Prop("color",new Color(1.0f,1.0f,1.0f, 0.0f))
			);
	}
	public void InsertAnimation(GameObject target,Action moveComplete=null)
	{
		// The moving object is drawn one depth above the ice box image so it appears in front of
		// it.
		UITexture uiTexture = target.GetComponent<UITexture>();
		if(uiTexture!=null)
		{
		uiTexture.depth = iceBoxImage.depth+1;
		}

		// The object flies to insertPoint's world position in 1.5 seconds. When it arrives, steam
		// appears, the object is destroyed and moveComplete runs, so the caller must not use
		// target after that.
		HOTween.To(
			target.transform
			, 1.5f
			, new TweenParms()
			.Prop("position",insertPoint.gameObject.transform.position)
			.Ease(EaseType.EaseOutExpo)
			.OnComplete(()=>{
				GameObject _EffctLevelUpSteam = NGUITools.AddChild(iceBoxEffctBox.gameObject,effctLevelUpSteam);
				_EffctLevelUpSteam.transform.localPosition=Vector3.zero;
				
				GameObject.Destroy(target);
				if(moveComplete!=null)moveComplete();
			})
			);
	}
	public IEnumerator TryIceBoxInsert(StoveStatusFinish status,Action insertSuccesCallback=null,Action insertFailedCallback=null)
	{
		// A positive value sends the stove's num dishes down the branch with no room.
		int shortStoreNum=Global.IceBoxService.list.ShortStoreNum(status.stove.num);
		if(shortStoreNum>0)
		{
			if(Global.IceBoxService.list.CanLevelUp())
			{
				// The shortfall goes to the dialog so it can tell how much room is missing. In
				// this branch neither insert callback is called.
				OpenLevelUpDialog(shortStoreNum);
			}
			else
			{
				yield return StartCoroutine(status.IceBoxInsertFailAnimation());
			}
			// Called after either no-room outcome. For the failure animation it runs once that
			// animation has finished.
			kitchenController.OnTapGirdGlobal(false);
		}
		else
		{
			// RequestStore's failure action sets this flag, and it is read only after the request
			// coroutine has finished.
			bool isFailed=false;
			yield return StartCoroutine(
				Global.IceBoxService.RequestStore(
					status.stove.stove_id
					,()=>{
						isFailed=true;
					}
					)
				);
			if(!isFailed)
			{
				if(insertSuccesCallback!=null)insertSuccesCallback();
			}
			else
			{
				if(insertFailedCallback!=null)insertFailedCallback();
			}
		}
	}
}

}
