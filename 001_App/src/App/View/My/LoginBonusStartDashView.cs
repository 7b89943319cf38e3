/*
 * Shows the start dash banner when "StartDashImage" is bound. It resizes the WebImageView to the
 * image's pixel size and sends the resulting height to the controller's "TableReposition" handler
 * so the surrounding table can lay itself out again. With no value bound, nothing changes.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using App.View.Common;
using App.Controller;

namespace App.View.My {
  public class LoginBonusStartDashView : ViewBase {
    public override void UpdateView() {

      var val = GetByPath("StartDashImage");
      if( val != null ){

        WebImageView webImageView = base.gameObject.GetComponent<WebImageView>();
        webImageView.ImageUrl = val.ToString();
        webImageView.Repaint();
        webImageView.MakePixelPerfect();

        // コントローラー側の"TableReposition"のメッセージでリポジションする
        ControllerBase controller = GetController();
        controller.SendMessage( "TableReposition", webImageView.height);
      }
    }
  }
}
