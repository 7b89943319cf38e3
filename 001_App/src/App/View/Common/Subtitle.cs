/*
 * Plays a scale tween on a subtitle, optionally at Start. When the current language is "ja" the
 * subtitle is hidden instead.
 */
using UnityEngine;
using App.Service;
using Global = App.Global;

namespace App.View.Common
{
	public class Subtitle : MonoBehaviour
	{
		[SerializeField]
		TweenScale tween;

		[SerializeField]
		bool playAtStart;

		// Use this for initialization
		void Start ()
		{
			if (playAtStart) {
				Play ();
			}
		}
		
		public void Play ()
		{
			/*
			 * グレー背景に文字が入る構成のため、イメージ差分ではなく日本語を無効処理
			 * */ 
			if (Localization.instance.currentLanguage == "ja") {
				gameObject.SetActive (false);
				return;
			}

			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}

			tween.Play ();
		}

		void OnDisable ()
		{
			// Resets the tween so the next Play starts from the beginning.
			tween.Reset ();
			gameObject.SetActive (false);
		}
	}
}
