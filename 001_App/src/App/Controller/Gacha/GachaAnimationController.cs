/*
 * Runs the gacha reveal on one animated object. StartInitialize reads the result from the top
 * controller, picks normal or happy-bag clip names and plays the intro clip. An animation event,
 * OnReadyCake, then enables input and plays the waiting clip. The first accepted tap plays Gacha_3
 * and, after 1.3 seconds, the rarity clip, whose coroutine fills the carousel thumbnails, turns
 * the particles on and finally notifies the lot animation controller. A tap during that coroutine
 * skips straight to the notification; enableInput and canSkip together decide what each tap does
 * at each stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model.Gacha;
using Sy.Util;
using App.View.Common.Bind;

namespace App.Controller.Gacha
{
  public class GachaAnimationController : MonoBehaviour
  {
    private bool enableInput = false;
    [SerializeField]
    private GachaLotAnimationController lotAnimationController;
    [SerializeField]
    private Animation gachaAnimation;
    [SerializeField]
    private GameObject tapScreen;
    [SerializeField]
    private GameObject[] particles;
    [SerializeField]
    private List<BindZippedTextureView> foods;
    [SerializeField]
    private UISprite throwObjectSprite;
    [SerializeField]
    private UISprite fallObjectSprite;
    private GachaResult gachaResult;
    private List<GachaCollection> contents;
    private GachaDetail gachaDetail;
    private bool canSkip;
    private string type = "Normal";
    public Dictionary<string, string> RarityAnimationNameNormal = new Dictionary<string, string>(){
      { "Normal", "Gacha_Normal" },
      { "Rare", "Gacha_Rare" },
      { "SuperRare", "Gacha_SuperRare" },
    };
    public Dictionary<string, string> RarityAnimationNameHappyBag = new Dictionary<string, string>(){
      { "Normal", "Gacha_Normal_HappyBag" },
      { "Rare", "Gacha_Rare_HappyBag" },
      { "SuperRare", "Gacha_SuperRare_HappyBag" },
    };

    /// <summary>
    /// Looks the rarity key up in the happy-bag table when type is "HappyBag" and in the normal
    /// table otherwise; a key other than "Normal", "Rare" or "SuperRare" throws
    /// KeyNotFoundException.
    /// </summary>
    private string GachaTypeRarityAnimationName(string rarity)
    {
      if ( type == "HappyBag" )
      {
        return RarityAnimationNameHappyBag[rarity];
      }
      return RarityAnimationNameNormal[rarity];
    }

    void Start()
    {
      // Replaces the serialized reference with the nearest GachaLotAnimationController found among
      // this object's parents.
      lotAnimationController = NGUITools.FindInParents<GachaLotAnimationController>(gameObject);
    }

    /// <summary>
    /// Fills carousel slots in the order of contents and stops when the slots run out, so 5
    /// contents and 3 slots fill slots 0 to 2; an entry of none of the four kinds leaves its slot
    /// unchanged but still uses it up.
    /// </summary>
    private void _UpdateImage()
    {
      int carouselCount = 0;
      foreach ( GachaCollection collection in contents )
      {
        if ( foods.Count <= carouselCount )
        {
          break;
        }
        if ( collection.isAvatar() )
        {
          foods[carouselCount].UpdateView("Avatar_Thumb_512", collection.contentId.ToString());
        }
        else if ( collection.isInterior() )
        {
          foods[carouselCount].UpdateView("Interior_Thumb_512", collection.contentId.ToString());
        }
        else if ( collection.isRecipe() )
        {
          foods[carouselCount].UpdateView("Recipe_Thumb_512", collection.contentId.ToString());
        }
        else if ( collection.isFood() )
        {
          // Food entries reuse the recipe thumbnail set.
          foods[carouselCount].UpdateView("Recipe_Thumb_512", collection.contentId.ToString());
        }
        carouselCount++;
      }
    }

    /// <summary>
    /// Must run before any clip plays; type is reset to "Normal" first so a reused controller does
    /// not keep the happy-bag clips from an earlier lucky result.
    /// </summary>
    public void StartInitialize(GachaTopController gachaTopController)
    {
      gachaResult = gachaTopController.GachaResult;
      contents = gachaResult.Contents();
      type = "Normal";
      if ( gachaResult.gacha.isLucky() )
      {
        type = "HappyBag";
      }

      Initialize();
    }

    private void Initialize()
    {
      canSkip = false;
      if ( gachaResult.isRareAbove() )
      {
        // The thrown sprite already differs for rare-or-above results, before the rarity clip
        // starts.
        throwObjectSprite.spriteName = "gacha_mero_fake";
      }
      else
      {
        throwObjectSprite.spriteName = "gacha_strawberry";
      }

      enableInput = false;
      gachaAnimation.Play("Gacha_1");
      foreach ( GameObject particle in particles )
      {
        // Particles stay hidden until WaitForGachaAnimation enables their renderers.
        particle.particleSystem.renderer.enabled = false;
      }
    }

    // Animationのイベントから呼び出し
    private void OnReadyCake()
    {
      gachaAnimation.Stop();
      // Input opens only once the waiting clip starts, so taps during Gacha_1 are ignored.
      enableInput = true;
      gachaAnimation.Play("Gacha_2");
    }

    private void OnClickScreen()
    {
      if ( !enableInput )
      {
        return;
      }

      // canSkip is set only by WaitForGachaAnimation, so a tap skips only while the rarity clip is
      // running.
      if ( canSkip )
      {
        SyAudio.PlaySE("SE_001");
        ProcessSkip();
        return;
      }

      // Closed before the coroutine starts, so further taps during the 1.3 second delay cannot
      // start a second throw.
      enableInput = false;
      SyAudio.PlaySE("SE_001");
      StartCoroutine(OnClickSequence());
    }

    private void ProcessSkip()
    {
      SyAudio.FadeBgmVolume(0.1f, 100f);
      gachaAnimation.Stop();
      canSkip = false;
      enableInput = false;
      // Stopping by name works only because the coroutine was started with the string form;
      // stopping it keeps the coroutine from calling OnLotAnimationFinished a second time.
      StopCoroutine("WaitForGachaAnimation");
      lotAnimationController.OnLotAnimationFinished();
    }

    private IEnumerator OnClickSequence()
    {
      gachaAnimation.Play("Gacha_3");
      yield return new WaitForSeconds(1.3f);
      StartThorow();
    }

    public void StartThorow()
    {
      SyAudio.FadeBgmVolume(0.1f, 60f);
      foreach ( GameObject particle in particles )
      {
        particle.SetActive(true);
        // The systems stay active but emit nothing and draw nothing until WaitForGachaAnimation
        // raises maxParticles 3 seconds later.
        particle.particleSystem.maxParticles = 0;
        particle.particleSystem.renderer.enabled = false;
      }

      if ( gachaResult.isRareAbove() )
      {
        fallObjectSprite.spriteName = "gacha_mero_fake";
        // Both isSuper and isSsuper results use the SuperRare clip.
        if ( gachaResult.isSuper() || gachaResult.isSsuper() )
        {
          gachaAnimation.Play(GachaTypeRarityAnimationName("SuperRare"));
        }
        else
        {
          gachaAnimation.Play(GachaTypeRarityAnimationName("Rare"));
        }
      }
      else
      {
        gachaAnimation.Play(GachaTypeRarityAnimationName("Normal"));
      }

      StartCoroutine("WaitForGachaAnimation");
    }

    private IEnumerator WaitForGachaAnimation()
    {
      canSkip = true;
      enableInput = true;
      _UpdateImage();

      yield return new WaitForSeconds(3.0f);

      foreach ( GameObject obj in particles )
      {
        obj.particleSystem.maxParticles = 1000;
        obj.particleSystem.renderer.enabled = true;
      }

      // Waits the Normal clip's length minus 5 seconds, whichever clip is playing. Added to the
      // earlier 3 seconds, this notifies 2 seconds before that length ends; for example, a 10
      // second clip notifies at 8 seconds.
      yield return new WaitForSeconds(
          gachaAnimation[GachaTypeRarityAnimationName("Normal")].clip.length -
          5.0f);
      lotAnimationController.OnLotAnimationFinished();
    }
  }
}
