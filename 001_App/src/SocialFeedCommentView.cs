/*
 * Comment row that shows either a stamp image or the message text and sizes its background sprite
 * and touch collider to fit. UpdateWidget runs the base binding first, then measures the height of
 * whichever content is shown. The background grows by the amount that height exceeds the one-line
 * height in _minSize. Clicking the row passes the comment to the feed controller's coroutine.
 */
using UnityEngine;
using System.Collections;
using App.View.Common.Bind;
using App.Controller;

/// <summary>
/// コメント一覧用
/// </summary>
public class SocialFeedCommentView : SocialFeedCommentViewBase{
	/// <summary>
	/// 投稿本文
	/// </summary>
	public UILabel MsgLabel;

	/// <summary>
	/// 本文が1行の時の高さ。
	/// 2行になった時に、背景クリックの当たり判定を拡げる。
	/// </summary>
	public Vector2 _minSize;

	/// <summary>
	/// 初期倍率
	/// </summary>
	public Vector2 _bgSize;

	/// <summary>
	/// 高さを変更する場合のマージン。
	/// </summary>
	public int _margin;

	/// <summary>
	/// 背景スプライト
	/// マルチタッチムは押したとこを認識しないため、
	/// モデルの上に透明パネルを配置し、基本ここにタッチ判定つけて使う。
	/// </summary>
	public UISprite _spBackground;

	/// <summary>
	/// スタンプ表示用
	/// </summary>
	public BindZippedTextureView _stamp;

	// Offscreenインタフェースなるものが存在するらしいので
	// 暫定的に同じ動きをもたせておいた
	private IEnumerator OnBecameInvisible() {
		gameObject.SetActive(false);
		yield return null;
	}

	private IEnumerator OnBecameVisible()
	{
		yield return null;
	}
	/// <summary>
	/// Loads the texture named by stamp_id from "Stamp"; comments that are not stamps leave it
	/// untouched.
	/// </summary>
	public void UpdateStamp(BbsComment data){
		if (data.isStamp()) {
			_stamp.UpdateView("Stamp",data.stamp_id.ToString());
		}
	}
	public override void UpdateWidget(ControllerBase controller, BbsComment data)
	{
		base.UpdateWidget (controller, data);

		// 高さを元に背景、透明パネルのサイズを決定する
		int compare_height;

		if(data.isStamp()){
			_stamp.gameObject.SetActive(true);
			MsgLabel.gameObject.SetActive(false);
			UpdateStamp(data);
			compare_height = (int)_stamp.gameObject.GetComponent<UITexture>().height;
		}else{
			MsgLabel.gameObject.SetActive(true);
			_stamp.gameObject.SetActive(false);
			MsgLabel.text = data.message;
			Bounds b = MsgLabel.CalculateBounds();
			Vector3 size = b.size;
			compare_height = (int)size.y;
		}

		// Example: with _minSize.y 40, _bgSize.y 60 and an 80-high message, the background becomes
		// 60 + 40 = 100. The collider is 100 high and centred at -(100-60)/2 = -20, so its top
		// stays where it was and the extra height extends downward.
		if (compare_height > (int)_minSize.y) {
			_spBackground.height = (int)_bgSize.y + (compare_height - (int)_minSize.y);
			_col.size = new Vector3(_col.size.x, _spBackground.height, 1f);
			_col.center = new Vector3(_col.center.x, -1 * (_spBackground.height-_bgSize.y)/2, 0);
		}
		else {
			_spBackground.height = (int)_bgSize.y;
			_col.size = new Vector3(_col.size.x, _bgSize.y, 1f);
			_col.center = new Vector3(_col.center.x, 0, 0);
		}
	}

	/// <summary>
	/// コメント領域がクリックされた時
	/// </summary>
	public void OnCommentClick() {
		StartCoroutine( cxv.OnCommentClick(commentData) );
	}
}
