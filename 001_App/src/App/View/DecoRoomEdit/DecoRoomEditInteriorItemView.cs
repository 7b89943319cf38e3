/*
 * A thumbnail cell in the room editor's interior item list. It shows the item's name, its stock as
 * free / owned, and its thumbnail. UpdateWidget binds an IBoxItem, and UpdateView works out how
 * many are in use from num_equip plus any pending "usingIds" count. On click it asks
 * DecoRoomEditController to place the item, but only when stock remains and no earlier click is
 * still running.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using App.Controller.DecoRoomEdit;
using App.Model;
using App.Model.ItemBox;
using App.View.Common;
using App.View.Common.Bind;
using App.View.ItemBox;
using Sy.Util;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace App.View.DecoRoomEdit
{
	public class DecoRoomEditInteriorItemView : ListViewBase {
		private const string PREFAB_DIR = "Interior_Thumb_128";


		protected DecoRoomEditController decoRoomEditController;
		protected bool isSelected;
		protected bool isProgress;

		public delegate void QueueDoneDelegate();

		/// <summary>
		/// Dropped in OnDestroy so no callback runs on a destroyed cell.
		/// </summary>
		public QueueDoneDelegate _queueDone;

		[SerializeField]
		public TextView textInteriorName;

		[SerializeField]
		public TextView textStockNum;

		[SerializeField]
		private BindZippedTextureView zippedView;

		protected IBoxItem interiorItem;

		protected UISprite newIcon;
		protected UISprite selectFrame;

		protected int usingNum;

		// Public -----------------------------------------------------------------------------
		private bool _isDestroyed = false;

		private string _abKey;

		private GameObject _go;
		
		public override void OnDestroy()
		{
			_isDestroyed = true;
			_queueDone = null;
		
			// Releases the resource entry only when a key has been recorded for this cell.
			if (_abKey != null)
			{
				SyResources.Instance.Clear(_go, _abKey, true);
			}

			base.OnDestroy();
		}

		public override void UpdateWidget(ModelBase model) {
			base.UpdateWidget(model);
			// base.UpdateWidget sets this.model; a null model leaves the cell showing its old
			// contents.
			if (this.model == null) {
				return;
			}

			interiorItem = model as IBoxItem;
			textInteriorName.text = interiorItem.name;
		
			UpdateView();
		}

		public override void UpdateView() {
			if (interiorItem == null) {
				return;
			}
			usingNum = interiorItem.num_equip;
			Dictionary<int, int> usingIds = this.Get("usingIds") as Dictionary<int, int>;
			if (usingIds != null)
			{
				int id = Convert.ToInt32(interiorItem.item_id);
				// Example: num 5, num_equip 2 and usingIds[id] = 1 give usingNum 3, so the label
				// reads "2 / 5". A negative pending count is clamped so usingNum never drops below
				// 0.
				usingNum += (!usingIds.ContainsKey(id)) ? 0 : usingIds[id];
				if (usingNum < 0)
				{
					usingNum = 0;
				}
			}
			int num = interiorItem.num - usingNum;
			if (num < 0)
			{
				num = 0;
			}
			this.textStockNum.text = string.Format("{0} / {1}", num.ToString(), interiorItem.num.ToString());
		}

		public override void Repaint(BindPaginatorView view) {
			this.zippedView.UpdateView(PREFAB_DIR, interiorItem.item_id.ToString());
			HideLoadingIcon();
		}

		private void OnClick() {
			StartCoroutine(OnClickRoutine());
		}
		protected IEnumerator OnClickRoutine()
		{
			// The flag keeps a second click from starting another placement while one is still
			// running.
			if (isProgress)
			{
				yield break;
			}
			isProgress = true;
			
			// usingNum comes from the last UpdateView, so a cell with no free stock ignores
			// clicks.
			if (interiorItem == null || usingNum >= interiorItem.num)
			{
				isProgress = false;
				yield break;
			}
			
			// 初回表示時（またはキャッシュ無し時）は nullになっているので再取得
			if (decoRoomEditController == null)
				decoRoomEditController = GetController() as DecoRoomEditController;
			
			yield return StartCoroutine(decoRoomEditController.OnClickInteriorIcon(interiorItem));

			isProgress = false;
		}
		
		public bool IsDestroyed() {
			return _isDestroyed;
		}
		
		
	}
}
