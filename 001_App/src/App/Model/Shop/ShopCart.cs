/*
 * Keeps a cart of shop items, the ids chosen for purchase, and running totals per currency. Every
 * mutation recomputes the totals from scratch through calcTotalPrice, so the totals always match
 * the current selection.
 */
using System.Collections.Generic;

namespace App.Model.Shop
{
	public class ShopCart : ModelBase {
		public int totalPeco;
		public int totalCoin;
		public List<int> selectedIds;
		public List<ShopItem> cartItems;
		
		public static ShopCart createInstanceFromShopItems(List<ShopItem> shopItems) {
			ShopCart r = new ShopCart();
			r.selectedIds = new List<int>();
			// The caller's list is stored, not copied, and every item starts selected.
			r.cartItems = shopItems;
			foreach (ShopItem shopItem in shopItems) {
				r.selectedIds.Add(shopItem.itemId);
			}
			r.calcTotalPrice();
			return r;
		}
		
		/// <summary>
		/// Toggles one id in or out of the selection.
		/// </summary>
		public void updateSelect(int itemId) {
			if (selectedIds.Contains(itemId)) {
				selectedIds.Remove(itemId);
			} else {
				selectedIds.Add(itemId);
			}
			calcTotalPrice();
		}
		
		/// <summary>
		/// Items whose buy type is neither peco nor diamond add nothing. Diamond prices accumulate
		/// into totalCoin.
		/// </summary>
		public void calcTotalPrice() {
			int tmpTotalPeco = 0;
			int tmpTotalCoin = 0;
			foreach(ShopItem shopItem in cartItems) {
				if (selectedIds.Contains(shopItem.itemId)) {
					if (shopItem.isBuyPeco()) {
						tmpTotalPeco += shopItem.peco;
					} else if (shopItem.isBuyDiamond()) {
						tmpTotalCoin += shopItem.diamond;
					}
				}
			}
			totalPeco = tmpTotalPeco;
			totalCoin = tmpTotalCoin;
		}
		
		public List<ShopItem> getSelectedShopItemList() {
			List<ShopItem> r = new List<ShopItem>();
			foreach(ShopItem shopItem in cartItems) {
				if (selectedIds.Contains(shopItem.itemId)) {
					r.Add(shopItem);
				}
			}
			return r;
		}
	}
}
