/*
 * Plays the story letter step. Load formats the localized story text with the user's nickname,
 * runs the base load, then waits the letter animation clip's length before ShowButton. ShowButton
 * starts all alpha tweens and schedules the finger for after the latest tween end plus
 * showFingerWait. OnNext forwards advancing to the controller by SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using Sy.Util;
using Holoville.HOTween.Core;
using App.View.Common;

namespace App.Controller.Tutorial
{
    public class StoryStepView : TutorialSetupViewBase
    {
        [SerializeField] private BoxCollider tapCollider;
		[SerializeField] private TextView letterText;
        [SerializeField] private Animation letterAnimation;
        [SerializeField] private UISprite buttonImage;
        [SerializeField] private UILabel label;
		
		[SerializeField] private List<TweenAlpha> tweenAlphaList;
		
		[SerializeField] private GameObject finger;

		[SerializeField] private float showFingerWait = 0.5f;
		
		public override void Awake()
        {
			base.Awake();
			
            buttonImage.alpha = 0;
            label.alpha = 0;
        }

        public override IEnumerator Load()
        {
            letterText.text = string.Format(
				Localization.instance.Get("Tutorial_Initialize_Story")
				, Global.UserService.OwnUser.nickname
			);

            yield return StartCoroutine(base.Load());

            Invoke("ShowButton", letterAnimation.clip.length);
        }
        
        private void ShowButton()
        {
			float delay = 0;
			
			foreach (var tween in tweenAlphaList)
			{
				tween.enabled = true;
				// The finger waits for the slowest tween. For example, tweens with (delay 0.2,
				// duration 0.5) and (delay 0, duration 1) give delay 1, so the finger appears
				// after 1.5 s with the default showFingerWait.
				delay = Mathf.Max(delay, tween.delay + tween.duration);
			}
						
			Invoke("ShowFinger", delay + showFingerWait);
		}
		
		private void ShowFinger()
		{
			finger.SetActive(true);
		}
		
		public override void OnNext()
        {
            // Without a controller, advancing is silently ignored.
            if (mController == null) return;
            mController.SendMessage("FadeToNext");
        }
    }
}
