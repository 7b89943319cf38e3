/*
 * Shows a maintenance message in a dialog. OnLoad copies the request's "Message" string into the
 * label and refits the label's collider to the new text. Start runs the prepare, load and
 * animation steps itself, with a null request, while loadCalled is false. The two handlers quit
 * the application or load the "Top" scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace App.Controller {
  public class MaintenanceDialogController : DialogController {
    [SerializeField] UILabel message;

    public override IEnumerator Start() {
      if (!loadCalled) {
        yield return PrepareLoad();
        yield return Load(null);
        yield return LoadAnimation();
      }
    }

    public override IEnumerator OnLoad(ControllerRequest request) {
      var message = request.Get<string>("Message");
      this.message.text = message;
      NGUITools.UpdateWidgetCollider(this.message.GetComponent<BoxCollider>());
      yield break;
    }

    void OnAppQuit() {
      Application.Quit();
    }

    void OnAppReload() {
      Global.SceneManager.LoadScene("Top");
    }

    void TestLoad() {
      if (!Debug.isDebugBuild) {
        return;
      }
      var sampleText = "this is a test maintenance message.\n";
      var sb = new StringBuilder();
      // The loop runs i from 0 through 50, so the label gets 51 copies of the sample line;
      // TestLoad does nothing outside debug builds.
      for (int i = 0; i <= 50; i++) {
        sb.Append(sampleText);
      }
      message.text = sb.ToString();
    }
  }
}
