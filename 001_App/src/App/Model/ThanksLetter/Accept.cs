/*
 * Holds a letter acceptance result. Before figures use title with before_point; after figures use
 * GetAcceptedNextTitle, which switches to title_updated only when isTitleUpdate holds, with
 * after_point. A title without next data counts as finished: 0 points left, full progress.
 */
namespace App.Model.ThanksLetter
{
	using LitJson;
	using App.Model.Master;

	// お礼状の受諾情報を保持
	public class Accept : ModelBase
	{
		public bool has_unread;

		// 受諾時点のポイント値
		public int before_point;
		// 受諾後のポイント値
		public int after_point;

		// 受諾時点の称号
		public Title title;
		// 受諾後時点の称号
		public Title title_updated;

		public Accept() : base()
		{
		}

		// 称号の取得ポイント
		public int GetBeforeRemainPoint()
		{
			return GetRemainPoint(title, before_point);
		}

		// 昇格ポイント
		public float GetBeforeProgress()
		{
			return GetProgress(title, before_point);
		}

		// 称号の取得ポイント
		public int GetAfterRemainPoint()
		{
			return GetRemainPoint(GetAcceptedNextTitle(), after_point);
		}

		// 昇格ポイント
		public float GetAfterProgress()
		{
			return GetProgress(GetAcceptedNextTitle(), after_point);
		}

		// 受諾時点の次称号
		public Title GetAcceptedNextTitle()
		{
			return !isTitleUpdate() ? title : title_updated;
		}

		// 称号の取得ポイント
		protected int GetRemainPoint(Title title, int point)
		{
			// 最終称号の時は 0 を返す
			if (!title.HasNextData())
			{
				return 0;
			}

			int remainPoint = title.next.need_point - point;

			// Clamped at zero: need_point 500 and point 520 give -20, returned as 0.
			return remainPoint < 0 ? 0 : remainPoint;
		}

		// 昇格ポイント
		protected float GetProgress(Title title, int point)
		{
			// 最終称号の時は 100％ を返す
			if (!title.HasNextData())
			{
				return 1f;
			}

			int originalPoint = title.next.need_point - title.need_point; // A
			int nowPoint = originalPoint - (title.next.need_point - point); // B
			// Progress within the current title's band: need_point 100, next 300, point 250 gives
			// A 200, B 150, C 75, returned as 0.75; the int cast truncates to a whole percent and
			// results outside 0–100 are clamped.
			int ret = (int)(((float)nowPoint / (float)originalPoint) * 100f); // C = B/A*100
			if (0 <= ret && ret <= 100)
			{
				return (float)(ret / 100f);
			}
			else if (ret < 0)
			{
				return 0f;
			}
			else
			{
				return 1f;
			}
		}

		// 未読情報取得
		public bool HasUnread()
		{
			return has_unread;
		}

		// 称号が更新されているかをチェック
		public bool isTitleUpdate()
		{
			// An update counts only while has_unread is true; a null title_updated stops the check
			// before its id is read.
			return (HasUnread() && (title_updated != null) && (title.id != title_updated.id));
		}

		//称号が段位更新されているかをチェック
		public bool isTitleGradeUp()
		{
			return isTitleUpdate() && (title.group_id != title_updated.group_id);
		}

		//称号が段位内でレベル更新されているかをチェック
		public bool isTitleLevelUp()
		{
			return isTitleUpdate() && !isTitleGradeUp();
		}
	}

}
