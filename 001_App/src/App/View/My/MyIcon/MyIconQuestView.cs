/*
 * Quest menu icon that replaces the base update. The badge shows a single 1 only when the icon is
 * not first, the quest is unlocked and Quest.IsAppeal accepts the status's badge number. The
 * effect follows that badge. While Quest.IsLocked, a locked overlay with an unlock-level message
 * appears and the button is disabled. Unlike the base, it never reads status.isShow.
 */
using UnityEngine;

using App.Controller.My;
using App.Model.Myrstn;
using App.Model.Quest;
using App.View.Common;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコンおつかい仕様 View
  /// </summary>
  public class MyIconQuestView : MyIconViewBase
  {
    [SerializeField]
    private GameObject lockedObject;
    [SerializeField]
    private TextView lockedText;
    private int questStatus;

    private void OnClick()
    {
      if (this.myController != null)
      {
        base.StartCoroutine(this.myController.OnClickQuestIcon());
        this._ResizeButton();
      }
    }

    public override void UpdateWidget(MyIconsStatus.Status status)
    {
      if (this.myController == null)
      {
        this.myController = this.GetController<MyController>();
      }

      this.status = status;
      // The raw badge number is treated as a quest status for IsAppeal, so the drawn badge only
      // ever shows 1 or nothing.
      this.questStatus = status.badgeNum;
      int num = 0;
      if (!this.isFirst && !Quest.IsLocked() && Quest.IsAppeal(this.questStatus))
      {
        num = 1;
      }
      if (this.isFirst)
      {
        this.status.badgeNum = 0;
        this.status.isActice = false;
      }
      base.UpdateBadge(num);
      base.UpdateEffect(num > 0);

      if (Quest.IsLocked())
      {
        // 8 is inserted as the format argument of the localized unlock text.
        lockedText.text = string.Format(Localization.instance.Get("MyIconList_Unlock_Level"), 8);
      }
      lockedObject.SetActive(Quest.IsLocked());

      if (this.button != null)
      {
        this.button.isEnabled = this.IsValid();
      }
      this.OnUpdateWidget();
    }

    protected override bool IsValid()
    {
      return !Quest.IsLocked();
    }
  }
}
