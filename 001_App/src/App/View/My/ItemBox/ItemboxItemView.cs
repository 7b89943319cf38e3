/*
 * Fills one item box row from an ItemBoxListItem: the texts, the icon chosen by the item's type,
 * and at most one action button. The scene button shows only when a scene was resolved and the
 * count is positive. The web button shows only when a web page was resolved and the count is
 * positive. Both buttons use the same localized title.
 */
using System;
using App.Model.Master;
using App.View.Common;
using App.View.My.ItemBox;

namespace App.View.My.ItemBox {
  /// <summary>
  /// アイテムボックスリストアイテムビュークラス
  /// </summary>
  public class ItemboxItemView : ListViewBase {

    [UnityEngine.SerializeField] protected UISprite icon;
    [UnityEngine.SerializeField] protected TextView title;
    [UnityEngine.SerializeField] protected TextView description;
    [UnityEngine.SerializeField] protected TextView quantity;
    [UnityEngine.SerializeField] protected TextView buttonTitle;
    [UnityEngine.SerializeField] protected TextView webButtonTitle;
    [UnityEngine.SerializeField] protected App.View.Common.Button.LoadWebViewDialogButton webButton;
    [UnityEngine.SerializeField] protected App.View.Common.Button.LoadSceneButton loadSceneButton;

    public void UpdateWidget(ItemBoxListItem itemBoxListItem) {

      // A null item leaves the row unchanged.
      if (itemBoxListItem == null) {
        return;
      }

      this.title.text = itemBoxListItem.iBoxItem.name;
      this.description.text = itemBoxListItem.iBoxItem.comment;
      this.quantity.text = itemBoxListItem.iBoxItem.num.ToString();
      this.icon.spriteName = ConsumeMaster.GetIconNameByType(itemBoxListItem.iBoxItem.type);

      var localizedButtonTitle = Localization.instance.Get(itemBoxListItem.buttonTitle);

      // A count of 0 hides both buttons, even for types like "vc" that absoluteShow keeps in the
      // list.
      this.loadSceneButton.gameObject.SetActive( itemBoxListItem.scene != String.Empty  && itemBoxListItem.iBoxItem.num > 0);
      // activeSelf is read right after SetActive, so only the visible button gets its target and
      // title written.
      if( this.loadSceneButton.gameObject.activeSelf ){
        this.loadSceneButton.sceneName = itemBoxListItem.scene;
        this.buttonTitle.text = localizedButtonTitle;
      }
      this.webButton.gameObject.SetActive(itemBoxListItem.webPage != String.Empty && itemBoxListItem.iBoxItem.num > 0);
      if (this.webButton.gameObject.activeSelf) {
        this.webButton.Url = itemBoxListItem.webPage;
        this.webButtonTitle.text = localizedButtonTitle; // sceneButtonまたはwebPageButtonのどちらかしか存在しえないので、テキストフィールドはどちらののボタン文言でも使用する
      }

    }
  }
}
