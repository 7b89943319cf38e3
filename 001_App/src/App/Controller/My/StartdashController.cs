/*
 * Shows the startdash dialog through the information-dialog base. Its text comes from one of two
 * localization keys, depending on is_last, and its image from the model's image_url. When the
 * dialog unloads, an alert about the present box is shown and waited on.
 */
using UnityEngine;
using System.Collections;

namespace App.Controller.My
{
  public class StartdashController : App.Controller.Common.InformationDialogController
  {
    [SerializeField]
    private AlertDialogController alertDialog;

    public override IEnumerator OnLoad (App.Controller.ControllerRequest request)
    {
      App.Model.Myrstn.Startdash startdash = request.Get<App.Model.Myrstn.Startdash>("Startdash");
      // A sample model is built only in debug builds when the request has none.
      if (startdash == null && Debug.isDebugBuild) {
        startdash = new App.Model.Myrstn.Startdash();
        startdash.image_url = "http://images.example/parts/login_bonus/day7.png";
        startdash.is_last = true;
      }

      // is_last picks the "Last" label, and any other value picks the "Next" label.
      string key = startdash.is_last ? "MyScene_StartdashDialog_Label_Last" : "MyScene_StartdashDialog_Label_Next";
      yield return StartCoroutine(base.OnLoad(App.Controller.ControllerRequest.Create(
            "Text", Localization.instance.Get(key),
            "ImageUrl", startdash.image_url)));
    }

    public override IEnumerator OnUnload()
    {
      yield return StartCoroutine(App.Global.SceneManager.InstantiateDialogModal(
            alertDialog.gameObject, App.Controller.ControllerRequest.Create(
              "Text", Localization.instance.Get("MyScene_StartdashDialog_Alert_PresentBox"))));
    }
  }
}
