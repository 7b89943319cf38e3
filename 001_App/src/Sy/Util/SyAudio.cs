using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using App.Util;

namespace Sy.Util
{
	/// <summary>
	/// The player's volumes (0..1) and the calls that play sound, which go to SoundManager. Fades
	/// run on this object; their volume argument is a percentage of the player's BGM volume.
	/// </summary>
	public class SyAudio : SySingleton<SyAudio>
	{
		private const string BGM_VOLUME_KEY = "SyAudio_BGMVolume";
		private const string SE_VOLUME_KEY = "SyAudio_SEVolume";
		private const string CV_VOLUME_KEY = "SyAudio_CVVolume";

		private static float? bgmVolume;
		private static float? seVolume;
		private static float? cvVolume;
		private static Coroutine fading;
		private static float currentPercent = 100f;

		public static string LastBgm { get; private set; }

		// Cue lengths live in the cue sheets, which nothing reads here, so a voice counts as having
		// no length.
		public static float CurrentCVLength { get; private set; }

		public static float BGMVolume
		{
			get {
				if (bgmVolume == null) {
					bgmVolume = LoadVolume(BGM_VOLUME_KEY);
				}
				return bgmVolume.Value;
			}
			set {
				bgmVolume = value;
				SoundManager.BGMVolume = value;
			}
		}

		public static float SEVolume
		{
			get {
				if (seVolume == null) {
					seVolume = LoadVolume(SE_VOLUME_KEY);
				}
				return seVolume.Value;
			}
			set {
				seVolume = value;
				SoundManager.SEVolume = value;
			}
		}

		public static float CVVolume
		{
			get {
				if (cvVolume == null) {
					cvVolume = LoadVolume(CV_VOLUME_KEY);
				}
				return cvVolume.Value;
			}
			set {
				cvVolume = value;
				SoundManager.CVVolume = value;
			}
		}

		public static void SaveConfig()
		{
			SaveVolume(BGM_VOLUME_KEY, BGMVolume);
			SaveVolume(SE_VOLUME_KEY, SEVolume);
			SaveVolume(CV_VOLUME_KEY, CVVolume);
		}

		private static float LoadVolume(string key)
		{
			float volume;
			string saved = SyPlayerPrefs.GetString(key, string.Empty);
			return float.TryParse(saved, NumberStyles.Float, CultureInfo.InvariantCulture, out volume) ? volume : 1f;
		}

		private static void SaveVolume(string key, float volume)
		{
			SyPlayerPrefs.SetString(key, volume.ToString(CultureInfo.InvariantCulture));
		}

		public static void PlayBGM(string cueName)
		{
			LastBgm = cueName;
			SoundManager.PlayBGM(cueName);
		}

		public static void PlaySE(string cueName)
		{
			SoundManager.PlaySE(cueName);
		}

		public static void PlayCV(string cueName)
		{
			CurrentCVLength = 0f;
			SoundManager.PlayCV(cueName);
		}

		/// <summary>
		/// Moves the BGM to percent of the player's volume over seconds, then calls onComplete. A
		/// new fade replaces one still running.
		/// </summary>
		public static void FadeBgmVolume(float seconds, float percent, Action onComplete = null)
		{
			StartFade(FadeRoutine(seconds, percent, onComplete));
		}

		/// <summary>
		/// Fades to fadePercent, holds it for waitSeconds, then fades to returnPercent.
		/// </summary>
		public static void FadeInOutBgmVolume(float seconds, float waitSeconds, float fadePercent, float returnPercent)
		{
			StartFade(FadeInOutRoutine(seconds, waitSeconds, fadePercent, returnPercent));
		}

		private static void StartFade(IEnumerator routine)
		{
			SyAudio instance = GetInstance();
			if (fading != null) {
				instance.StopCoroutine(fading);
			}
			fading = instance.StartCoroutine(routine);
		}

		private static IEnumerator FadeInOutRoutine(float seconds, float waitSeconds, float fadePercent, float returnPercent)
		{
			yield return FadeRoutine(seconds, fadePercent, null);
			yield return new WaitForSeconds(waitSeconds);
			yield return FadeRoutine(seconds, returnPercent, null);
		}

		private static IEnumerator FadeRoutine(float seconds, float percent, Action onComplete)
		{
			float from = currentPercent;
			float elapsed = 0f;
			while (elapsed < seconds) {
				yield return null;
				elapsed += Time.deltaTime;
				currentPercent = Mathf.Lerp(from, percent, Mathf.Clamp01(elapsed / seconds));
				SoundManager.BGMVolume = BGMVolume * currentPercent / 100f;
			}
			currentPercent = percent;
			SoundManager.BGMVolume = BGMVolume * currentPercent / 100f;
			if (onComplete != null) {
				onComplete();
			}
		}
	}
}
