using App.Client.Model;
using App.Model.Master;
using App.Model.Myrstn;
using App.Server.Entry;

namespace App.Controller.My {
  /// <summary>
  /// Defines no members, so all behaviour comes from DialogController.
  /// </summary>
  public class AdRewardDialogController : DialogController {
  }
}
