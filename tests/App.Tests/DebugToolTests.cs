/*
 * Drives the debug build's tools through scripted player sessions and checks the log and the final
 * screen. Each test starts at home through Home and then adds commands such as "tap X", "set field
 * value", "scene Name", "dialog Name" and "close". Output holds everything logged during the run,
 * including request lines like "GET /path?query". Screen reflects only the state after the last
 * command: the diamond test finds the first message in Output and the second in Screen. Theory
 * cases pack several commands into one string separated by '|'.
 */
using System.Linq;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The debug build's tools, each reached from home as a new user would.
	/// </summary>
	public class DebugToolTests
	{
		/// <summary>
		/// Every run starts at Top and taps Go and then AgreeTerm before the caller's commands,
		/// which Concat appends after those two, so each test reaches home as a new user would.
		/// </summary>
		static PlayerRun Home(params string[] commands)
		{
			return new PlayerRun().Run("Top", new[] { "tap Go", "tap AgreeTerm" }.Concat(commands).ToArray());
		}

		/// <summary>
		/// These are hierarchy paths to cloned list entries; tapping a path targets that object,
		/// and Room + "/checkBox" reaches a child of the room entry.
		/// </summary>
		const string Row = "SceneCharaEditDebug/CharaEditPanelController/grid/itemPrefab(Clone)";
		const string Room = "SceneDebugMioRoom/ListDialogController/grid/room12";

		[Fact]
		public void TheMenusDebugEntryOpensTheDebugMenuWhoseActionsCallTheServer()
		{
			// Each "close" dismisses the alert that the preceding action raised. The removal needs
			// the confirming "tap Ok" before its request is sent.
			var run = Home("tap MenuButton", "tap Debug Tool", "tap RequestFriendAdd 2002", "close", "tap QuestAllDelete", "close",
				"tap RemoveSollevikUser", "tap Ok", "close", "scene My");
			// Removing carriage returns lets the multi-line expected text match whatever line
			// endings the log uses.
			Assert.Contains("== scene: DebugTool\n  SollevikUid: g-0001\n  User: uid 1001", run.Output.Replace("\r", ""));
			Assert.Contains("GET /debug/controlfriend?type=add&friend_uid=2002", run.Output);
			Assert.Contains("AlertText: 友だちになりました！", run.Output);
			Assert.Contains("GET /debug/rmcachewild?category=misc&key=quest", run.Output);
			Assert.Contains("AlertText: 完了", run.Output);
			// The app quits only once the account is deleted.
			Assert.True(run.Output.IndexOf("Application.Quit") > run.Output.IndexOf("GET /v1/debugs/removeuser"));
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AddingAndReducingDiamondsShowsTheNewCountInTheMessageAndTheHeader()
		{
			// The count starts at 30, as the refusal test below shows. Adding one gives 31 and
			// reducing by 1 gives 30 again, so Output holds both messages and Screen only the
			// last.
			var run = Home("scene DebugToolDiamond", "tap OnClickAddDiamond", "tap OnClickReduceDiamond 1");
			Assert.Contains("GET /debug/diamond?", run.Output);
			Assert.Contains("  CurrentDiamond: 31\n  Message: 1個 プラスしました", run.Output.Replace("\r", ""));
			Assert.Contains("diamond: 31", run.Output);
			Assert.Contains("  CurrentDiamond: 30\n  Message: 1個 マイナスしました", run.Screen.Replace("\r", ""));
			Assert.Contains("diamond: 30", run.Screen);
		}

		[Fact]
		public void ReducingMoreDiamondsThanThePlayerHasShowsTheServersAnswerAndChangesNothing()
		{
			// 40 is more than the 30 held, so the server's error code is shown, both the panel and
			// the header stay at 30, and no reduction message is logged.
			var run = Home("scene DebugToolDiamond", "tap OnClickReduceDiamond 40");
			Assert.Contains("ErrorCode: 110200", run.Screen);
			Assert.Contains("CurrentDiamond: 30", run.Screen);
			Assert.Contains("diamond: 30", run.Screen);
			Assert.DoesNotContain("マイナスしました", run.Output);
		}

		[Fact]
		public void TheFloorAndRaidToolsCallTheirDebugEndpointsForTheTablesShown()
		{
			// The table tap targets the first cloned row of the tables view, whose request carries
			// table_id=1 and the fixed num=9999.
			var run = Home("scene DebugRaid", "tap TableAddNum SceneDebugRaid/tablesView/prefab(Clone)", "tap RaidAppear 3",
				"tap StaminaOut", "tap UnLuckyChance");
			Assert.Contains("statusLabel: free", run.Screen);
			Assert.Contains("GET /debug/addtablenum?table_id=1&num=9999", run.Output);
			Assert.Contains("GET /debug/raidappear?raid_id=3", run.Output);
			Assert.Contains("GET /debug/staminaout", run.Output);
			Assert.Contains("GET /debug/unluckychance", run.Output);
		}

		[Fact]
		public void TheGachaToolAsksForItsIdsThenDrawsAtTheDebugEndpoint()
		{
			// The first draw, with no id set, only raises the alert. After the three set commands
			// the second draw sends them as gacha_id, gender and content_index.
			var run = Home("scene GachaDebug", "tap OnGacha", "close", "set gachaId 1", "set gender female", "set contentIndex 2", "tap OnGacha", "close");
			Assert.Contains("AlertText: gacha id is required.", run.Output);
			Assert.Contains("GET /debug/gacha?gacha_id=1&gender=female&content_index=2", run.Output);
			Assert.Contains("== dialog: animationDialog", run.Output);
			Assert.Contains("== dialog: resultDialog(Clone)", run.Screen);
		}

		[Fact]
		public void UsersAreSimulatedAndCapturedOneByOne()
		{
			// The capture request carries current_uid=2002 because of the earlier simulated login,
			// and the saved capture is for the range's last uid, 2003.
			var run = Home("scene UserSimulateDebug", "set inputUid 2002", "tap DebugLogin",
				"scene UserCaptureDebug", "set inputFrom 2002", "set inputTo 2003", "tap StartOnClick");
			Assert.Contains("GET /debug/login?simulate_uid=2002", run.Output);
			Assert.Contains("GET /debug/usercapture?from=2002&to=2003&current_uid=2002", run.Output);
			Assert.Contains("POST /debug/savecapture?format=json&_pf=android&_ss=s-0001 form: uid=2003 image_full=", run.Output);
			Assert.Contains("uID: 2003", run.Screen);
			Assert.Contains("status: 終了", run.Screen);
		}

		[Fact]
		public void ACharacterIsChosenEditedAndSavedThenPreviewed()
		{
			// Choosing tab 203 sends category=203 and narrows the list from 2 items to 1. The
			// saved form takes its name from inputName and its scale after OnUpScale.
			var run = Home("scene CharaEditDebug", "tap OnTabClick type 203", "tap OnActiveGrid", "tap " + Row, "tap OnUpScale",
				"tap OnSaveConfirm", "set inputName Mio2", "tap OnEdit", "close", "scene CharaPreviewDebug", "tap OnNext", "tap OnFlip");
			Assert.Contains("AvatarItems: 2 items", run.Output);
			Assert.Contains("GET /debug/avatarmaster?page=1&count=10&category=203", run.Output);
			Assert.Contains("AvatarItems: 1 items", run.Output);
			Assert.Contains("form: name=Mio2 scale=1.1 avatar={\"hair\":\"20\"", run.Output);
			Assert.Contains("\"shoes\":\"550\"} id=1", run.Output);
			Assert.Contains("CharacterName: Johnny", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AnNpcRoomIsLoadedFromTheListSavedWithItsStartDateMadeFromTheDefaultAndRemoved()
		{
			// The room editor's interior hint comes first (DecoRoomEditController's own load).
			var run = Home("scene DebugMioRoom", "tap OnNextStep", "tap OnClickUpdateButton", "tap " + Room + "/checkBox",
				"tap " + Room + " OnCheck", "tap OnLoadMioRoom", "tap OnClickSaveSettingButton", "tap OnClickSaveButton", "tap Ok", "close",
				"tap OnClickCreateButton", "tap OnClickUpdateButton", "tap OnDeleteMioRoom");
			// The list shows room 11 before room 12 is checked and loaded. The save sends the
			// from_date the settings step filled in, and "ID NEW #" shows after the create button
			// resets the editor.
			Assert.Contains("ID: ID 11", run.Output);
			Assert.Contains("GET /debug/loadNpcRoom?uid=1&id=12", run.Output);
			Assert.Contains("roomUpdate: 更新 2024/02/01 09:30:00", run.Output);
			Assert.Contains("&from_date=2024/12/01 00:00:00&id=12", run.Output);
			Assert.Contains("GET /debug/loadNpcDefaultRoom?uid=1", run.Output);
			Assert.Contains("GET /debug/removeNpcRoom?ids=12", run.Output);
			Assert.Contains("ID: ID NEW #", run.Screen);
			Assert.Contains("AlertText: Common_Dialog_Alert_SaveDone", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheItemSearchPanelSearchesTheRoomEditorsItemsByDateAndById()
		{
			var run = Home("scene DecoRoomEdit", "tap searchByDate", "set id 3001", "tap searchByID");
			// The pattern accepts any yyyy-mm-dd pair, so the check does not depend on which dates
			// the search by date fills in.
			Assert.Matches("GET /debug/interiorlist\\?start=\\d{4}-\\d\\d-\\d\\d&end=\\d{4}-\\d\\d-\\d\\d", run.Output);
			Assert.Contains("GET /debug/interiorlist?item_id=3001", run.Output);
			Assert.Contains("InteriorItems: 1 items", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheHintListShowsEachHintDismissedUnderItsOwnName()
		{
			// The home visit's and the friend kitchen's hints show at uid 1 (MyOtherController.cs:176, KitchenOtherController.cs:92,297).
			var run = new PlayerRun();
			// A user record for uid 1 is made by copying uid 2002's data file and rewriting its
			// uid. Answer registers it for the user/get.uid=1 request before Run starts.
			string other = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "user", "get.uid=2002.json"));
			run.Answer("user/get.uid=1", other.Replace("\"uid\": 2002", "\"uid\": 1"));
			run.Run("Top", "tap Go", "tap AgreeTerm", "scene DecoRoomEdit", "tap OnNextStep", "scene KitchenOther Uid 1", "tap OnNextStep",
				"tap helpStove(Clone) OnClickEvent", "tap helpStove(Clone) OnClickEvent", "tap OnNextStep", "scene DebugTool",
				"tap ShowDirectiveTutorialStat", "close", "scene MyOther Uid 1");
			string list = run.Output.Replace("\r", "");
			// The directive tutorial list names each hint with its state, and the hints dismissed
			// in this run appear in the shown colour markup.
			Assert.Contains("AlertText: MyOther : not show\nHelp : [E13D21]shown[-]\nRandomVisit : [E13D21]shown[-]\n", list);
			Assert.Contains("\nInterior : [E13D21]shown[-]\n", list);
			Assert.StartsWith("== scene: MyOther", run.Screen);
			Assert.Contains("== dialog: directiveTutorialPrefab(Clone)", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("scene TestRoulette|tap \"Start\"", "== dialog: rouletteDialog")]
		[InlineData("scene SDKDev|tap PHP-FRIEND-SDK", "GET /test/sdkfriend")]
		[InlineData("scene RaidPartsDebug|tap OnClickFirst", "  Label: test\n  RewardList: 1 items")]
		[InlineData("scene APIChange|set targetLabel local|tap OnClick", "GET /debug/apis")]
		[InlineData("scene TestQuestList|tap SceneTestQuestList/list/CellPrefab(Clone)/checkbox|tap DeleteToCheck",
			"GET /debug/questdeletestep?chapter_id=1&story_id=1&step_id=1")]
		[InlineData("scene DebugStoryCinema|dialog StoryCinemaTest|tap makeAllMoviesUnwatched", "GET /debug/makeAllMoviesUnwatched?uid=1001")]
		[InlineData("scene DebugToolAvatarDx|tap Turn Left|tap Full Effect? No", "GET /image/getUserThumbDx?id=1001&debug=1")]
		[InlineData("scene LangTest", "LangTest: バインドテスト")]
		[InlineData("scene DebugAspect", "UIRoot ManualHeight:320")]
		[InlineData("scene FontTest|tap Back MyRestaurant", "== scene: My")]
		[InlineData("scene TestLoadAnimation|scene RMSDebug", "== scene: RMSDebug")]
		[InlineData("scene FeatureRecipeTest|tap Add EP", "ep: 90\nep: 20")]
		public void TheOtherDebugScenesLoadAndRunTheirActions(string commands, string shown)
		{
			// Split('|') turns one InlineData string into the separate commands that Home appends.
			var run = Home(commands.Split('|'));
			Assert.Contains(shown, run.Output.Replace("\r", ""));
			// Exceptions are only checked from the "ActionLog tap /My" entry onward, so anything
			// logged before that point does not fail a case.
			Assert.DoesNotContain("Exception", run.Output.Substring(run.Output.IndexOf("ActionLog tap /My")));
		}

		[Theory]
		[InlineData("scene DebugToolDiamond|tap OnClickReduceDiamond abc", "Message: ６桁以内の数値で指定してください", "/debug/reducediamond")]
		[InlineData("scene DebugRaid|tap RaidAppear x", "== scene: DebugRaid", "/debug/raidappear")]
		[InlineData("scene UserSimulateDebug|tap DebugLogin", "== dialog: emptyAlertDialog", "/debug/login")]
		[InlineData("scene DebugMioRoom|tap OnClickUpdateButton|tap OnLoadMioRoom", "AlertText: You should check only 1 data.", "&id=")]
		[InlineData("scene CharaPreviewDebug|tap OnPrev", "CharacterId: 1", "CharacterId: 0")]
		public void TheDebugScreensRefuseWhatTheirCodeRefuses(string commands, string shown, string absent)
		{
			// Each refusal case checks what the screen shows and that the text in absent, a
			// request or a changed value, never appears in Output. For CharaPreviewDebug, OnPrev
			// at id 1 must not move to 0.
			var run = Home(commands.Split('|'));
			Assert.Contains(shown, run.Screen);
			Assert.DoesNotContain(absent, run.Output);
		}
	}
}
