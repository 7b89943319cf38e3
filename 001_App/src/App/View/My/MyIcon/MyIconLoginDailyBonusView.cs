/*
 * Login daily bonus menu icon. A click starts the controller's daily bonus dialog coroutine with
 * false and resets the icon scale. The button is enabled only when the login bonus service says
 * the daily bonus can be shown. UpdateWidget defers to the base and counts its calls in
 * _updateCounter, which DisappearIcon checks before spawning the change-status effect.
 */
using System.Collections;
using UnityEngine;

using App.Controller.My;
using App.Model.Myrstn;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコンログインデイリーボーナス仕様 View
  /// </summary>
  public class MyIconLoginDailyBonusView : MyIconViewBase
  {
    [SerializeField]
    public GameObject changeStatusAnimation;

    /// <summary>
    /// DisappearIconの発火回数
    /// </summary>
    protected ushort _updateCounter = 0;

    private void OnClick()
    {
      if (this.myController != null)
      {
        base.StartCoroutine(myController.ShowLoginDailyBonusDialog(false));
        this._ResizeButton();
      }
    }

    protected override bool IsValid()
    {
      return Global.LoginBonusService.IsCanDailyBonusShow();
    }

    public override void UpdateWidget(MyIconsStatus.Status status)
    {
      bool prevButtonEnabled = this.button.enabled;

      base.UpdateWidget(status);

      _updateCounter++;
    }

    /// <summary>
    /// ボタンが消えるとき、アニメーション苦しくなってしまうので待ってあげる
    /// </summary>
    /// <returns></returns>
    protected IEnumerator DisappearIcon()
    {
      // The effect spawns only after at least one UpdateWidget call. The 1.5 second wait comes
      // after the spawn.
      if(this._updateCounter >=1 )
      {
        this.ChangeAnimation();
      }
      yield return new WaitForSeconds( 1.5f );
    }

    /// <summary>
    /// タグ発火までの秒数よりもアニメーションを短くしたいので、とりあえず自作
    /// </summary>
    protected void ChangeAnimation()
    {
      if (this.changeStatusAnimation != null)
      {
        // AddChild instantiates the prefab under this icon, so the effect moves with it. Nothing
        // here removes the effect.
        GameObject effect = NGUITools.AddChild( this.gameObject, this.changeStatusAnimation );
        effect.SetActive(true);
      }
    }
  }
}
