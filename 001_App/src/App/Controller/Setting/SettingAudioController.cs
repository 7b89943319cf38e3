/*
 * Dialog with sliders for BGM, sound-effect and voice volume. OnLoad reads the saved volumes, sets
 * the sliders and SyAudio to them, and sends 0–100 display values to the dispatcher. Each slider
 * handler ignores an unchanged value. Otherwise it applies and saves the volume, plays a sample
 * sound and updates the display. OnUnload flushes player prefs.
 */
using UnityEngine;
using System.Collections;
using App.Service;
using Sy.Util;
using Sy;

namespace App.Controller.Setting
{
	public class SettingAudioController : DialogController
	{
		public UISlider bgmSlider;
		public UISlider seSlider;
		public UISlider vcSlider;
		
		/// <summary>
		/// These hold the last applied values. OnLoad sets each one before the matching slider, so
		/// a change notification caused by that assignment returns early without saving or playing
		/// a sound.
		/// </summary>
		private float currentBGMVolume;
		private float currentSeVolume;
		private float currentVcVolume;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			SyAudio.SaveConfig();

			//BGM音量
			currentBGMVolume = SettingAudioService.BgmFloatValue;
			float value = currentBGMVolume;
			bgmSlider.value = value;
			SyAudio.BGMVolume = value;
			Dispatcher.Set("BGMInput", toDisplayValue(currentBGMVolume));
			
			//効果音音量
			currentSeVolume = SettingAudioService.SeFloatValue;
			value = currentSeVolume;
			seSlider.value = value;
			SyAudio.SEVolume = value;
			Dispatcher.Set("SEInput", toDisplayValue(currentSeVolume));
			
			//ボイス音量
			currentVcVolume = SettingAudioService.CvFloatValue;
			value = currentVcVolume;
			vcSlider.value = value;
			SyAudio.CVVolume = value;
			Dispatcher.Set("VCInput",  toDisplayValue(currentVcVolume));
			
			Dispatcher.Notify();

			yield break;
		}
		
		public void OnBGMSliderChange()
		{
			float value = bgmSlider.value;
			
			// Exact float comparison; any movement of the slider counts as a change.
			if(currentBGMVolume == value)
			{
				return;
			}
			
			currentBGMVolume = value;
			SyAudio.BGMVolume = value;
			// The volume is saved both in SyAudio's config and through SettingAudioService.
			SyAudio.SaveConfig();
			
			SettingAudioService.SaveBGM(value);
			
			SyAudio.PlaySE("SE_001");
			
			Dispatcher.Set("BGMInput",  toDisplayValue(value));
			Dispatcher.Notify();
		}
		
		public void OnSoundSliderChange()
		{
			float value = seSlider.value;
			
			if(currentSeVolume == value)
			{
				return;
			}
			
			currentSeVolume = value;
			SyAudio.SEVolume = value;
			SyAudio.SaveConfig();
			
			SettingAudioService.SaveSE(value);
			
			SyAudio.PlaySE("SE_001");
			
			Dispatcher.Set("SEInput",  toDisplayValue(value));
			Dispatcher.Notify();
		}
		
		public void OnVoiceSliderChange()
		{
			float value = vcSlider.value;
			
			if(currentVcVolume == value)
			{
				return;
			}
			
			currentVcVolume = value;
			SyAudio.CVVolume = value;
			SyAudio.SaveConfig();
			
			SettingAudioService.SaveCV(value);
			
			SyAudio.PlaySE("SE_001");
			// The voice slider also plays a voice sample, so the new level can be heard.
			SyAudio.PlayCV("VC_009");
			
			Dispatcher.Set("VCInput",  toDisplayValue(value));
			Dispatcher.Notify();
		}

		private int toDisplayValue(float value)
		{
			// Scales 0–1 to a percentage, and Convert.ToInt32 rounds halves to even. For example
			// 0.456 gives 45.6 and shows 46, while 0.125 gives 12.5 and shows 12.
			return System.Convert.ToInt32(value * 100);
		}

		public override IEnumerator OnUnload ()
		{
			// Flushes the volumes saved by the slider handlers when the dialog closes.
			SyPlayerPrefs.Save ();
			yield return null;
		}
	}
	
}
