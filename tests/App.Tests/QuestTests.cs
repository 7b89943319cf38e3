/*
 * Runs the quest, quest board, cinema and event flows end to end through PlayerRun, and checks the
 * Step, quest preference and FeatureBase model types directly without a process. Process tests
 * usually replace one server answer, often by editing the shipped JSON text, then send Home's
 * startup commands plus their own and search the output. Direct tests set a few fields and compare
 * what the model's methods return. Each of the two classes keeps its own copy of the Home helper.
 */
using System.Linq;
using System.Text.RegularExpressions;
using App.Model.Feature;
using App.Model.Quest;
using Xunit;

namespace App.Tests
{
	public class QuestTests
	{
		/// <summary>
		/// Path prefix of the quest dialog opened under home's dialog parent, used to address
		/// buttons inside it.
		/// </summary>
		const string QuestDialog = "SceneMy/dialogParent/questDialogPrefab(Clone)/";
		/// <summary>
		/// The board's list item; a suffix appended to it addresses a further item.
		/// </summary>
		const string Board = "SceneMy/dialogParent/questboardDialogPrefab(Clone)/List/itemPrefab(Clone)";

		// Home, with its start-up dialogs closed (start dash and its alert, the two login bonuses, two promotions).
		static string[] Home(params string[] commands)
		{
			// The same startup commands HomeTests sends before its own.
			return new[] { "tap Go", "tap AgreeTerm", "close", "close", "close", "close", "close", "close" }.Concat(commands).ToArray();
		}

		/// <summary>
		/// Text from the last occurrence of text to the end; if text is absent LastIndexOf returns
		/// -1 and Substring throws, failing the test.
		/// </summary>
		static string After(PlayerRun run, string text)
		{
			return run.Output.Substring(run.Output.LastIndexOf(text, System.StringComparison.Ordinal));
		}

		[Theory]
		[InlineData(true, "GET /quest?", "titleLabel: オムレツを作ろう")]
		[InlineData(false, "GET /quest/stay", "title: 1 3")]
		public void TheQuestIconOpensTheQuestWhileItCanBeChallengedElseTheWait(bool canChallenge, string request, string text)
		{
			var run = new PlayerRun();
			// bool's ToString gives "True" or "False", lowered here to JSON's literals.
			run.Answer("quest/check", "{\"status\": 1, \"can_challenge\": " + canChallenge.ToString().ToLower() + ", \"is_open\": true}");
			run.Run("Top", Home("tap OnClickQuestIcon"));
			Assert.Contains(request, run.Output);
			Assert.Contains(text, run.Screen);
			// Only the quest dialog shows a title, condition and reward amount; the wait screen
			// has none of these.
			if (canChallenge) {
				Assert.Contains("Title: はじめてのお店", run.Screen);
				Assert.Contains("condString: 1/3", run.Screen);
				Assert.Contains("numText: x300", run.Screen);
			}
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheFirstQuestPlaysTheTutorialCinemaThenHandsOverTheTutorialQuest()
		{
			var run = new PlayerRun();
			// The library holds the opening and the ending of story 1.
			run.Answer("cinema/library", "{\"list\": [{\"cinema_type\": \"story\", \"story_id\": 1, \"type\": \"STORY_OP\"}, {\"cinema_type\": \"story\", \"story_id\": 1, \"type\": \"STORY_ED\"}]}");
			// The commands step through the cinema, replay it, step through again and close, then
			// accept the tutorial quest.
			run.Run("Top", Home("tap OnClickQuestIcon", "tap OnClickBack", "tap OnClickStart", "tap OnClickNext", "tap OnClickNext", "tap OnClickNext",
				"tap OnClickReplay", "tap OnClickNext", "tap OnClickNext", "tap OnClickNext", "tap OnClickClose", "tap OnClickAcceptButton"));
			Assert.Contains("GET /cinema/load?cinema_type=tutorial&chapter_id=1&story_id=1&movie_type=STORY_OP", run.Output);
			Assert.Contains("ChapterTitle: 第1章 はじめてのお店", run.Output);
			Assert.Contains("label: いらっしゃいませ！", run.Output);
			// The replay plays the script loaded once, and each end is reported.
			Assert.Single(Regex.Matches(run.Output, "GET /cinema/load"));
			// Two plays of the opening, each reported by its own show request.
			Assert.Equal(2, Regex.Matches(run.Output, "GET /cinema/show\\?cinema_type=tutorial&chapter_id=1&story_id=1&movie_type=STORY_OP").Count);
			// The tutorial quest is reported done by a form post.
			Assert.Contains("POST /quest?format=json&_pf=android&_ss=s-0001 form: tutorial_done=1", run.Output);
			Assert.Contains("CanReceive: True", run.Output);
			// Accepting the tutorial quest does not ask for the reward.
			Assert.DoesNotContain("/quest/rewardget", run.Output);
			Assert.Contains("AlertText: QuestDetailDialog_Alert_PresentToBox", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("Step_1", "== scene: Kitchen", "Name: Omelette")]
		[InlineData("Step_3", "== scene: FriendList", "title: Header_Navi_Title_Friend")]
		public void AStepsButtonGoesToTheSceneItNames(string step, string scene, string text)
		{
			// Each step button is addressed by its path inside the quest dialog.
			var run = new PlayerRun().Run("Top", Home("tap OnClickQuestIcon", "tap " + QuestDialog + "Steps/List/" + step + "/OnClickStepButton"));
			Assert.StartsWith(scene, run.Screen);
			Assert.Contains(text, run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData(false, "POST /quest/rewardget?")]
		[InlineData(true, "POST /dailyquest/rewardget?")]
		public void AcceptingTheRewardTellsTheServerShowsTheAlertAndReturnsHome(bool daily, string request)
		{
			var run = new PlayerRun();
			// isDaily is inserted at the start of the quest object by replacing its opening text.
			run.Answer("quest", System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "quest.json")).Replace("{\"quest\": {", "{\"quest\": {\"isDaily\": " + daily.ToString().ToLower() + ", "));
			run.Run("Top", Home("tap OnClickQuestIcon", "tap OnClickAcceptButton", "close"));
			// Both kinds send the same form, chapter 1 story 2, to their own path.
			Assert.Contains(request + "format=json&_pf=android&_ss=s-0001 form: chapter_id=1 story_id=2", run.Output);
			Assert.Contains("AlertText: QuestDetailDialog_Alert_PresentToBox", run.Output);
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("== dialog:", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void ARewardAlreadyTakenIsRefusedWithTheGamesMessage()
		{
			var run = new PlayerRun();
			// An error code with a message.
			run.Answer("quest/rewardget", "{\"error\": 110301, \"message\": \"Already received.\"}");
			run.Run("Top", Home("tap OnClickQuestIcon", "tap OnClickAcceptButton"));
			Assert.Contains("POST /quest/rewardget", run.Output);
			Assert.Contains("== dialog: ErrorDialog(Clone)", run.Screen);
			Assert.Contains("ErrorCode: 110301", run.Screen);
			// The dialog shows the game's generic data error key, not the server's message.
			Assert.Contains("ErrorMessage: Common_ErrorDialog_Error_Message_DataError", run.Screen);
			// A refused reward never shows the present box alert.
			Assert.DoesNotContain("QuestDetailDialog_Alert_PresentToBox", run.Output);
		}

		[Fact]
		public void ARewardThatTheServerDoesNotGiveCanBeAskedForAgain()
		{
			var run = new PlayerRun();
			// A false result leaves the accept button usable, so the second tap posts again.
			run.Answer("quest/rewardget", "{\"result\": false}");
			run.Run("Top", Home("tap OnClickQuestIcon", "tap OnClickAcceptButton", "tap OnClickAcceptButton"));
			Assert.Equal(2, Regex.Matches(run.Output, "POST /quest/rewardget").Count);
		}

		[Theory]
		[InlineData("{\"clear\": true}", "QuestClearAnimationPrefab(Clone)", "GET /cinema/load?cinema_type=story&chapter_id=1&story_id=2&movie_type=STORY_ED")]
		[InlineData("{\"questboard_clear\": true}", "QuestboardClearAnimationPrefab(Clone)", "GET /questboard?")]
		public void AClearThatTheServerJudgesShowsItsEffectAtHomeThenItsQuest(string judge, string effect, string next)
		{
			var run = new PlayerRun();
			run.Answer("quest/judge", judge);
			// The quest's status is moved from 1 to 2 in the copied answer.
			run.Answer("quest", System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "quest.json")).Replace("\"status\": 1", "\"status\": 2"));
			run.Run("Top", Home("close"));
			Assert.Contains("== dialog: " + effect, run.Output);
			// The next request must follow the last print of the effect.
			Assert.Contains(next, After(run, effect));
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheQuestBoardFinishesAQuestAndLeadsToAnother()
		{
			var run = new PlayerRun().Run("Top", Home("tap OnClickQuestboardIcon", "tap " + Board + "#2/OnClickFinish", "close",
				"tap OnClickQuestboardIcon", "tap " + Board, "tap OnClickButton"));
			// The board lists two quests with a count of 4 of 10.
			Assert.Contains("quests: 2 items", run.Output);
			Assert.Contains("count: 4/10", run.Output);
			// The finish button sends id 12.
			Assert.Contains("GET /questboard/finish?id=12", run.Output);
			Assert.Contains("== dialog: acceptResultDialog(Clone)", run.Output);
			Assert.Contains("NaviLabel: キッチンで料理を作ろう", run.Output);
			// The accept result's navigation ends in the kitchen.
			Assert.StartsWith("== scene: Kitchen", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheCinemasHomeShowsItsPromotionsAndFollowsTheirLinks()
		{
			// After the terms the cinema scene is opened directly; two closes reach the promotion
			// whose detail is tapped.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene DebugStoryCinema", "close", "close", "tap OnLoadDetail");
			Assert.Contains("title: Spring fair", run.Output);
			Assert.Contains("GET /promotion/noremind?id=11", run.Output);
			Assert.StartsWith("== scene: Shop", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("requesting_friend", "FriendList")]
		[InlineData("equiping_avatar", "Closet")]
		[InlineData("settlement_interior", "DecoRoomEdit")]
		[InlineData("post_friend_bbs", "SocialFeed")]
		[InlineData("upgrade_stove", "Kitchen")]
		[InlineData("add_table", "Floor")]
		[InlineData("open_luckybox", "My")]
		public void AStepNamesTheSceneOfItsKindAndHandsNoIds(string type, string scene)
		{
			var step = new Step { type = type };
			// Table and stove ids are passed, yet the checks below expect none in the request.
			step.setStepParam(new System.Collections.Generic.List<int> { 1 }, new System.Collections.Generic.List<int> { 2 });
			// Each step type maps to one scene name.
			Assert.Equal(scene, step.actionScene);
			Assert.Null(step.actionRequest.Get<object>("TableIds"));
			Assert.Null(step.actionRequest.Get<object>("StoveIds"));
		}

		[Theory]
		[InlineData(App.Prefs.Quest.QuestType.Quest, App.Prefs.Quest.QuestType.Questboard)]
		[InlineData(App.Prefs.Quest.QuestType.Questboard, App.Prefs.Quest.QuestType.Quest)]
		public void AClearFlagStandsForItsKindUntilItIsShown(App.Prefs.Quest.QuestType cleared, App.Prefs.Quest.QuestType other)
		{
			var prefs = new App.Prefs.Quest();
			// A fresh Quest preference with one kind flagged as cleared.
			prefs.SetClearFlag(true, cleared);
			Assert.True(prefs.IsClear(cleared));
			Assert.False(prefs.IsClear(other));
			Assert.True(prefs.ExistClearQuest());
			// Clearing the only flag set leaves no cleared quest.
			prefs.SetClearFlag(false, cleared);
			Assert.False(prefs.ExistClearQuest());
		}
	}

	public class EventTests
	{
		/// <summary>
		/// The feature icon on home opens the event's dialog.
		/// </summary>
		const string Feature = "tap SceneMy/featureIcon";

		static string[] Home(params string[] commands)
		{
			return new[] { "tap Go", "tap AgreeTerm", "close", "close", "close", "close", "close", "close" }.Concat(commands).ToArray();
		}

		[Fact]
		public void ARecipeEventPlaysItsCinemaThenShowsItsLinesRankingAndRewards()
		{
			// The line's next step holds one reward more, shown once its first step's rewards are all received.
			string stepTwo = ",\n  {\"id\": \"0\", \"type\": \"diamond\", \"num\": 20, \"name\": \"ダイヤ\", \"ep\": 120, \"required_ep\": 200, "
				+ "\"is_received\": false, \"is_show\": true, \"quest_id\": 31, \"step\": 2}";
			// Changed first asserts the list's closing text is in the shipped answer, then adds
			// the step before it.
			var run = new PlayerRun().Changed("feature/recipereward", "\"step\": 1}\n]}", "\"step\": 1}" + stepTwo + "\n]}").Run("Top", Home(Feature,
				"tap OnClickBack", "tap OnChangeTab ranking", "tap SceneMy/featureDialog(Clone)/QuestList/itemPrefab(Clone)/OnRewardButtonClick",
				"close", "tap OnLoadRewardDialog", "tap SceneMy/rewardDialog(Clone)/RewardList/itemPrefab(Clone)/OnReceive"));
			Assert.Contains("GET /cinema/load?cinema_type=recipe&chapter_id=100&story_id=1&movie_type=STORY_OP", run.Output);
			Assert.Contains("QuestList: 2 items", run.Output);
			Assert.Contains("levelup_ep: 180", run.Output);
			Assert.Contains("GET /feature/currentRanking?feature_id=21&feature_type=recipe", run.Output);
			Assert.Contains("UserRanking: 12", run.Output);
			Assert.Contains("ItemName: ダイヤ10個", run.Output);
			Assert.Contains("GET /feature/recipereward?quest_id=31", run.Output);
			// The reward is received with the first step's required ep of 100.
			Assert.Contains("GET /feature/receivereward?quest_id=31&required_ep=100", run.Output);
			Assert.Contains("AlertText: FeatureQuestClearDialog_Alert_PresentBox", run.Screen);
			// Once the first step's rewards are received, only the added step remains, showing its
			// 20 diamonds.
			Assert.Contains("RewardList: 1 items", run.Screen);
			Assert.Contains("name: ダイヤx20", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("\"type\": \"recipe\", \"term\": \"session\", \"has_cinema\": true", "\"type\": \"recipe\", \"term\": \"finish\"", "RankingList: 2 items")]
		[InlineData("\"type\": \"recipe\"", "\"type\": \"raid\"", "== dialog: webviewController(Clone)")]
		public void AFinishedEventShowsItsRankingAndAnotherKindItsWebPage(string master, string changed, string shown)
		{
			var run = new PlayerRun();
			string myrstn = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "myrstn.json"));
			// The player's status becomes joined and the event master's text is swapped for the
			// case's.
			run.Answer("myrstn", myrstn.Replace("\"status\": \"none\"", "\"status\": \"joined\"").Replace(master, changed));
			run.Run("Top", Home(Feature, "tap OnLoadRankingDialog"));
			Assert.Contains(shown, run.Output);
			// The ranking result and total ranking are requested only in the ranking case, never
			// for the web page.
			Assert.Equal(shown.StartsWith("Ranking"), run.Output.Contains("GET /feature/rankingresult?feature_id=21"));
			Assert.Equal(shown.StartsWith("Ranking"), run.Output.Contains("GET /ranking/total?type=feature&group=21&page=1"));
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AnUnreadFeatureIntroShowsItsPagesOnceAndIsMarkedRead()
		{
			var run = new PlayerRun();
			// Two unread pages under the same id 13.
			run.Answer("tutorialfunc/load", "{\"unread\": {\"list\": [{\"id\": 13, \"image_url\": \"http://{host}/image/getthumb?id=tf13a\"},"
				+ " {\"id\": 13, \"image_url\": \"http://{host}/image/getthumb?id=tf13b\"}]}}");
			// The two closes dismiss both pages; visiting the same player again must not show them
			// again.
			run.Run("Top", "tap Go", "tap AgreeTerm", "scene MyOther Uid 2002", "close", "close", "scene My", "scene MyOther Uid 2002");
			Assert.Contains("GET /tutorialfunc/load", run.Output);
			Assert.Contains("GET /image/getthumb?id=tf13b", run.Output);
			// One dialog print per page, and a single done request marks id 13 read.
			Assert.Equal(2, Regex.Matches(run.Output, "== dialog: TutorialFuncDialog").Count);
			Assert.Single(Regex.Matches(run.Output, "GET /tutorialfunc/done\\?id=13"));
			Assert.DoesNotContain("== dialog:", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData(false, true)]
		[InlineData(true, false)]
		public void TheStoryQuestHintShowsFromTheUnlockLevelWhileTheQuestIsNotOpen(bool isOpen, bool shown)
		{
			var run = new PlayerRun();
			string user = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "user", "get.json"));
			// Only the first level field is raised to the unlock level, the count of 1 leaving any
			// later match alone.
			run.Answer("user/get", new Regex("\"level\": 1,").Replace(user, "\"level\": " + App.Model.Quest.Quest.UNLOCK_LEVEL + ",", 1));
			run.Answer("quest/check", "{\"status\": 1, \"can_challenge\": true, \"is_open\": " + isOpen.ToString().ToLower() + "}");
			// The two OnNextStep taps walk through the hint when it is shown.
			run.Run("Top", Home("tap OnNextStep", "tap OnNextStep"));
			Assert.Equal(shown, run.Output.Contains("== dialog: directiveTutorialPrefab(Clone)"));
			Assert.DoesNotContain("== dialog:", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("none", "teaser", true, false, true)]
		[InlineData("view", "session", true, false, true)]
		[InlineData("joined", "session", false, false, true)]
		[InlineData("joined", "finish", false, true, true)]
		[InlineData("none", "finish", false, false, false)]
		[InlineData("finish", "close", false, false, true)]
		public void AnEventIsJoinedInItsTermsAndFinishedAfterThem(string status, string term, bool canJoin, bool canFinish, bool icon)
		{
			// Each row pairs a status and term with whether the event can be joined, finished, and
			// shows its icon.
			var feature = new FeatureBase { status = status, master = new FeatureMaster { term = term } };
			Assert.Equal(canJoin, feature.CanJoin());
			Assert.Equal(canFinish, feature.CanFinish());
			Assert.Equal(icon, feature.IsDisplayIcon());
		}
	}
}
