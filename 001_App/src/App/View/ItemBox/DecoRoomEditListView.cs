/*
 * A bound list of item box entries for the room editor. Each entry becomes a prefab copy named
 * after its item id and initialised through its InteriorItemView. UpdateView rebuilds only when
 * the bound models change, and creates at most maxListNum entries.
 */
#region

using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.ItemBox;
using App.View.Common;
using App.View.Common.Bind;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace App.View.ItemBox
{
	public class DecoRoomEditListView : BindListView {
		protected override GameObject CreateListObject(ModelBase model) {
			GameObject listObject = Object.Instantiate(listPrefab) as GameObject;
			IBoxItem item = model as IBoxItem;
			listObject.name = item.item_id.ToString();
			Transform t = listObject.transform;
			// Resets the local transform after parenting, so the copy sits at the list's origin
			// with no rotation and unit scale, and it takes the list's layer.
			t.parent = transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			listObject.layer = gameObject.layer;

			InteriorItemView itemView = listObject.GetComponent(typeof(InteriorItemView)) as InteriorItemView;
			itemView.UpdateWidget(item);

			return listObject;
		}
		
		public override void UpdateView()
		{
			IList models = this.Get(BindPath) as IList;
			if ( models == null ) {
				return;
			}

			// An empty list is still passed to Init, so any earlier entries are reset, but nothing
			// is created.
			if (models.Count == 0) {
				this.Init(models);
				return;
			} else if (ChangeModels(models)) {
				this.Init(models);

				int startIndex = 0;
				int maxIndex = 0;

				// maxListNum 0 means no limit. Example: with maxListNum 10, 25 models create 10
				// entries and 4 models create 4.
				if (this.maxListNum == 0) {
					maxIndex = cacheModels.Count;
				} else {
					maxIndex = (this.maxListNum <= cacheModels.Count) ? this.maxListNum : cacheModels.Count;
				}

				for (int i = startIndex; i < maxIndex; ++i) {
					this.CreateListObject(cacheModels[i]);
				}

				this.Reposition();
			}
		}
	}
}
