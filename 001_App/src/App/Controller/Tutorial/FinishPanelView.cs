/*
 * Shows the closing tutorial panel: after the base load it hides the regular avatar, plays the
 * frolic animation on a second avatar and opens the effect controller as a dialog. The button
 * collider is switched off at the very start of Load and comes back, with the finger hint, only
 * when EnableFinger runs waitSecond seconds later, so the button cannot be tapped early.
 */
using System.Collections;
using UnityEngine;
using App.View;
using Sy.Util;
using App.View.Common.Bind;
using App.Model;


namespace App.Controller.Tutorial
{
    public class FinishPanelView : TutorialSetupViewBase
    {
        [SerializeField] protected TutorialEffectController effectController;
        [SerializeField] protected AvatarViewBase finishAvatar;
        [SerializeField] protected GameObject finger;
        [SerializeField] protected Collider btnCollider;

        [SerializeField]
		protected float waitSecond = 2f;

        public override IEnumerator Load()
        {
            if (btnCollider != null) btnCollider.enabled = false;
            yield return StartCoroutine(base.Load());

            avatar.gameObject.SetActive(false);
            finishAvatar.PlayAnimation(AvatarAnimation.FROLIC);


            Global.SceneManager.LoadDialog(effectController, null, null);

            // Invoke finds the method by its name string, so renaming EnableFinger breaks this
            // call without any compile error.
            Invoke("EnableFinger", waitSecond);
        }

        public void EnableFinger()
        {
            if(finger != null) finger.SetActive(true);
            if (btnCollider != null) btnCollider.enabled = true;
        }

        public override void Hide()
        {
            finger.SetActive(false);
            base.Hide();
        }
    }
}
