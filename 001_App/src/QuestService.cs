/*
 * Talks to the story quest endpoints named in ServerConfig through coroutines. Each one creates an
 * HttpClient, yields on Execute, parses the reply with GetResult and stores what it needs in this
 * instance's properties. Callers must run a request to the end before reading its property.
 * RequestCheck and RequestIsOpen share one endpoint and response class but read different fields,
 * and they handle a null reply differently. The debug requests drive server-side test actions and
 * hand their lists to callbacks instead of storing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using App.Model;
using App.Model.Quest;
using App.Service;

/// <summary>
/// ストーリークエスト（おつかい）の通信
/// </summary>
public class QuestService : ServiceBase
{
	/// <summary>
	/// ユーザーのクエスト進行（ステップ1つ分）
	/// </summary>
	public class UserQuest : ModelBase
	{
		public int chapter_id;
		public int story_id;
		public int step_id;
		public int status;
		public int count;
	}

	protected class QuestResponse
	{
		public Quest quest;
	}

	protected class StayResponse
	{
		public UserQuest user_quest;
	}

	protected class CheckResponse
	{
		// いまのストーリーの状態（Story.STATUS_*）
		public int status;
		public bool can_challenge;
		public bool is_open;
	}

	protected class JudgeResponse
	{
		// 判定でクリアになったクエスト（マイレストランでクリア演出を出す）
		public bool clear;
		public bool questboard_clear;
	}

	protected class RewardResponse
	{
		public bool result;
	}

	protected class UserQuestListResponse
	{
		public UserQuest[] list;
	}

	protected class StoryListResponse
	{
		public Story[] list;
	}

	public Quest quest { get; private set; }
	public UserQuest userQuest { get; private set; }

	// MyIconsStatusに渡すクエストの状態（Story.STATUS_*）
	public int canShowQuestDetail { get; private set; }
	public bool isOpen { get; private set; }
	public bool rewardGetResult { get; private set; }

	private bool canChallenge;

	public QuestService() : base()
	{
	}

	/// <summary>
	/// 挑戦できるか（RequestCheckの結果）。できないときは準備中ダイアログを出す
	/// </summary>
	public bool IsCanChallenge()
	{
		return canChallenge;
	}

	/// <summary>
	/// いま挑戦中のクエストを取得する
	/// </summary>
	public IEnumerator RequestQuest()
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.quest);
		QuestResponse response = client.GetResult<QuestResponse>();
		// A null parsed reply sets quest to null instead of keeping the previous quest.
		quest = response != null ? response.quest : null;
	}

	/// <summary>
	/// チュートリアルクエストを終えたことを送り、クエストを取得し直す
	/// </summary>
	public IEnumerator RequestTutoriaDone()
	{
		HttpClient client = new HttpClient();
		Dictionary<string, string> post = new Dictionary<string, string>();
		// Uses the same URL as RequestQuest with tutorial_done=1 in the POST body, and the reply
		// replaces quest in the same way.
		post.Add("tutorial_done", "1");
		yield return client.Execute(ServerConfig.quest, post);
		QuestResponse response = client.GetResult<QuestResponse>();
		quest = response != null ? response.quest : null;
	}

	/// <summary>
	/// 準備中のクエスト（次のストーリー待ち）を取得する
	/// </summary>
	public IEnumerator RequestStay()
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.questStay);
		StayResponse response = client.GetResult<StayResponse>();
		userQuest = response != null ? response.user_quest : null;
	}

	/// <summary>
	/// クエストの状態と挑戦できるかを取得する
	/// </summary>
	public IEnumerator RequestCheck()
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.questCheck);
		CheckResponse response = client.GetResult<CheckResponse>();
		if (response == null) {
			// A null reply changes nothing here, so canShowQuestDetail and canChallenge keep their
			// last values; canChallenge stays false until a check succeeds.
			yield break;
		}
		canShowQuestDetail = response.status;
		canChallenge = response.can_challenge;
	}

	/// <summary>
	/// ストーリークエストが開いているか
	/// </summary>
	public IEnumerator RequestIsOpen()
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.questCheck);
		CheckResponse response = client.GetResult<CheckResponse>();
		// Any null reply reads as closed: isOpen becomes false.
		isOpen = response != null && response.is_open;
	}

	/// <summary>
	/// ステップのクリア判定をサーバーにさせる
	/// </summary>
	public IEnumerator RequestJudgeQuest()
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.questJudge);
		JudgeResponse response = client.GetResult<JudgeResponse>();
		if (response == null) {
			yield break;
		}
		// This request only raises the flags: a false field leaves the user's current flag
		// untouched, and one reply can raise both.
		if (response.clear) {
			App.Global.UserService.SetClearQuest(true, App.Prefs.Quest.QuestType.Quest);
		}
		if (response.questboard_clear) {
			App.Global.UserService.SetClearQuest(true, App.Prefs.Quest.QuestType.Questboard);
		}
	}

	/// <summary>
	/// コミュニティを開いたことでクリアになるステップを判定させる
	/// </summary>
	public IEnumerator RequestJudgeComunity()
	{
		HttpClient client = new HttpClient();
		// No reply field is read or stored here, so no property of this service changes.
		yield return client.Execute(ServerConfig.questJudgeComuity);
	}

	/// <summary>
	/// ストーリーの報酬を受け取る
	/// </summary>
	public IEnumerator rewardGetRequest(int chapter_id, int story_id, bool isDaily)
	{
		// Reset first, so a failed, errored or unparsable request leaves rewardGetResult false
		// instead of a value from an earlier call.
		rewardGetResult = false;
		HttpClient client = new HttpClient();
		Dictionary<string, string> post = new Dictionary<string, string>();
		post.Add("chapter_id", chapter_id.ToString());
		post.Add("story_id", story_id.ToString());
		// isDaily picks the daily reward endpoint; both endpoints receive chapter_id and story_id
		// as decimal strings in the POST body.
		yield return client.Execute(isDaily ? ServerConfig.questDailyRewardget : ServerConfig.questRewardget, post);
		// A transport error stops before parsing; a parsed reply counts only when its result field
		// is true.
		if (client.GetError() != null) {
			yield break;
		}
		RewardResponse response = client.GetResult<RewardResponse>();
		rewardGetResult = response != null && response.result;
	}

	#region デバッグ

	public IEnumerator RequestDebugQuestList(Action<UserQuest[]> callback)
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.debugSearchURL + "questlist");
		UserQuestListResponse response = client.GetResult<UserQuestListResponse>();
		// The callback always runs, with null on a failed reply, and a null callback throws
		// NullReferenceException here.
		callback(response != null ? response.list : null);
	}

	public IEnumerator RequestDebugStoryList(Action<Story[]> callback)
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.debugSearchURL + "storylist");
		StoryListResponse response = client.GetResult<StoryListResponse>();
		callback(response != null ? response.list : null);
	}

	public IEnumerator RequestDebugDeleteStep(int chapter_id, int story_id, int step_id)
	{
		// Yielding the YieldInstruction returned by DebugStep makes this coroutine wait until the
		// debug request completes.
		yield return DebugStep("questdeletestep", chapter_id, story_id, step_id);
	}

	public IEnumerator RequestDebugStepClear(int chapter_id, int story_id, int step_id)
	{
		yield return DebugStep("queststepclear", chapter_id, story_id, step_id);
	}

	public IEnumerator RequestDebugCreateStory(int chapter_id, int story_id)
	{
		HttpClient client = new HttpClient();
		// Example: chapter 2 and story 5 give debugSearchURL +
		// "questcreatestory?chapter_id=2&story_id=5".
		string url = string.Format("{0}questcreatestory?chapter_id={1}&story_id={2}", ServerConfig.debugSearchURL, chapter_id, story_id);
		yield return client.Execute(url);
	}

	public IEnumerator RequestDeleteAllQuest()
	{
		HttpClient client = new HttpClient();
		yield return client.Execute(ServerConfig.debugSearchURL + "questdeleteall");
	}

	private UnityEngine.YieldInstruction DebugStep(string action, int chapter_id, int story_id, int step_id)
	{
		HttpClient client = new HttpClient();
		// Example: action queststepclear with ids 1, 2, 3 gives debugSearchURL +
		// "queststepclear?chapter_id=1&story_id=2&step_id=3"; only the yield instruction is
		// returned, not the client.
		string url = string.Format("{0}{1}?chapter_id={2}&story_id={3}&step_id={4}", ServerConfig.debugSearchURL, action, chapter_id, story_id, step_id);
		return client.Execute(url);
	}

	#endregion
}
