/*
 * Shows one interior item as a tile with its name and a web-loaded image. A click hands the item
 * stored by the last UpdateWidget call to the room-edit controller.
 */
namespace App.View.Interior
{
    using UnityEngine;
    using Controller;
    using Controller.DecoRoomEdit;
    using Model;
    using Model.Interior;

    /// <summary>
    /// インテリアビュー
    /// </summary>
    public class InteriorView : ViewBase
    {
        protected Model.ItemBox.IBoxItem iBoxItem;

        /// <summary>
        /// ウィジェットアップデート
        /// </summary>
        /// <param name="iBoxItem">インテリアアイテム</param>
        public void UpdateWidget(Model.ItemBox.IBoxItem iBoxItem) {
            this.iBoxItem = iBoxItem;
            transform.FindChild("lbl_ItemTitle").GetComponent<UILabel>().text  = iBoxItem.name;

            // The image URL is assigned before Repaint so that the repaint uses the new item's
            // image.
            Common.WebImageView webImageView =transform.FindChild("Image").gameObject.GetComponent<Common.WebImageView>();
            webImageView.ImageUrl = iBoxItem.image_url;
            webImageView.Repaint();
        }

        /// <summary>
        /// 選択
        /// </summary>
        public void Select() {
        }

        /// <summary>
        /// 選択解除
        /// </summary>
        public void Unselect() {
        }

        /// <summary>
        /// アイテムをクリックしたときの挙動下
        /// </summary>
        public void OnClick() {
            // UpdateWidget must run first, because iBoxItem stays null until then and is passed
            // straight to the controller.
            DecoRoomEditController controller = GetController() as DecoRoomEditController;
            controller.OnClickInteriorIcon(iBoxItem);
        }
    }
}
