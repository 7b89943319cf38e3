/*
 * Extends the grid paginator by placing one extra facebookItem cell just after the last friend
 * once the final page is loaded, unless the user is connected to Facebook. It runs after both a
 * full update and each pull-to-get page, and isAdded keeps it to a single copy until Clear.
 */
using UnityEngine;
using System.Collections;
using App.View.Common.Bind;


namespace App.View.FriendList {
	/// <summary>
	/// フレンドリスト専用のPaginatorを作るのがメンドイ&コスト高いのでここで調整する
	/// </summary>
	public class BindPoolGridFriendPaginatorView : BindPoolGridPaginatorView {
		[SerializeField] GameObject facebookItem;
		
		bool isAdded;
		
		public override void UpdateView()
		{
			base.UpdateView();
			
			AddItem();			
		}
		public override void Clear ()
		{
			base.Clear ();
			isAdded = false;
		}
		protected override IEnumerator _OnPullToGetEvent (int page)
		{
			yield return StartCoroutine(base._OnPullToGetEvent(page));
			
			AddItem();
		}
		
		private void AddItem()
		{
			if (paginator == null || isAdded)
			{
				return;
			}
			if (Global.UserService.OwnUser.IsConnectedFacebook())
			{
				return;
			}
			if (paginator.IsLast())
			{
				isAdded = true;
				
				GameObject go = NGUITools.AddChild( CellContainer.gameObject, facebookItem );
				
				IntVector2 max = IntVector2.zero;
				// The slot index equals the item count, so the extra cell lands right after the
				// last item; for example, 7 items in 3 columns give (1, 2), and 7 items in one
				// column of 4 rows give (1, 3).
				int count = paginator.total;
				if (MaxCellCount.x == 1f)
				{
					// 縦方向に進むパターン
					// yは固定幅なのでxを求める
					max = new IntVector2(Mathf.FloorToInt(count / MaxCellCount.y), (int)count % (int)MaxCellCount.y);
				}
				else
				{
					// 横方向に進むパターン
					// x（幅）は決まっているのでy（高さ）を求める
					max = new IntVector2((int)count % (int)MaxCellCount.x, Mathf.FloorToInt((count / MaxCellCount.x)));
				}
				go.transform.localPosition = GetCellPosition(max);
			}
		}
	}
}
