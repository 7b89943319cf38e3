/*
 * Plays the draw animation dialog for one gacha collection, then closes. OnLoad clears leftovers
 * from an earlier run, reads the collection and detail from the request, starts the animation and
 * refreshes the fever banner. OnLotAnimationFinished closes at once for ordinary results. For
 * rare-or-better results it turns on a tier effect with a voice clip and closes three seconds
 * later through AnimationEnd. Init runs on both load and unload, so no effect stays switched on
 * between uses.
 */
using System.Collections;
using App.Model.Gacha;
using UnityEngine;
using App.View.Fever;

namespace App.Controller.Gacha
{
    public class GachaLotAnimationController : DialogController
    {
        protected GachaCollection gachaCollection;
		protected GachaDetail gacha;
        protected SsSprite spriteExtra;

        public GameObject animationsObj;
        public GameObject extraEffectRareObj;
        public GameObject extraEffectSRareObj;
        public GameObject extraEffectSSRareObj;
		public App.View.Common.Button.CloseDialogButton closeButton;
        public App.View.Gacha.GachaLotAnimation lotAnimation;

		[SerializeField]
		protected GameObject feverView;

		[SerializeField]
		protected App.View.Common.TextView feverText;

        // -------------------------------------------------
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            Init();

            gachaCollection = request.Get<GachaCollection>("GachaCollection");
			gacha = request.Get<GachaDetail>("GachaDetail");

            // With no collection in the request, debug builds create a placeholder so the
            // animation can still run. Other builds close the dialog and stop loading.
            if (gachaCollection == null)
            {
                if (Debug.isDebugBuild)
                {
					gachaCollection = new GachaCollection();
                    gachaCollection.rarity = "normal";
                    gachaCollection.rarity = "rare";
                    gachaCollection.rarity = "super";
                    gachaCollection.rarity = "ssuper";
                }
                else
                {
                    Global.SceneManager.CloseDialog(this);
                    yield break;
                }
            }

            lotAnimation.Initialize();

			RefreshFeverView();

            yield return 0;
        }

        public override IEnumerator OnUnload()
        {
            Init();

            yield return 0;
        }

        /// <summary>
        /// Inside the rare-above branch, isRare picks the rare effect and isSuper picks the super
        /// effect. Every other rare-above collection falls to the last branch. Non-rare results
        /// skip the effects and close straight away.
        /// </summary>
        public void OnLotAnimationFinished()
        {
            if (gachaCollection.isRareAbove())
            {
                if (gachaCollection.isRare())
                {
					Sy.Util.SyAudio.PlayCV("VC_003");
                    extraEffectRareObj.SetActive(true);
                }
                else if (gachaCollection.isSuper())
                {
					Sy.Util.SyAudio.PlayCV("VC_004");
                    extraEffectSRareObj.SetActive(true);
                }
                else
                {
					Sy.Util.SyAudio.PlayCV("VC_004");
                    extraEffectSSRareObj.SetActive(true);
                }

                // Invoke calls AnimationEnd by name after 3 seconds, so the effect stays on screen
                // before the dialog closes.
                Invoke("AnimationEnd", 3.0f);
            }
            else
            {
                Global.SceneManager.CloseDialog(this);
            }
        }

        void AnimationEnd()
        {
            Global.SceneManager.CloseDialog(this);
        }

        /// <summary>
        /// The rare, super and top-tier effects are all switched off here.
        /// </summary>
        private void Init()
        {
            // Every child under animationsObj is destroyed, so nothing from a previous draw
            // remains under it.
            if (animationsObj.transform.childCount > 0)
            {
                foreach (Transform t in animationsObj.transform)
                {
                    Destroy(t.gameObject);
                }
            }

            if (extraEffectRareObj.activeSelf)
            {
                extraEffectRareObj.SetActive(false);
            }

            if (extraEffectSRareObj.activeSelf)
            {
                extraEffectSRareObj.SetActive(false);
            }

            if (extraEffectSSRareObj.activeSelf)
            {
                extraEffectSSRareObj.SetActive(false);
            }
        }

		/// <summary>
		/// フィーバー表示
		/// </summary>
		protected void RefreshFeverView()
		{
			// The banner is hidden first, so it only appears when fever info exists and FeverCheck
			// accepts this gacha's id. gacha.id is read in that case, so gacha must be set by
			// then.
			feverView.SetActive(false);

			if (Global.GachaFeverService.FeverInfo != null && Global.GachaFeverService.FeverInfo.FeverCheck(gacha.id))	{
				feverText.text = Global.GachaFeverService.FeverInfo.description;
				feverView.SetActive(true);
			}
		}
	}
}
