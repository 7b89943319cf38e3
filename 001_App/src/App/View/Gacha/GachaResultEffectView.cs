/*
 * Plays an effect on the gacha result screen when one recipe result was composed. HideAndShow
 * hides the item and rarity images, shows the compose effect and shrinks the item; Show then
 * regrows the item, shows the rarity image after it has grown and sets the level-up message.
 */
using UnityEngine;
using App.View.Common;
using App.Model.Gacha;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace App.View.Gacha
{
  public class GachaResultEffectView : ViewBase
  {
    private const string LABEL_COMMON = "をゲットしました！";
    private const string LABEL_RECIPE_COMPOSED = "がレベルアップしました！\nレベル{0}になりました！";
    private const float EFFECT_DURATION = 3.0f;

    protected Vector3 originalScale;
    protected GachaResult gachaResult;
    public GameObject recipeComoseEffect;
    public GameObject itemImageSpace;
    public GameObject rarityImageSpace;
    [SerializeField]
    protected TextView messageText;

    public override void UpdateView()
    {
      gachaResult = Get("GachaResult") as GachaResult;
      if ( gachaResult == null)
      {
        return;
      }
      // Multiple results get no effect; originalScale is recorded only here, and HideAndShow and
      // Show rely on it.
      if ( !gachaResult.isMultiple() )
      {
        originalScale = itemImageSpace.transform.localScale;
        if (gachaResult.isRecipeComposed())
        {
          HideAndShow();
        }
      }
    }

    protected string getMessageText(bool isRecipeComposed)
    {
      // The content type name comes first, then the suffix; for example, a compose value of 3
      // fills the {0} in the level-up text with 3.
      string result = gachaResult.content.getContentTypeName();
      if ( isRecipeComposed )
      {
        result += string.Format(LABEL_RECIPE_COMPOSED, gachaResult.compose);
      }
      else
      {
        result += LABEL_COMMON;
      }
      return result;
    }

    protected void HideAndShow()
    {
      itemImageSpace.SetActive(false);
      rarityImageSpace.SetActive(false);
      recipeComoseEffect.SetActive(true);

      // Shrinks x and y to 1% over 3 seconds while hidden and keeps z, then calls Show.
      HOTween.To(itemImageSpace.transform, EFFECT_DURATION,
          new TweenParms()
          .Prop("localScale", new Vector3(
              originalScale.x * 0.01f,
              originalScale.y * 0.01f,
              originalScale.z))
          .OnComplete(() => Show()));
    }

    protected void Show()
    {
      recipeComoseEffect.SetActive(false);
      itemImageSpace.SetActive(true);

      // Grows the item back to the recorded scale over 3 seconds; the message is set at once and
      // does not wait for the tween.
      HOTween.To(itemImageSpace.transform, EFFECT_DURATION,
          new TweenParms()
          .Prop("localScale", originalScale )
          .OnComplete(() => rarityImageSpace.SetActive(true)));

      messageText.text = getMessageText(true);
    }
  }
}
