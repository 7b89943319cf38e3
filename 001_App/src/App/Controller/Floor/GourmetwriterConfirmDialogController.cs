/*
 * Shows the confirmation dialog for a raid appearance. After the base load it reads the RaidAppear
 * from the request, picks the first-time or default clear-count label from whether clearCount is
 * zero, and builds the appearance message by inserting the formatted time limit into appearMsg.
 * All values, including rewards and the raw time limit, are pushed to the bindings in one Notify.
 */
using System.Collections;
using App.Model.Floor.Events;

namespace App.Controller.Floor
{
	/// <summary>
	/// コミネタ来訪時の確認ダイアログのコントローラ
	/// </summary>
	public class GourmetwriterConfirmDialogController : ConfirmDialogController
	{
		/// <summary>
		/// クリア回数表記用ロケーション キー 初回
		/// </summary>
		protected const string CLEAR_COUNT_LABEL_FIRST = "GOURMETWRITER_CLEAR_COUNT_LABEL_FIRST";

		/// <summary>
		/// クリア回数表記用ロケーション キー
		/// </summary>
		protected const string CLEAR_COUNT_LABEL_DEFAULT = "GOURMETWRITER_CLEAR_COUNT_LABEL_DEFAULT";

		/// <summary>
		/// ロード時イベント
		/// </summary>
		/// <param name="request">コントローラーリクエスト</param>
		/// <returns>IEnumerator</returns>
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return StartCoroutine(base.OnLoad(request));

			RaidAppear eventData = request.Get<RaidAppear>("RaidAppear");

			int clearCount = eventData.clearCount;
			bool isFirst = clearCount == 0;
			// A clearCount of 0 selects the first-time label key; any other count uses the default
			// key.
			string clearLabelKey  = (isFirst) ? CLEAR_COUNT_LABEL_FIRST : CLEAR_COUNT_LABEL_DEFAULT;
			string clearCountLabel = Localization.instance.Get(clearLabelKey);

			string timeStr = global::Util.StringHelper.Time2FormatString(eventData.timelimit);
			// appearMsg is used as the format string, with the formatted time limit as its
			// argument {0}.
			string msg = string.Format(eventData.appearMsg, timeStr);

			dispatcher.Set("IsFirst", isFirst);
			dispatcher.Set("AppearMsg", msg);
			dispatcher.Set("ClearCountLabel", clearCountLabel);
			dispatcher.Set("ClearCount", clearCount);
			dispatcher.Set("RewardList", eventData.rewards);
			dispatcher.Set("BattleTime", eventData.timelimit);
			dispatcher.Notify();
		}
	}
}
