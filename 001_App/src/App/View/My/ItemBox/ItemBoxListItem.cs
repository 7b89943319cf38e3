/*
 * Turns item box models into list rows. ItemBoxListItem resolves an item's type code into a scene
 * to open, a web page, a button localization key and a flag that says whether the row shows at
 * zero count. ItemBoxListView creates the row object, parents it under itself and hands the
 * resolved item to the row's ItemboxItemView. Types absent from a map keep the empty-string
 * default for that field, or false for absoluteShow. So an unknown type gives a row with no
 * button, and that row is dropped when its count is zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using App.Model.ItemBox;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using App.View.Common.Button;

namespace App.View.My.ItemBox {
  /// <summary>
  /// アイテムボックスリストアイテムモデル
  /// </summary>
  public class ItemBoxListItem {

    #region タイプ別のシーン名 サービス側の変更に注意しよう！

    /// <summary> 開くシーン </summary>
    public String scene = String.Empty;

    /// <summary> 開くシーン名 </summary>
    public Dictionary<String, string> typeSceneNameMap = new Dictionary<String, String>() {
      { "vc", "Floor" },
      { "tsc", "Kitchen" },
      { "gt", "Gacha" },
      { "rt", "DecoRoomEdit" },
      { "ibt", "Kitchen" }, // サービス側でレシピ本として判断されていないため Kitchen を指定しておこう
      { "rgt", "Gacha" }
    };

    /// <summary> タイプ別の開くWEBページ </summary>
    public Dictionary<String, String> typeWebPageMap = new Dictionary<String, String>() {
      { "mt", "/webview/mixer/index" }
    };

    /// <summary> ボタン文言 </summary>
    public Dictionary<String, String> typeButtonLocalizeKeyMap = new Dictionary<String, String>() {
      { "vc", "MyScene_ItemboxDialog_Button_Text_Floor" },
      { "tsc", "MyScene_ItemboxDialog_Button_Text_Kitchen" },
      { "gt", "MyScene_ItemboxDialog_Button_Text_Gacha" },
      { "rt", "MyScene_ItemboxDialog_Button_Text_Interior" },
      { "ibt", "MyScene_ItemboxDialog_Button_Text_Kitchen" }, // サービス側でレシピ本として判断されていないため Kitchen というワードを使用しよう
      { "mt", "MyScene_ItemboxDialog_Button_Text_Mixer" },
      { "rgt", "MyScene_ItemboxDialog_Button_Text_Gacha" }
    };

    /// <summary> タイプ別差分をなくしたWEBページ </summary>
    public String webPage = String.Empty;

    /// <summary> 0持ちであっても無条件に表示するかどうか </summary>
    public Dictionary<String, Boolean> typeAbsoluteShowMap = new Dictionary<String, Boolean>() {
      { "vc", true },
      { "tsc", false },
      { "gt", true },
      { "rt", false },
      { "ibt", false },
      { "mt", false },
      { "rgt", false }
    };

    /// <summary> タイプ別差分をなくしたボタン文言 </summary>
    public String buttonTitle = String.Empty;

    /// <summary> 0持ちであっても無条件に表示するかどうか(この値がfalseの場合でアイテム数が0の場合はUIにも反映されないよ) </summary>
    public Boolean absoluteShow;
    #endregion

    /// <summary>
    /// The wrapped model. The list view and the row view read its num, name, comment and type.
    /// </summary>
    public IBoxItem iBoxItem;

    /// <summary>
    /// Each lookup is guarded by ContainsKey, so a type missing from a map leaves that field at its
    /// default instead of throwing. For example, "mt" gets webPage "/webview/mixer/index" and an
    /// empty scene, while "vc" gets scene "Floor" and absoluteShow true.
    /// </summary>
    public ItemBoxListItem(IBoxItem iBoxItem, String type) {
      if (this.typeSceneNameMap.ContainsKey(type)) {
        this.scene = this.typeSceneNameMap[type];
      }
      if (this.typeWebPageMap.ContainsKey(type)) {
        this.webPage = this.typeWebPageMap[type];
      }
      if (this.typeButtonLocalizeKeyMap.ContainsKey(type)) {
        this.buttonTitle = this.typeButtonLocalizeKeyMap[type];
      }
      if (this.typeAbsoluteShowMap.ContainsKey(type)) {
        this.absoluteShow = this.typeAbsoluteShowMap[type];
      }
      this.iBoxItem = iBoxItem;
    }
  }

  /// <summary>
  /// アイテムボックスリストビュークラス
  /// </summary>
  public class ItemBoxListView : BindListView {

    public ItemBoxListView() : base() {}

    protected override GameObject CreateListObject(ModelBase model) {

      IBoxItem model_ = model as IBoxItem;
      ItemBoxListItem listItem = new ItemBoxListItem(model_, model_.type);

      // Returning null creates no row. An item of type "tsc" with num 0 is skipped, while type
      // "vc" with num 0 is still listed.
      if (listItem.iBoxItem.num <= 0 && listItem.absoluteShow == false) {
        return null;
      }

      GameObject listObject = UIButton.Instantiate(this.listPrefab) as GameObject; // 親オブジェクトに新規生成したオブジェクトを突っ込むのでInstantiateを使用する

      // The value at pathOfListName must parse as an int. It names the row "List" plus 11
      // zero-padded digits, so 42 becomes "List00000000042".
      int num = int.Parse(model.GetByPath(this.pathOfListName).ToString());
      listObject.name = "List" + num.ToString( "00000000000" );

      Transform transform = listObject.transform;
      // The row is parented first, then its local transform is reset so the prefab sits at the
      // parent's origin with unit scale. It takes the parent's layer.
      transform.parent = base.transform;

      transform.localPosition = Vector3.zero;
      transform.localRotation = Quaternion.identity;
      transform.localScale = Vector3.one;
      listObject.layer = base.gameObject.layer;

      // UpdateWidgetを呼ぶ。
      // GetComponentInChildrenはcomponentに渡された条件から子オブジェクトを取得する
      ItemboxItemView listItemView = listObject.GetComponentInChildren(typeof(ItemboxItemView)) as ItemboxItemView;
      // The prefab must contain an ItemboxItemView somewhere in its hierarchy, because the result
      // is used without a null check.
      listItemView.UpdateWidget(listItem);

      return listObject;
    }
  }
}
