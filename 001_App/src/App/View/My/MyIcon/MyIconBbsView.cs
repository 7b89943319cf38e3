/*
 * Message board menu icon. Once a controller is known, a click forwards to the controller's board
 * handler and resets the icon scale.
 */
using UnityEngine;

using App.Controller.My;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコンメッセージボード仕様 View
  /// </summary>
  public class MyIconBbsView : MyIconViewBase
  {
    private void OnClick()
    {
      if (this.myController != null)
      {
        this.myController.OnClikcBbsIcon();
        this._ResizeButton();
      }
    }
  }
}
