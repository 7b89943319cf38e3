/*
 * One visitor row. It writes the visitor's nickname to the "Text" child and the image URL to the
 * WebImageView on the "Thmbnail" child. The model must be a MySalesVisitor, and the prefab must
 * contain both children under those exact names.
 */
using App.View.My;
using App.View.Common;
using UnityEngine;

namespace App.View.My {
  /// <summary>
  /// 来場者リストのアイテムView
  /// </summary>
  public class MySalesVisitorItemView : ListViewBase {
    public override void UpdateView() {
    }

    public override void UpdateWidget(Model.ModelBase model) {
      Model.Myrstn.MySalesVisitor mySalesVisitor = model as Model.Myrstn.MySalesVisitor;

      transform.FindChild("Text").GetComponent<TextView>().text = mySalesVisitor.nickname;
      transform.FindChild("Thmbnail").GetComponent<WebImageView>().ImageUrl = mySalesVisitor.image;
    }
  }
}
