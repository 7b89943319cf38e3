/*
 * Shared behavior for the menu icons. UpdateWidget stores the status, hides the icon when isShow
 * is false, and suppresses the badge and effect on first display. It then draws the badge and
 * effect from the status, enables the button from IsValid and calls the OnUpdateWidget hook.
 * Subclasses override IsValid or OnUpdateWidget, or replace UpdateWidget entirely. The
 * two-argument overload sets isFirst, which stays in effect for later one-argument calls until it
 * is set again. myController is resolved lazily on the first update.
 */
using App.Controller.My;
using App.Model.Myrstn;
using UnityEngine;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコン共通仕様
  /// </summary>
  public class MyIconViewBase : ViewBase
  {
    public TweenScale _scale;
    [SerializeField]
    protected GameObject badgeObj;
    [SerializeField]
    protected CustomUILabel badgeNumText;
    [SerializeField]
    protected TweenScale effect;
    [SerializeField]
    protected UIButton button;
    protected bool isFirst;
    protected MyIconsStatus.Status status;
    protected App.Controller.My.MyController myController;
    [SerializeField]
    private bool isExclamationBadge;

    public bool IsExclamationBadge
    {
      get
      {
        return this.isExclamationBadge;
      }
      set
      {
        this.isExclamationBadge = value;
      }
    }

    public virtual void UpdateWidget(MyIconsStatus.Status status)
     {
      if (myController == null)
      {
        myController = GetController<MyController>();
      }

      this.status = status;

      // バナーメニュー表示制御追加
      if (!this.status.isShow)
      {
        // Returning here also skips OnUpdateWidget, so subclasses that activate themselves in that
        // hook do not run.
        this.gameObject.SetActive(false);
        return;
      }

      //最初はエフェクトはつけない
      if( isFirst )
      {
        // Zeroed through the stored reference before drawing, so the badge and effect stay off on
        // first display.
        this.status.badgeNum = 0;
        this.status.isActice = false;
      }

      UpdateBadge( this.status.badgeNum );
      UpdateEffect( this.status.isActice );

      if (this.button != null)
      {
        this.button.isEnabled = this.IsValid();
      }
      this.OnUpdateWidget();
    }

    public virtual void UpdateWidget(MyIconsStatus.Status status, bool isFirst)
    {
      this.isFirst = isFirst;
      this.UpdateWidget(status);
    }

    protected virtual void OnUpdateWidget()
    {
    }

    /// <summary>
    /// 実装先ファイルでの処理で、バッジやエフェクトの挙動を決定するが、UIButtonの有効化、無効化がOnUpdateWidgetで上書きされ実装先が効かないため、無効化を防ぐためにオーバーライド。
    /// </summary>
    /// <returns></returns>
    protected virtual bool IsValid()
    {
      return true;
    }

    protected void UpdateBadge( int infoNum )
    {
      if (infoNum > 0)
      {
        if ( this.badgeNumText != null)
        {
          if (this.isExclamationBadge) {
            this.badgeNumText.text = "!";
          } else {
            // Counts above 99 are capped, so 150 shows "99". An exclamation badge shows "!" for
            // any positive count.
            this.badgeNumText.text = (infoNum <= 99 ? infoNum.ToString() : "99");
          }
        }
        this.badgeObj.SetActive(true);
      }
      else
      {
        this.badgeObj.SetActive(false);
      }
    }

    protected void UpdateEffect( bool isActive ){
      this.effect.enabled = isActive;
    }

    protected bool IsEffective()
    {
      // Reports whether the effect tween is enabled, which matches isActice as of the last update.
      return this.effect.enabled;
    }

    /// <summary>
    /// ミニ化ボタンを押したら再度必要になるので全タグ発火の際にタグ実行前に初期化
    /// </summary>
    protected void _ResizeButton()
    {
      if (this._scale == null)
      {
        return;
      }

      GameObject tgt = this._scale.gameObject;
      this._scale.enabled = false;
      // Stops the scale tween and returns the icon to unit scale.
      tgt.transform.localScale = Vector3.one;
    }
  }
}
