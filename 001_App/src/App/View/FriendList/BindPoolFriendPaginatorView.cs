/*
 * Adds the base paginator's tail item only when the own user is loaded and is not connected to
 * Facebook; otherwise AddItem does nothing.
 */
using UnityEngine;
using App.View.Common.Bind;
using Sy;

namespace App.View.FriendList {
	/// <summary>
	/// フレンドリスト専用のPaginatorを作るのがメンドイ&コスト高いのでここで調整する
	/// </summary>
	public class BindPoolFriendPaginatorView : BindPoolPaginatorAddTailView {
		protected override void AddItem()
		{
			if (Global.UserService.OwnUser == null)
			{
				return;
			}
			if (Global.UserService.OwnUser.IsConnectedFacebook())
			{
				return;
			}

			base.AddItem();
		}
	}
}
