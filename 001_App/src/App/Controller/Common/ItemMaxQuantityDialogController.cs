/*
 * Shows an item's maximum holdable quantity. OnLoad takes an ItemMaxQuantity model from the
 * request under "Item" and passes it to the view. If the model is missing, it logs a warning and
 * closes the dialog at once.
 */
using System.Collections;
using UnityEngine;
using App.View.Common;
using App.Model.Common;

namespace App.Controller.Common
{
    /// <summary>
    /// 最大所持数アイテム数ダイアログプレハブControllerクラス
    /// </summary>
    public class ItemMaxQuantityDialogController : DialogController
    {
        #region monobehaviour_field

        /// <summary>
        /// 最大所持数アイテムUIViewController
        /// </summary>
        [SerializeField]
        protected ItemMaxQuantityDialogView view = null;

        /// <summary>
        /// 最大所持数アイテムModel
        /// </summary>
        protected App.Model.Common.ItemMaxQuantity itemMaxQuantity = null;

        #endregion monobehaviour_field

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            itemMaxQuantity = request.Get<App.Model.Common.ItemMaxQuantity>("Item");

            // The dialog closes itself instead of showing an empty view; the base OnLoad is not
            // called on either path.
            if (itemMaxQuantity == null)
            {
                Debug.LogWarning("model is null");
                Global.SceneManager.CloseDialog(this);
                yield break;
            }

            view.UpdateWidget(itemMaxQuantity);
            yield break;
        }
    }
}
