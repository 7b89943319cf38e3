/*
 * Closes the dialog it sits in when pressed, playing a sound effect first unless that is turned
 * off, then runs the optional closeAction. The dialog is the assigned one or, failing that, the
 * nearest DialogController found among the parents. A dialog whose CloseEnable is false stays
 * open.
 */
using UnityEngine;
using App.Controller;
using Sy.Util;

namespace App.View.Common.Button
{
	public class CloseDialogButton : TriggerButton
	{
		public DialogController dialog;
		public CloseAction closeAction;
		
		[SerializeField] private App.View.Audio.PlaySEBase seBase;
		
		[SerializeField] protected string seName = "SE_003";
		[SerializeField] protected bool isPlaySE = true;
		
		public override void Awake ()
		{
			base.Awake ();
			trigger = Trigger.OnPress;

			seBase = GetComponent<App.View.Audio.PlaySEBase>();
			if(seBase != null){
				// A PlaySEBase on this object is kept in the opposite state to isPlaySE, both here
				// and in SetPlaySE.
				seBase.enabled = !isPlaySE;
			}
		}

		protected DialogController GetDialog ()
		{
			if (dialog == null) {
				dialog = NGUITools.FindInParents<DialogController> (gameObject);
			}
			return dialog;
		}

		protected override void Execute ()
		{
			if( IsEnabled() == false )
			{
				return;
			}

			DialogController dialog = GetDialog ();
			if (dialog == null) {
				return;
			}
			if(dialog.CloseEnable == false)
			{
				return;
			}

			if(isPlaySE)
			{
				SyAudio.PlaySE(seName);
			}
			Global.SceneManager.CloseDialog (dialog);
			if( closeAction != null )
			{
				closeAction();
			}
		}
		
		public void SetPlaySE(bool isPlay){

			
			isPlaySE = isPlay;
			
			if(seBase!=null){
				seBase.enabled = !isPlaySE;
			}
		}
		public void SetSE(string SEName){
			seName = SEName;
		}
	}
}
