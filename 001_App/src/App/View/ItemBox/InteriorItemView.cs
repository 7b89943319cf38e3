/*
 * Fills one item-box list row from a model, showing its image, name and count. When the row is
 * clicked, the stored item goes to the room-edit controller. UpdateWidget must run before OnClick,
 * because it is what sets interiorItem.
 */
namespace App.View.ItemBox
{
    using UnityEngine;
    using Controller;
    using Controller.DecoRoomEdit;
    using Model;
    using Model.ItemBox;

    /// <summary>
    /// インテリア用ビュー
    /// </summary>
    public class InteriorItemView : ListViewBase
    {
        public IBoxItem interiorItem;

        public override void UpdateView() {
        }

        public override void UpdateWidget(ModelBase model) {
            // The model must be an IBoxItem, since interiorItem is read below without a check; the
            // base model field is filled as well.
            interiorItem = model as IBoxItem;
            this.model   = model;
            GameObject imageObj          = this.transform.FindChild("Image").gameObject;
            GameObject times_text_label = this.transform.FindChild("lbl_ItemTitle").gameObject;
            GameObject times_label      = this.transform.FindChild("lbl_number").gameObject;

            imageObj.GetComponent<View.Common.WebImageView>().ImageUrl = interiorItem.image_url;
            times_text_label.GetComponent<UILabel>().text = interiorItem.name;
            // The count is shown with an "x" prefix, so num 3 displays as "x3".
            times_label.GetComponent<UILabel>().text      = "x" + interiorItem.num;
        }

        /// <summary>
        /// アイテムをクリックしたときの挙動下
        /// </summary>
        public void OnClick() {
            DecoRoomEditController controller = GetController() as DecoRoomEditController;
            controller.OnClickInteriorIcon(interiorItem);
        }
    }
}
