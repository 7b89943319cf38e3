/*
 * Present menu icon. A click opens the present dialog through the controller and resets the icon
 * scale. The recipe service's image cache is cleared even when no controller is known. The button
 * is enabled only with a nonzero badge count. When an update turns a previously enabled button
 * off, DisappearIcon runs as a coroutine and spawns the change-status effect.
 */
using System.Collections;
using UnityEngine;

using App.Controller.My;
using App.Model.Myrstn;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコンプレゼント仕様 View
  /// </summary>
  public class MyIconPresentView : MyIconViewBase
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
        this.myController.LoadPresentDialog();
        this._ResizeButton();
      }
      // アイコンがクリックされたら、ぷれぜんとを表示するので、画像キャッシュを開放する
      Global.RecipeService.ClearCache();
    }

    protected override bool IsValid()
    {
      return this.status.badgeNum != 0;
    }

    public override void UpdateWidget(MyIconsStatus.Status status)
    {
      // Captured before base.UpdateWidget sets isEnabled from IsValid, so a change from enabled to
      // disabled can be detected.
      bool prevButtonEnabled = this.button.isEnabled;
      
      base.UpdateWidget(status);

      // お知らせアイコンのボタン無効化の時のみ追加する
      if (!IsValid())
      {
        if (prevButtonEnabled){
          base.StartCoroutine(DisappearIcon());
        }
      }
      // Incremented after the check, so on the first call the counter is still 0 and DisappearIcon
      // spawns no effect. With badge 3 and then badge 0 across two calls, the second call spawns
      // one effect.
      _updateCounter++;
    }

    /// <summary>
    /// ボタンが消えるとき、アニメーション苦しくなってしまうので待ってあげる
    /// </summary>
    /// <returns></returns>
    protected IEnumerator DisappearIcon()
    {
      if( this._updateCounter >= 1 )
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
        GameObject effect = NGUITools.AddChild( this.gameObject, this.changeStatusAnimation );
        effect.SetActive(true);
      }
    }
  }
}
