/*
 * A dialog with no load work that closes itself through the scene manager once OnAnimationEnd is
 * called.
 */
using System.Collections;
using Holoville.HOTween;

namespace App.Controller.My {
  public class LuckyBoxAnimeController : DialogController {
    public override IEnumerator OnLoad(ControllerRequest request) {
      yield return 0;
    }

    public void OnAnimationEnd() {
      Global.SceneManager.CloseDialog(this);
    }
  }
}
