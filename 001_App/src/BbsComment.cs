/*
 * Holds one board post as parsed from the server, with its replies nested in child. After each
 * like or reply change, it calls UpdateInformation on its registered view, if any.
 */
using System.Collections.Generic;

/// <summary>
/// 掲示板（ソーシャルフィード）の書き込み。親の書き込みは返信を child に持つ
/// </summary>
public class BbsComment
{
	public int post_id;
	public int parent_id;			// 返信先（親なら 0）
	public int uid;					// 掲示板の持ち主
	public int post_by;				// 書いた人
	public string name;
	public string thumb;
	public string message;
	public int stamp_id;			// スタンプなら 0 以外
	public string post_date;
	public int like_count;
	public bool is_like;			// 自分がいいねしたか
	public bool is_unread;			// 未読か
	public bool is_npc;				// NPC の書き込みか
	public int child_count;
	public List<BbsComment> child = new List<BbsComment>();

	// 親の書き込みを表示している View（いいね・返信数の表示を更新する）
	private SocialFeedCommentViewBase view;

	public bool isPostByMio
	{
		get { return post_by == App.Model.User.UID_MIO; }
	}

	public bool isPostByNpc
	{
		get { return is_npc; }
	}

	/// <summary>
	/// These checks compare against App.Global.UserService.OwnUser, so the user's own data must be
	/// loaded before they are read.
	/// </summary>
	public bool isViewerPost
	{
		get { return post_by == App.Global.UserService.OwnUser.uid; }
	}

	public bool isViewerThread
	{
		get { return uid == App.Global.UserService.OwnUser.uid; }
	}

	public bool isParent()
	{
		return parent_id == 0;
	}

	public bool isStamp()
	{
		return stamp_id != 0;
	}

	// ステータスを見られる相手か（ミオ・NPC は見られない）
	public bool canShowStatus()
	{
		return !isPostByMio && !isPostByNpc;
	}

	// 自分か返信に未読があるか
	public bool hasUnread()
	{
		if (is_unread)
		{
			return true;
		}
		// The check recurses through all nested replies and returns at the first unread one.
		return child != null && child.Exists(c => c.hasUnread());
	}

	public void registView(SocialFeedCommentViewBase view)
	{
		this.view = view;
	}

	public void likeDone()
	{
		is_like = true;
		like_count++;
		UpdateView();
	}

	public void addChild(List<BbsComment> comments)
	{
		if (child == null)
		{
			child = new List<BbsComment>();
		}
		foreach (BbsComment comment in comments)
		{
			// Duplicates are skipped by post_id, also within one batch: an existing 10 plus
			// incoming 10, 11, 11 adds only 11 and raises child_count by one.
			if (!child.Exists(c => c.post_id == comment.post_id))
			{
				child.Add(comment);
				child_count++;
			}
		}
		UpdateView();
	}

	public void deleteChild(BbsComment comment)
	{
		// Remove matches by reference because BbsComment does not override Equals, so a separately
		// parsed copy of the same post is not removed and child_count stays the same.
		if (child != null && child.Remove(comment))
		{
			child_count--;
		}
		UpdateView();
	}

	private void UpdateView()
	{
		if (view != null)
		{
			view.UpdateInformation();
		}
	}
}
