/*
 * Shows a plain tutorial image panel. Its button collider is disabled as Load begins and
 * re-enabled, together with the finger hint, when the name-based Invoke of EnableFinger fires
 * waitSecond seconds after the base load. Hide turns the finger off before the base Hide unloads
 * the panel.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Model;

namespace App.Controller.Tutorial
{
    public class SimpleImageView : TutorialSetupViewBase
    {
        [SerializeField] protected GameObject finger;
        [SerializeField] protected Collider btnCollider;

        [SerializeField]
		protected float waitSecond = 2f;

        public override IEnumerator Load()
        {
            if (btnCollider != null) btnCollider.enabled = false;
            yield return StartCoroutine(base.Load());

            Invoke("EnableFinger", waitSecond);
        }

        public void EnableFinger()
        {
            if(finger != null) finger.SetActive(true);
            if(btnCollider != null) btnCollider.enabled = true;
        }

        public override void Hide()
        {
            if (finger != null) finger.SetActive(false);
            base.Hide();
        }
    }
}
