/*
 * Shows one BBS comment row: UpdateWidget fills the avatar, name and date from a BbsComment and
 * keeps the controller, which the delete and status handlers need. If the controller is not a
 * BbsController, those handlers do nothing. PrepareDelete slides and fades the row, and the tween
 * then destroys it.
 */
using App.Controller;
using UnityEngine;
using Util;

public class BbsCommentViewBase : MonoBehaviour {

	//フレンド申請ボタンコライダ
	public BoxCollider _col;
	//ユーザアバター
	public App.View.Common.WebImageView _avatarImage;
	//ユーザ名
	public UILabel NameLabel;
	//回答時間
	public UILabel PostDateTimeLabel;
	//削除ボタン
	public GameObject _goBtnDelete;

	protected BbsController controller;
	protected BbsComment commentData;

	//BBS board用のComment Viewの表示・更新
	public virtual void UpdateWidget( ControllerBase controller, BbsComment data ) {

		// The `as` cast yields null for any other controller type, so every later handler returns
		// early.
		this.controller = controller as BbsController;

		commentData = data;

		//アバター更新
		_avatarImage.ImageUrl = data.thumb;

		//名前
		NameLabel.text = data.name;

		//時刻更新
		PostDateTimeLabel.text = StringHelper.Date2BbsFormatString( data.post_date );
		
		//画像の取得
		StartCoroutine(BbsBaseController.ImageCache.GetImage(data.thumb, (Texture2D tex) => {
				
				_avatarImage.mainTexture = tex;
				
				   }
			)
		);

		int OwnUid =  App.Global.UserService.OwnUser.uid;

		// The delete button stays visible only when the own uid matches the comment's uid or
		// post_by.
		if ( commentData.uid != OwnUid
		  && commentData.post_by != OwnUid ) {
			//削除ボタン
			_goBtnDelete.SetActive(false);
		}
		
		// Turning off the avatar collider stops taps from opening the status panel.
		if( !commentData.canShowStatus ()) {
//			ステータスを見る
			_avatarImage.GetComponent<BoxCollider>().enabled = false;
		}

	}

	//削除処理
	public virtual void DeleteComment(GameObject sender) {

		if (controller == null) {
			return;
		}

		controller.SendMessage("OnDelete", commentData);
	}

	/// <summary>
	/// 削除アニメーション完了時に呼ばれる
	/// </summary>
	public void delete() {

		if (controller == null) {
			return;
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// ステータスパネル呼び出し
	/// </summary>
	public void CallStatusPanel(GameObject sender) {
		
		if (controller == null) {
			return;
		}

		controller.SendMessage("CallStatusPanel", commentData.post_by);
	}

	
	private void PrepareDelete() {
		
		// "oncomplete" calls delete() by name after 0.2 seconds, so renaming that method stops the
		// row from being destroyed.
		iTween.MoveTo(gameObject, iTween.Hash(
			"time", 0.2f,
			"x", 1.25f,
			"alpha", 0.0f,
			"oncomplete", "delete")); }
}
