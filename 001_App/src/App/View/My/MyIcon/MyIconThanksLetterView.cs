/*
 * Thanks letter menu icon that activates its object on any update that is not first. It reports
 * unread letters through isActice, which the base clears on first updates.
 */
using UnityEngine;

using App.Controller.My;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコンありがとうの手紙仕様 View
  /// </summary>
  public class MyIconThanksLetterView : MyIconViewBase
  {

    protected override void OnUpdateWidget()
    {
      if (!this.isFirst)
      {
        this.gameObject.SetActive(true);
      }
    }

    public bool HasUnread()
    {
      return this.status.isActice;
    }
  }
}
