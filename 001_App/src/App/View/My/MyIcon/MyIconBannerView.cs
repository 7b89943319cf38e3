/*
 * Banner menu icon. A click, when a controller exists and the effect tween is running, clears
 * isActice, redraws the icon as not first, asks the controller to reopen the banner and resets the
 * icon scale. The button is enabled only while isActice is true.
 */
using UnityEngine;

using App.Controller.My;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコンバナー仕様 View
  /// </summary>
  public class MyIconBannerView : MyIconViewBase
  {
    private void OnClick()
    {
      if (this.myController != null && this.IsEffective())
      {
        this.status.isActice = false;
        this.UpdateWidget(this.status, false);
        this.myController.OnReopenBanner();
        this._ResizeButton();
      }
    }

    protected override bool IsValid()
    {
      return this.status.isActice;
    }
  }
}
