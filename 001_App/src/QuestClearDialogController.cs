/*
 * An effect dialog that fades the BGM volume when it loads. When the request asks for IsShowTap,
 * it shows the tutorial touch object three seconds after loading.
 */
using System.Collections;
using UnityEngine;
using App.Controller;

public class QuestClearDialogController : EffectDialogController
{
  [SerializeField]
  protected GameObject tutorialTouch;

  public override IEnumerator OnLoad(ControllerRequest request)
  {
    Sy.Util.SyAudio.FadeInOutBgmVolume(0.2f, 3.0f, 0f, 60f);
    bool isShowTap = request.Get<bool>("IsShowTap");
    yield return StartCoroutine(base.OnLoad(request));
    Dispatcher.Notify();

    if (isShowTap)
    {
      // Invoke finds the method by its name string, so renaming EnableTutorialTouch silently stops
      // the touch object from appearing.
      Invoke("EnableTutorialTouch", 3f);
    }
  }

  public void EnableTutorialTouch()
  {
    if (tutorialTouch != null)
    {
      tutorialTouch.SetActive(true);
    }
  }
}
