/*
 * Shows the lucky box passed under "LuckyBox" and closes at once if none is given. The location
 * button opens Closet for an avatar item and DecoRoomEdit for an interior item.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Myrstn;

namespace App.Controller.My {
  public class LuckyBoxDialogController : DialogController {
    protected LuckyBox luckyBox;

    public override IEnumerator OnLoad(ControllerRequest request) {
      luckyBox = request.Get<LuckyBox>("LuckyBox");
      if (luckyBox == null) {
        Global.SceneManager.CloseDialog(this);
        yield break;
      }

      dispatcher.Set("LuckyBox", luckyBox);
      dispatcher.Notify();
    }

    public void OnClickLocationButton() {
      // 中身がアイテムだったら
      if (luckyBox.isItem()) {
        string location = string.Empty;

        // アイテムがアバターだったら
        if (luckyBox.isAvatar()) {
          location = "Closet";
        }

        // アイテムがインテリアだったら
        else if (luckyBox.isInterior()) {
          location = "DecoRoomEdit";
        }

        // An item that is neither an avatar nor an interior leaves location empty, so the button
        // does nothing.
        if (!string.IsNullOrEmpty(location)) {
          Global.SceneManager.LoadScene(location);
        }
      }
    }
  }
}
