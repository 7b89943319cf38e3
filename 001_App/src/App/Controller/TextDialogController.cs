/*
 * Shows a text message and closes itself after a delay that starts when the open animation ends.
 * Request values override the text, pivot and delay; an empty text or a non-positive wait keeps
 * the serialized value, which defaults to 1.3 seconds.
 */
using System.Collections;
using UnityEngine;

using App.Model;
using App.View.Common;

namespace App.Controller
{
public class TextDialogController : DialogController
{
	[SerializeField]
	protected TextView mainText;
	[SerializeField]
	protected float wait = 1.3f;

	public override IEnumerator OnLoad(ControllerRequest request)
	{
		//isBackの設定
		this.isBack = request.Get<bool>("IsBack");

		object pivotAsObjcet = request.Get<object>("TextPivot");
		if(pivotAsObjcet != null) {
			// The value is unboxed as int before it is converted, so a boxed long or string would
			// throw InvalidCastException.
			UIWidget.Pivot pivot = (UIWidget.Pivot)(int)pivotAsObjcet;
			mainText.pivot = pivot;
		}

		var paramText = request.Get<string>("Text");
		var paramWait = request.Get<float>("Wait");
		if(!string.IsNullOrEmpty(paramText))
		{
			this.mainText.text = paramText;
		}
		if(paramWait > 0f)
		{
			this.wait = paramWait;
		}
		yield return 0;
	}

	protected override void LoadAnimationCompleted()
	{
		base.LoadAnimationCompleted();
		StartCoroutine(WaitAndClose());
	}
	
	protected IEnumerator WaitAndClose()
	{
		yield return new WaitForSeconds(this.wait);
		Global.SceneManager.CloseDialog (this);
	}

}
}
