/*
 * Loads through the base controller, registers itself with the scene manager as a panel and
 * returns the base load's yield instruction.
 */
using App.Service;

namespace App.Controller
{
  public class PanelController : ControllerBase
  {

    public override UnityEngine.YieldInstruction Load(ControllerRequest request = null, bool pushHistory = true, bool isBack = false)
    {
      var instruction = base.Load(request, pushHistory, isBack);

      Global.SceneManager.RegistPanel(this);

      return instruction;
    }
  }
}
