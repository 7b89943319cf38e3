/*
 * Latest-info menu icon that is active only while its badge count is nonzero. When its web view
 * dialog closes, it sends "OnCloseInfoWebView" to the controller.
 */
using UnityEngine;

using App.Controller.My;
using App.View.Common.Button;

namespace App.View.My.MyIcon
{
  /// <summary>
  /// メニューアイコン最新情報仕様 View
  /// </summary>
  public class MyIconInfoView : MyIconViewBase
  {
    [SerializeField] private LoadWebViewDialogButton webviewButton;
    public override void Awake()
    {
      base.Awake();
      // Wires the close callback once, at Awake, after the base setup.
      this.webviewButton.callback = this.OnWebViewClosed;
    }

    protected override bool IsValid()
    {
      return this.status.badgeNum != 0;
    }

    protected override void OnUpdateWidget()
    {
      this.gameObject.SetActive(this.IsValid());
    }
    
    private void OnWebViewClosed()
    {
      this.GetController().SendMessage("OnCloseInfoWebView");
    }
  }
}
