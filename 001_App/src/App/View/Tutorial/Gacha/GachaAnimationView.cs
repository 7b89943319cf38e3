/*
 * Runs the tutorial gacha animation for the bound GachaCollection. Start picks the fruit sprite by
 * rarity and starts the intro, which plays Gacha_1, cuts it at 95% of its length, switches to
 * Gacha_2 and only then accepts a tap. A tap plays the clip for the result's rarity, loads the
 * reward thumbnail, and after the Gacha_Normal clip's length sends OnClick to the step view.
 */
using UnityEngine;
using System.Collections;
using App.Model.Gacha;
using Sy.Util;
using App.View.Common.Bind;

namespace App.View.Tutorial.Gacha
{
    public class GachaAnimationView : BindSingleView
    {
		[SerializeField] private StepView stepView;
		[SerializeField] private UnityEngine.Animation gachaAnimation;
		[SerializeField] private BindZippedTextureView rewardTexture;
		[SerializeField] private UISprite throwFruit;
		[SerializeField] private UISprite fallFruit;
		
		private GachaCollection collection;
		private bool enableInput;
		
		public override void Start()
		{
			base.Start();
			
			collection = Get(BindPath) as GachaCollection;

			if (collection.isRareAbove())
			{
				throwFruit.spriteName = "gacha_mero_fake";
				fallFruit.spriteName = "gacha_mero_fake";
			}
			else
			{
				throwFruit.spriteName = "gacha_strawberry";
				fallFruit.spriteName = "gacha_strawberry";
			}
			
			StartCoroutine(StartGachaAnimation());
		}

		private void UpdateRewardTexture()
		{
			string retinaEtcImagePath = null;

			// The thumbnail folder is picked by content kind: recipe and food share one folder,
			// and a kind matching none of these passes a null path to UpdateView.
			if (collection.isAvatar())
			{
				retinaEtcImagePath = "Avatar_Thumb_512";
			}
			else if (collection.isInterior())
			{
				retinaEtcImagePath = "Interior_Thumb_512";
			}
			else if (collection.isRecipe() || collection.isFood())
			{
				retinaEtcImagePath = "Recipe_Thumb_512";
			}
			
			rewardTexture.UpdateView(retinaEtcImagePath, collection.contentId.ToString());
		}
		
		private IEnumerator StartGachaAnimation()
		{
			gachaAnimation.Play("Gacha_1");
			// Gacha_1 is stopped at 95% of its length. For example, a 2 s clip is cut at 1.9 s
			// before Gacha_2 starts.
			yield return new WaitForSeconds(gachaAnimation["Gacha_1"].clip.length * 0.95f);
			gachaAnimation.Stop();
			gachaAnimation.Play("Gacha_2");
			enableInput = true;
		}

		private IEnumerator WaitForGachaAnimation()
		{
			UpdateRewardTexture();
			yield return new WaitForSeconds(gachaAnimation["Gacha_Normal"].clip.length);
			stepView.SendMessage("OnClick");
		}

		private void OnClick()
		{
			if (!enableInput) return;
			// The flag is cleared before anything else, so repeated taps during the result clip
			// are ignored. StartGachaAnimation is the only place that sets it back to true.
			enableInput = false;
			SyAudio.PlaySE("SE_001");
			SyAudio.FadeBgmVolume(0.1f, 60f);
			
			// Super and ssuper share one clip and are tested before rare; every other result plays
			// the normal clip.
			if (collection.isSuper() || collection.isSsuper())
			{
				gachaAnimation.Play("Gacha_SuperRare");
			}
			else if (collection.isRare())
			{
				gachaAnimation.Play("Gacha_Rare");
			}
			else
			{
				gachaAnimation.Play("Gacha_Normal");
			}

			StartCoroutine(WaitForGachaAnimation());
		}
    }
}
