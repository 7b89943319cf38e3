/*
 * Forwards voice, effect and BGM-fade calls to SyAudio, and relays ready signals to the parent by
 * message.
 */
using UnityEngine;

using Sy.Util;

public class GachaSEController : MonoBehaviour {
	
	public void PlayCV(string name)
	{
		SyAudio.PlayCV(name);
	}

	public void PlaySE(string name)
	{
		SyAudio.PlaySE(name);
	}
	public void FadeBGM(float vol)
	{
		// Fades to the given volume using a fixed duration argument of 0.1.
		SyAudio.FadeBgmVolume(0.1f, vol);
	}

	public void ReadyCake(){
		// DontRequireReceiver keeps this from raising an error when the parent has no handler.
		transform.parent.SendMessage("OnReadyCake", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ReadyMio(){
		transform.parent.SendMessage("OnReadyMio", SendMessageOptions.DontRequireReceiver);
	}
}
