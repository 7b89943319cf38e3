/*
 * Base for paginated friend list dialogs. Loading routes the pool paginator view's page requests
 * to OnLoadList and rebuilds the list through the subclass only when the view clears on disable.
 * Row actions go to the parent controller through SendMessage and set isSent, so the next page
 * load steps back a page. Opening a friend's dialog first closes this one and passes the uid on
 * from the unload hook, leaving the list in place.
 */
using System.Collections;
using App.Service;
using App.View.Common.Bind;
using UnityEngine;

namespace App.Controller.FriendList {
	public abstract class FriendListBaseDialogController : DialogController {
		protected FriendListService service = new FriendListService ();

		[SerializeField]
		/// <summary>
		/// 繝林｡檎浹蠑，IND縺輔ｌ縺ｦ縺・ｋPoolPaginatorView
		/// </summary>
		protected BindPoolPaginatorView poolPaginatorView;

		private bool isSent;

		protected abstract System.Collections.IEnumerator InitializeList();
		protected abstract System.Collections.IEnumerator LoadList(int page, int perpage);

		public override IEnumerator OnLoad (ControllerRequest request) {
			this.poolPaginatorView.onLoadList = OnLoadList;
			if ( poolPaginatorView.ClearOnDisabled ) {
				yield return StartCoroutine( InitializeList() );
			}

			// 譁[・ｽ・ｽ・ｽ狗ｮ・ｼ繝ｻ・ｼ繝ｻ・ｼ・ｼ謔千函隶灘勣・ｽ・ｽ蜿灘・驛・ｿ呈帥郢晢ｽｻ繝ｻ・ｼ繝ｻ・ｼ繝ｻ・ｼ・ｼ荅・ｽ・ｽ・ｽ・ｼ繝ｻ・｡・ｽ・ｽ螟奇ｽｽ・ｽ蜷咲ｹｧ蟶吮螂ｧ・ｽ・ｿ邵コ・帷ｹｧ螳夲ｽｽ・ｽ陞ｳ・ｰ・ｬ・ｼ繝ｻ・ｼ繝ｻ・ｼ・ｼ晁ｹ峨・・ｽ・ｹ陞｢・又・ｺ迹夲ｽｽ・ｽ・ｫ髯橸ｽ｢隲ｷ蠎・ｽｽ・ｽ蜉ｱ竏ｪ
			//       鬯倡ｸｺ・ｧ邵ｺ・ｭ邵ｺ髦ｪ・∫ｸｺ蜉ｱ蒙溽ｸｺ蜿・ｽ・ｽ・ｺ・ｾ陝・ｽ｢遶企豪・ｼ竏壹・闕ｳ・ｭ陋ｹ譁絽滓憾・ｺ驍醍ｹｧ蜻茨ｽｽ・ｽ隰ｯ譏懶ｽ・ｽ譏懶ｽｩ・ｴ
			this.poolPaginatorView.ClearOnDisabled = true;
		}

		private IEnumerator OnLoadList(int page, int perpage) {
			if ( this.isSent ) {
				this.isSent = false;
				// After a row action the reload moves back one page, but never below 1. Page 3
				// becomes 2, and page 1 stays 1.
				page = Mathf.Max( page - 1, 1 );
				this.poolPaginatorView.PageIndex = page;
			}

			yield return StartCoroutine (LoadList (page, perpage));
		}

		private int friendUid;

		/// <summary>
		/// 騾・ｽｷ繝ｻ・ｽ・ｭ郢ァ譁絽懈▲陜｟逞ｺ譁占成・｡・ｽ・ｩ郢晢ｽｻ
		/// </summary>
		private System.Collections.IEnumerator OnUnloadAnimationCompletedLoadFriendDialog() {
			if (poolPaginatorView != null) {
				// Turning this off keeps the list, so reopening after the friend dialog skips
				// InitializeList.
				this.poolPaginatorView.ClearOnDisabled = false;
			}
			this.GetParentController().SendMessage( "OnLoadFriendDialog", this.friendUid );
			yield return 0;
		}

		private void OnLoadFriendDialog(int uid) {
			this.friendUid = uid;
			// The uid is stored and forwarded only after this dialog's unload animation completes.
			this.unloadAnimationCompleted = OnUnloadAnimationCompletedLoadFriendDialog;
			Global.SceneManager.CloseDialog( this );
		}

		private void Send(string method, int uid){
			this.isSent = true;
			this.GetParentController().SendMessage(method, uid);
		}

		private void OnRequest(int uid){
			Send("OnRequest", uid);
		}

		private void OnCancel(int uid){
			Send("OnCancel", uid);
		}

		private void OnAccept(int uid){
			Send("OnAccept", uid);
		}

		private void OnAcceptFacebook(int uid){
			Send("OnAcceptFacebook", uid);
		}
	}
}
