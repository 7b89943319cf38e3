/*
 * Terms agreement dialog: it shows the terms and the privacy policy through the agreement service
 * and sends the agreement through the terms service fetched in OnLoad. Success stores the result
 * in Global.Terms, and the dialog closes only once the app terms count as agreed; failures leave
 * it open.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Sollevik;
using App.View;
using App.Util;
using App.Util.ActionLog;
using App.Service;

namespace App.Controller {
public class TermConfirmDialogController : DialogController {
	private Sollevik.ITermsService termService = null;
	
	public override IEnumerator OnLoad(ControllerRequest request) 
	{
		termService = Sollevik.Service.GetService<Sollevik.ITermsService>();
		yield break;
	}
	
	public void ShowTerm(){
		Sollevik.Service.GetService<Sollevik.IAgreementService> ().ShowUsePolicy(model => { }, error => { });
	}
	public void AgreeTerm(){
		//利用規約同意checkStep
		StartCoroutine(new TutorialService().RequestStepDone("term"));
		termService.Agree (OnSuccessTermAgree, error => { });
	}
	
	public void OnSuccessTermAgree(Sollevik.Terms term){
		Global.Terms = term;
		//同意ならば閉じる
		if(term.App) {
			Global.SceneManager.CloseDialog(this);
		}
	}
	
	public void ShowPrivacyPolicy(){
		Sollevik.Service.GetService<Sollevik.IAgreementService> ().ShowPrivacyPolicy(model => { }, error => { });
	}
}
}
