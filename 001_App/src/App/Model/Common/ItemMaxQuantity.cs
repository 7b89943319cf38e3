/*
 * Describes an item about to be added to the player's holdings and checks it against a fixed
 * per-item cap. Each static factory copies an id, type and amount from one source record (lucky
 * box, shop item, gacha result or present box) into a new Reward, records which source it came
 * from in viaType, and sets addQuantity. CanIncrease and currentQuantity then look up the amount
 * already held through the global closet, interior or consume service, depending on the reward
 * type. Nothing is cached, so the held count is read again on every call.
 */
using UnityEngine;
using App.Model.Gacha;
using App.Model.Myrstn;
using App.Model.Shop;

namespace App.Model.Common
{
    public class ItemMaxQuantity : ModelBase
    {
        /// <summary>
        /// Upper bound on the held count of a single item; CanIncrease returns false once the held
        /// amount reaches this value.
        /// </summary>
        public const int MAX_QUANTITY = 99;

        // 増加したアイム数のタイプ
        public const string VIA_TYPE_LUCKY_BOX = "luckyBox";
        public const string VIA_TYPE_SHOP = "shop";
        public const string VIA_TYPE_GACHA = "gacha";
        public const string VIA_TYPE_PRESNET = "present";
        
        /// <summary>
        /// Built by the factories; its type decides which global service GetCurrentQuantity asks.
        /// </summary>
        public Reward reward;
        public string viaType;
        /// <summary>
        /// Only the lucky box and gacha factories set this to true; the shop and present factories
        /// leave it false.
        /// </summary>
        public bool toPresent;
        
        /// <summary>
        /// 追加したアイテム数
        /// </summary>
        public int addQuantity;
        
        /// <summary>
        /// 最大数チェックに使用する現在の所持数
        /// </summary>
        public int currentQuantity
        {
            // Computed on every read instead of stored, so it reflects whatever the services hold
            // at that moment.
            get { return GetCurrentQuantity(); }
        }
        
        
        public static ItemMaxQuantity CreateFromLuckyBox(LuckyBox luckyBox)
        {
            var result = new ItemMaxQuantity ();
            result.reward = new Reward
            {
                id = luckyBox.id,
                type = luckyBox.item_type,
                num = luckyBox.num,
            };
            result.viaType = VIA_TYPE_LUCKY_BOX;
            result.addQuantity = luckyBox.num;
            result.toPresent = true;
            return result;
        }
        
        /// <summary>
        /// A shop purchase always counts as one unit, whatever the item.
        /// </summary>
        public static ItemMaxQuantity CreateFromShopItem(ShopItem shopItem)
        {
            var result = new ItemMaxQuantity ();
            result.reward = new Reward
            {
                id = shopItem.itemId.ToString(),
                type = shopItem.type,
                num = 1,
            };
            result.viaType = ItemMaxQuantity.VIA_TYPE_SHOP;
            result.addQuantity = 1;
            return result;
        }        
        
        public static ItemMaxQuantity CreateFromGachaCollection(GachaCollection gachaCollection)
        {
            var result = new ItemMaxQuantity ();
            result.reward = new Reward
            {
                id = gachaCollection.contentId.ToString(),
                type = gachaCollection.contentType,
                num = gachaCollection.amount,
            };
            result.viaType = ItemMaxQuantity.VIA_TYPE_GACHA;
            result.addQuantity = gachaCollection.amount;
            result.toPresent = true;
            return result;
        }

        /// <summary>
        /// Unlike the lucky box and gacha factories, this one leaves toPresent false.
        /// </summary>
        public static ItemMaxQuantity CreateFromPresentBox(PresentBox presentBox)
        {
            var result = new ItemMaxQuantity ();
            result.reward = new Reward
            {
                id = presentBox.target_id.ToString(),
                type = presentBox.type,
                num = presentBox.target_num,
            };
            result.viaType = ItemMaxQuantity.VIA_TYPE_PRESNET;
            result.addQuantity = presentBox.target_num;
            return result;
        } 
        
        public bool IsViaShop()
        {
            return viaType == VIA_TYPE_SHOP;
        }        
        
        public bool IsViaPresent()
        {
            return viaType == VIA_TYPE_PRESNET;
        }

        protected int GetCurrentQuantity()
        {
            // reward.id is parsed with int.Parse, so an id that is not numeric throws
            // FormatException instead of returning 0.
            if (reward.IsAvatar())
            {
                var cc = Global.UserClosetService.GetUserCloset(int.Parse(reward.id));
                return cc == null ? 0 : cc.num;
            }

            if (reward.IsInterior())
            {
                var ii = Global.InteriorItemService.GetIBoxItem(int.Parse(reward.id));
                return ii == null ? 0 : ii.num;
            }

            if (reward.IsConsume())
            {
                var uc = Global.UserConsumeService.GetUserConsume(int.Parse(reward.id));
                return uc == null ? 0 : uc.num;
            }
            // Any type other than avatar, interior or consume counts as zero held, so CanIncrease
            // is always true for it.
            return 0;
        }
        
        public bool CanIncrease()
        {
            // Only the current count is compared; addQuantity is ignored. For example, holding 98
            // and adding 5 still passes, while holding 99 fails.
            return GetCurrentQuantity() < MAX_QUANTITY;
        }
    }
}
