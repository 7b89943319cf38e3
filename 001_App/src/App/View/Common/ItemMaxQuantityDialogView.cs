/*
 * Fills a dialog about an item at its maximum quantity with a reward image, a counts line, a
 * detail line and one of two buttons. The shop path shows the shop button and shop texts.
 * Otherwise the common button shows, and the detail text has a separate present variant.
 */
using UnityEngine;
using App.Model.Common;
namespace App.View.Common
{
    public class ItemMaxQuantityDialogView : ViewBase
    {

        [SerializeField] protected RewardImageView rewardImage;
        [SerializeField] protected TextView numsTextView;
        [SerializeField] protected TextView detailTextView;
        [SerializeField] protected GameObject buttonCommon;
        [SerializeField] protected GameObject buttonShop;

        protected ItemMaxQuantity itemMaxQuantity;

        public ItemMaxQuantityDialogView()
        {}

        public void UpdateWidget(ItemMaxQuantity model)
        {
            // The model is stored before the null check, so a null model clears the stored one but
            // leaves the widgets as they were.
            itemMaxQuantity = model;
            if (itemMaxQuantity == null)
            {
                Debug.LogWarning("model is null");
                return;
            }
            rewardImage.UpdateView(itemMaxQuantity.reward, false);
            numsTextView.text = GetNumsText();
            detailTextView.text = GetDetailText();
            buttonCommon.SetActive(!itemMaxQuantity.IsViaShop());
            buttonShop.SetActive(itemMaxQuantity.IsViaShop());
        }

        protected string GetNumsText()
        {
            string format = string.Empty;
            if (itemMaxQuantity.IsViaShop())
            {
                format = Localization.instance.Get("ItemMaxQuantityDialog_Nums_Text_Format_Shop");
            }
            else
            {
                format = Localization.instance.Get("ItemMaxQuantityDialog_Nums_Text_Format");
            }
            // Slot 0 receives addQuantity and slot 1 currentQuantity in either format.
            return string.Format(format, itemMaxQuantity.addQuantity, itemMaxQuantity.currentQuantity);
        }

        protected string GetDetailText()
        {
            string format = string.Empty;
            // The shop case is tested before the present case, so it wins when both hold.
            if (itemMaxQuantity.IsViaShop())
            {
                format = Localization.instance.Get("ItemMaxQuantityDialog_Detail_Text_Format_Shop");
            }
            else if (itemMaxQuantity.IsViaPresent())
            {
                format = Localization.instance.Get("ItemMaxQuantityDialog_Detail_Text_Format_Present");
            }
            else
            {
                format = Localization.instance.Get("ItemMaxQuantityDialog_Detail_Text_Format");
            }
            // Every detail format receives the fixed number 99 as slot 0.
            return string.Format(format, 99);
        }
    }

}
