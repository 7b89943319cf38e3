/*
 * Shared binding for a feed comment row. It stores the controller as a SocialFeedController,
 * records the comment, fills the name, date, counts and avatar, and sets the like and delete
 * buttons from the viewer's relation to the post. Parent comments call registView with this view,
 * and only parents get the count line and like button. The button handlers forward to the
 * controller and return when no SocialFeedController was set. PrepareDelete slides and fades the
 * row, and its tween completion calls delete, which destroys the GameObject.
 */
using UnityEngine;
using App.View.Common.Bind;
using System.Collections;
using App.Controller;
using App.View.Common;

public class SocialFeedCommentViewBase : MonoBehaviour{
	/// <summary>
	/// Format for the parent information line; {0} takes child_count and {1} like_count.
	/// </summary>
	private const string INFORMATIN_STR = "コメント( {0} ) / いいね( {1} )";
	
	/// <summary>
	/// 背景用のコライダー。
	/// マルチタッチムは押したとこを認識しないため、
	/// モデルの上に透明パネルを配置し、基本ここにタッチ判定つけて使う。
	/// </summary>
	public BoxCollider _col;


	//发之者头像及相关信息
	public WebImageView _avatarImage;
	public UILabel NameLabel;
	public UILabel PostDateTimeLabel;
	
	public UILabel InformationLabel;

	public GameObject _goBtnDelete;
	public GameObject _goBtnLike;
	//为了送信消息
	protected SocialFeedController cxv = null;
	
	//本组件所驻之物体所代表的feed
	protected BbsComment commentData = null;

	public virtual void SetController(ControllerBase controller)
	{
		cxv = controller as SocialFeedController;
	}
	
	/// <summary>
	/// SetController and RegistView must run first, because UpdateInformation, UpdateDeleteButton
	/// and the status check below all read commentData.
	/// </summary>
	public virtual void UpdateWidget(ControllerBase controller, BbsComment data) {
		SetController(controller);

		//更新本物体通讯内容
		RegistView(data);
		
		//绑入数据
		NameLabel.text = data.name;
		PostDateTimeLabel.text = Util.StringHelper.Date2BbsFormatString(data.post_date);
		
		UpdateInformation ();
		
		// The avatar is reloaded only when the thumbnail URL changes, so rebinding the same
		// comment keeps its image. With a texture already present, the view's RepainAsync
		// coroutine runs; otherwise the shared image cache fetches the texture and the callback
		// assigns it.
		if (_avatarImage.ImageUrl == null || _avatarImage.ImageUrl != data.thumb) {
			_avatarImage.ImageUrl = data.thumb;
			
			if(_avatarImage.mainTexture != null){
				StartCoroutine(_avatarImage.RepainAsync());
			}
			else{
				StartCoroutine(
					App.Controller.BbsBaseController.ImageCache.GetImage(data.thumb, (Texture2D tex)=>{
						_avatarImage.mainTexture = tex;
					}
				)
				);
			}
		}
		
		UpdateDeleteButton();

		// The avatar's collider is turned off when canShowStatus is false, so the avatar can't be
		// tapped.
		if (commentData.canShowStatus() == false)
		{
			_avatarImage.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// 本物体的内容更新
	/// </summary>
	public void RegistView(BbsComment data){
		commentData = data;
		//子物体不用更新
		if (commentData.isParent())
			commentData.registView (this);
	}

	/// <summary>
	/// 親の場合、InformationLabel情報更新
	/// </summary>
	public void UpdateInformation()
	{
		// Only parents with an assigned label are affected. Posts flagged isPostByMio or
		// isPostByNpc hide the label instead of showing counts, and the like button is refreshed
		// in both cases.
		if(commentData.isParent() && InformationLabel != null){
			if(commentData.isPostByMio || commentData.isPostByNpc){
				InformationLabel.gameObject.SetActive (false);
			}else{
				InformationLabel.text = 
					string.Format(INFORMATIN_STR, commentData.child_count.ToString(), commentData.like_count.ToString() );
			}
			UpdateLikeButton ();
		}
	}
	
	/// <summary>
	/// LikeButtonの表示更新
	/// </summary>
	public void UpdateLikeButton() {
		if (_goBtnLike == null) {
			return;
		}
		// The viewer's own posts and the Mio and Npc flags hide the like button; otherwise it
		// shows only until the viewer has liked the post.
		if (commentData.isViewerPost || commentData.isPostByMio || commentData.isPostByNpc) {
			_goBtnLike.SetActive (false);
		} else {
			_goBtnLike.SetActive(!commentData.is_like);
		}
	}
	
	public void UpdateDeleteButton() {
		
		if (_goBtnDelete == null) {
			return;
		}
		// Rows that are neither the viewer's post nor in the viewer's thread lose the delete
		// button. In the viewer's own thread, when hasUnread is true, the button's sprite becomes
		// "fri_icon_help".
		if(!commentData.isViewerPost && !commentData.isViewerThread){
			DisableDeleteButton();
		}
		else if(commentData.isViewerThread && commentData.hasUnread()){
			_goBtnDelete.GetComponent<UISprite>().spriteName = "fri_icon_help";
		}
	}

	/// <summary>
	/// 自分が投稿したものでない場合や、スレッド作成者のもの出ない場合は
	/// 削除ボタンを無効化
	/// </summary>
	public void DisableDeleteButton() {
		
		if ( _goBtnDelete == null) {
			return;
		}
		
		_goBtnDelete.SetActive(false);
	}

	/// <summary>
	/// 削除ボタンが押されたとき。
	/// </summary>
	public virtual void DeleteComment(GameObject sender) {
		if (cxv == null) {							//cxvがnull時stopした
			return;
		}
		cxv.SendMessage("OnDelete",commentData);
	}
	
	/// <summary>
	/// いいね通知APIを呼ぶ
	/// </summary>
	public virtual void PostLike(GameObject sender) {
		if (cxv == null) {
			return;
		}
		// The like collider stays off while the request runs, so a repeated tap cannot start
		// another one; the controller's callback turns it back on.
		_goBtnLike.collider.enabled = false;
		StartCoroutine( cxv.PostLike(commentData,() =>{
					_goBtnLike.collider.enabled = true;
			}
		));
	}
	
	/// <summary>
	/// Called by name when the PrepareDelete tween completes; returns without destroying anything
	/// when no controller was set.
	/// </summary>
	public void delete()
	{
		if (cxv == null) {
			return;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// ユーザーのステータスダイアログを表示する。
	/// </summary>
	public void OnLoadStatusDialog(GameObject sender){
		if (cxv == null) {
			return;
		}
		cxv.SendMessage("CallStatusPanel",commentData.post_by);
	}
	
	/// <summary>
	/// Moves the row to x 1.25 and fades it to zero alpha over 0.2 seconds, then iTween calls
	/// delete by name on completion.
	/// </summary>
	private void PrepareDelete() {
		Hashtable tweenArgs = iTween.Hash(
			"time", 0.2f,
			"x", 1.25f,
			"alpha", 0f,
			"oncomplete", "delete"
			);
		iTween.MoveTo(this.gameObject, tweenArgs);
	}
}
