/*
 * Declares a dialog controller that adds nothing to DialogController.
 */
using App.Model.Master;

namespace App.Controller.My {
  public class AdRewardDialogController : DialogController {
  }
}
