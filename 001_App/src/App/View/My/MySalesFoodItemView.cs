/*
 * One popular dish row. It formats the dish name and count into the "Text" child's label, so name
 * A with num 12 gives "A(12)個". The model must be a MySalesFood.
 */
using UnityEngine;
using App.View.Common;

namespace App.View.My {
  /// <summary>
  /// 人気料理リストのアイテムView
  /// </summary>
  public class MySalesFoodItemView : ListViewBase {
    private const string LABEL_FOOD_FORMAT = "{0}({1})個";

    public override void UpdateView() {
    }

    public override void UpdateWidget(Model.ModelBase model) {
      Model.Myrstn.MySalesFood mySalesFood = model as Model.Myrstn.MySalesFood;
      var labelFood = string.Format(LABEL_FOOD_FORMAT, mySalesFood.name, mySalesFood.num);
      transform.FindChild("Text").GetComponent<TextView>().text = labelFood;
    }
  }
}
