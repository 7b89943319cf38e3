/*
 * Fills this grid with one list item per gacha collection that is not flagged isInsentive. The
 * bound "GachaCollectionList" array drives the rebuild: each item is created from the prefab,
 * handed its collection, parented here, and the UIGrid then lays them out.
 */
using UnityEngine;

using App.Model.Gacha;

namespace App
{
namespace View
{
namespace Gacha
{
	public class GachaCollectionListsView : ViewBase
	{
		[SerializeField]
		protected GameObject gachaCollectionListItemPrefab;

		public override void UpdateView ()
		{
			GachaCollection[] gacha_collections = Get ("GachaCollectionList") as GachaCollection[];
			// A missing list returns before ClearChild, so the items already shown stay in place.
			if (gacha_collections == null) {
				return;
			}
			ClearChild ();
			
			foreach (var gachaCollection in gacha_collections) {
				if (!gachaCollection.isInsentive()) {
					var gachaCollectionListObj = Instantiate (gachaCollectionListItemPrefab, Vector3.zero, Quaternion.Euler (0f, 0f, 0f)) as GameObject;
					var gachaCollectionListView = gachaCollectionListObj.GetComponent<GachaCollectionListView>();
					gachaCollectionListView.UpdateWidget(gachaCollection);
					// Setting the parent keeps world placement, so the local position and scale
					// are reset right after to sit the item at the grid's origin at unit size.
					gachaCollectionListObj.transform.parent = this.transform;
					gachaCollectionListObj.transform.localPosition = Vector3.zero;
					gachaCollectionListObj.transform.localScale = Vector3.one;
				}
			}
			UIGrid grid = GetComponent<UIGrid>();
			grid.Reposition();
		}
	}
}
}
}
