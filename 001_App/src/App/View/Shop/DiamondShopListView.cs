/*
 * Builds the diamond shop grid from the "ProductList" value. Each product not yet shown adds one
 * child from ListPrefab, which its ShopCoinView fills, and then the grid is repositioned. Repeated
 * updates only append new products, and OnDestroy clears the children and the tracking list.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using App.Model.Master;

namespace App.View.Shop
{
	public class DiamondShopListView : ViewBase
	{
		[SerializeField]
		protected GameObject ListPrefab;
		
		private UIGrid grid;
		private List<AppProduct> _productList;

		#region MonoBehaviour method
		public override void Awake ()
		{
			base.Awake ();
			this.grid = this.gameObject.GetComponent<UIGrid> ();
			this._productList =	new List<AppProduct>();
		}
		#endregion

		#region method
		public override void UpdateView ()
		{
			List<AppProduct> productList = this.Get ("ProductList") as List<AppProduct>;
			this.UpdateWidget (productList);
		}

		private void UpdateWidget (List<AppProduct> productList)
		{
			if (productList == null) {
				return;
			}

			foreach (AppProduct product in productList) {
				// List.Contains skips products that were already added, so calling UpdateView
				// again does not duplicate rows.
				if (this._productList.Contains (product)) {
					continue;
				}
				this._productList.Add (product);

				// gridにAdd
				GameObject child = NGUITools.AddChild (this.gameObject, this.ListPrefab);
				// Zero-padding the payment makes text order match numeric order: 980 gives
				// "0000000980", which sorts before "0000001200", whereas "980" would sort after
				// "1200".
				child.name = string.Format ("{0:D10}", product.Payment);
				ShopCoinView coinView = child.GetComponent<ShopCoinView> ();
				coinView.UpdateWidget (product);
			}
			
			this.grid.Reposition ();
		}

		#region MonoBehaviour method
		public override void OnDestroy ()
		{
			this.ClearChild ();
			this._productList.Clear ();
		}
		#endregion

		#endregion
	}
}
