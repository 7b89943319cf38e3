/*
 * Plays the recipe-learned effect for one food: it shows the food's image and plays the sound and
 * voice. On close it drops the food's learning exp into the header and waits for any level-up
 * there. Players who own few recipes get a touch hint after two seconds.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.View.Common.Bind;
using App.View.Common;
using App.View.Navi;
using App.Service;
using Model = App.Model;
using App.Util;

namespace App.Controller.Recipe
{
  public class RecipeLearnController : EffectDialogController
  {
    [SerializeField]
    protected BindZippedTextureView textureView;
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private GameObject dropTarget;
    [SerializeField]
    private GainChefExp gainChefExp;

    [SerializeField]
    protected GameObject tutorialTouch;

    protected const int SHOW_TOUCH_RECIPE_NUM_THRESHOLD = 5;

    private Model.Food food;
    private bool isHeaderOutSide;

    public override IEnumerator OnLoad(ControllerRequest request)
    {
      // These header events only switch isHeaderOutSide on and off.
      Global.SceneManager.AddEventHundler(SceneManager.EventType.OnHeaderOutSide, OnHeaderOutSideCallback);
      Global.SceneManager.AddEventHundler(SceneManager.EventType.OffHeaderOutSide, OffHeaderOutSideCallback);

      isBack = true;

      if (tutorialTouch != null)
      {
        tutorialTouch.SetActive(false);
      }

      Sy.Util.SyAudio.FadeInOutBgmVolume(0.1f, 2, 0, 60);

      textureView.ClearCache();
      content.SetActive(true);
      yield return StartCoroutine(base.OnLoad(request));
      food = request.Get<Model.Food>("Food");
      textureView.UpdateView("Recipe_Thumb_512", food.food_id.ToString());

      Dispatcher.Set("Food", food);
      Dispatcher.Notify();

      // Players with 5 or fewer recipes see the touch hint. Invoke calls EnableTutorialTouch by
      // name two seconds later, so renaming that method would quietly stop the hint.
      if (Global.UserService.OwnUser.recipe_num <= SHOW_TOUCH_RECIPE_NUM_THRESHOLD)
      {
        Invoke("EnableTutorialTouch", 2.0f);
      }
    }

    public void EnableTutorialTouch()
    {
      if (tutorialTouch != null)
      {
        tutorialTouch.SetActive(true);
      }
    }

    protected override void Setup()
    {
      se = "SE_004";
      vc = "VC_002";
    }

    protected override void Init() { }

    protected override IEnumerator Play()
    {
      yield return new WaitForSeconds(1.3f);
      Sy.Util.SyAudio.PlayCV(vc);
    }

    public override IEnumerator OnUnload()
    {
      // Without a header the dialog just closes. Otherwise it hides, the exp drop plays toward
      // dropTarget, and the loop checks each frame until the drop's completion delegate fires,
      // then waits for the header's level-up.
      Sy.Util.SyAudio.FadeBgmVolume(0, 100);

      yield return StartCoroutine(base.OnUnload());

      HeaderNavi header = HeaderNavi.GetInstance();

      if (header == null)
      {
        yield break;
      }

      controllerAnimation.Hide(delegate
      {
      }, false);

      content.SetActive(false);

      bool complete = false;
      gainChefExp.DropRand<GainChefExp>(dropTarget, food.learning_exp)
        .Play(delegate() { complete = true; });

      while (!complete)
      {
        yield return 0;
      }

      yield return StartCoroutine(header.TryWaitLevelup());
    }

    private void OnHeaderOutSideCallback(ControllerRequest req = null)
    {
      isHeaderOutSide = true;
    }
    private void OffHeaderOutSideCallback(ControllerRequest req = null)
    {
      isHeaderOutSide = false;
    }

    private IEnumerator TestLoad()
    {
      // Runs only in debug builds with no food set, and then loads food 1's recipe.
      if (!Debug.isDebugBuild || food != null)
      {
        yield break;
      }
      Service.RecipeService recipeService = Global.RecipeService;
      yield return StartCoroutine(recipeService.RequestGet(1));
      food = recipeService.Recipe.food;
    }
  }
}
