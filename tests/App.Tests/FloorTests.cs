/*
 * Runs the restaurant floor through PlayerRun: some tests start at Top and walk home, others start
 * at the Floor scene with server answers edited beforehand. Without renames sale events in the
 * floor/sale answer, while OutOfStamina and Raid replace that answer with the shipped settlement
 * and edit it. After cuts Output at a marker, so later assertions only see what followed it, which
 * is how the tests check the order of requests and dialogs. Header values are read from Screen
 * after each action.
 */
using Xunit;

namespace App.Tests
{
	public class FloorTests
	{
		/// <summary>
		/// The two taps from Top to home, shared by the tests that begin at Top.
		/// </summary>
		static readonly string[] Home = { "tap Go", "tap AgreeTerm" };

		/// <summary>
		/// Taps the serve button on the first table row of the floor.
		/// </summary>
		const string Dish = "tap SceneFloor/tableListManager/listPrefab(Clone)/servePrefab(Clone) OnClickEvent";

		static string[] From(params string[] commands)
		{
			// Home's two taps first, then the given commands.
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Home, commands));
		}

		static string After(string output, string text)
		{
			// Asserting first makes a missing marker fail with its own text instead of with
			// Substring's exception on an index of -1; the result starts at the first occurrence.
			Assert.Contains(text, output);
			return output.Substring(output.IndexOf(text));
		}

		[Fact]
		public void TheFloorOpensWithItsTablesFlicksToTheKitchenAndGoesBackHome()
		{
			var run = new PlayerRun().Run("Top", From("scene Floor", "flick right", "scene My"));
			// The avatar for id 1 must be requested after the sale; the line ending is appended so
			// a longer id such as 10 cannot match.
			Assert.Contains("GET /image/getavatar?id=1" + System.Environment.NewLine, After(run.Output, "GET /floor/sale"));
			// Nested After calls leave only the Floor scene drawn after the sale.
			string floor = After(After(run.Output, "GET /floor/sale"), "== scene: Floor");
			Assert.Contains("title: Header_Navi_Title_Floor", floor);
			Assert.Contains("LvLabel: LV 1", floor);
			Assert.Contains("ep: 90", floor);
			// The flick right loads the kitchen and then shows the Kitchen scene.
			Assert.Contains("== scene: Kitchen", After(floor, "GET /kitchen/load"));
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		// The run with the shipped sale's events but those named.
		static PlayerRun Without(params string[] events)
		{
			var run = new PlayerRun();
			// Each key "name": becomes "no_name": in floor/sale's answer, so that event's key is
			// no longer there; the quotes and colon keep the same word elsewhere in values from
			// changing.
			foreach (string e in events) {
				run.Changed("floor/sale", "\"" + e + "\":", "\"no_" + e + "\":");
			}
			return run;
		}

		[Fact]
		public void ServingADishSettlesTheSaleAndTheSatisfiedVisitorMakesWayForTheNext()
		{
			// With these four events renamed, one serve settles at once with sale_cnt=0 and the
			// next visitor's avatar, id 2, is requested.
			var run = Without("roulette", "feature_recipe", "raid_result", "feature_result").Run("Floor", Dish);
			string served = After(run.Output, "GET /floor/saleSettlement?sale_cnt=0");
			Assert.Contains("GET /image/getavatar?id=2", served);
			// The header after settling: peco 1030, exp 10/100 and stamina 0/10.
			Assert.Contains("peco: 1030", run.Screen);
			Assert.Contains("exp: 10/100", run.Screen);
			Assert.Contains("stamina: 0/10", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheSalesEventsComeInTheirOrderBeforeTheVisitorLeaves()
		{
			// With every event left in, the roulette is spun with 100, then five closes and three
			// close-button taps step through the dialogs that follow.
			var run = new PlayerRun().Run("Floor", Dish, "tap StartRoulette 100", "close", "close", "close", "close", "close",
				"tap OnClickCloseBtn", "tap OnClickCloseBtn", "tap OnClickCloseBtn");
			// Each After narrows to what followed the previous dialog, so these lines prove the
			// order roulette result, quest clear, raid result, feature result.
			string events = After(run.Output, "Comment: 50 peco");
			events = After(events, "== dialog: featuerQuestClearController(Clone)");
			events = After(events, "== dialog: raidResultDialog(Clone)");
			Assert.Contains("Msg: The writer loved it!", events);
			events = After(events, "== dialog: featureResultDialog(Clone)");
			Assert.Contains("Msg: The fair is over.", events);
			// Its base reward, then each achievement, then it closes.
			Assert.Contains("numText: x1\n", events.Replace("\r", ""));
			// The next visitor's avatar must not be requested before the feature result dialog,
			// and must be requested after it.
			Assert.DoesNotContain("GET /image/getavatar?id=2", run.Output.Substring(0, run.Output.IndexOf("== dialog: featureResultDialog(Clone)")));
			Assert.Contains("GET /image/getavatar?id=2", events);
			Assert.DoesNotContain("== dialog", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheSalesRouletteSpinsToItsReward()
		{
			// Only the roulette is left, so its result dialog stays on Screen with the 50 peco
			// comment.
			var run = Without("feature_recipe", "raid_result", "feature_result").Run("Floor", Dish, "tap StartRoulette 100");
			Assert.Contains("== dialog: result(Clone)", run.Screen);
			Assert.Contains("Comment: 50 peco", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		/// <summary>
		/// Serve button of the gold dish row.
		/// </summary>
		const string RareDish = "tap SceneFloor/tableListManager/listPrefab(Clone)/serveRarePrefab(Clone) OnClickEvent";

		// The floor after a sale that spent the last stamina (the shipped settlement's answer), with a gold dish.
		static PlayerRun OutOfStamina()
		{
			var run = new PlayerRun();
			// Answers floor/sale with the shipped settlement answer, then sets stamina in user/get
			// from 10 to 0; Changed returns the same run, which is handed back.
			run.Answer("floor/sale", System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "floor/saleSettlement.json")));
			return run.Changed("user/get", "\"stamina\": 10,", "\"stamina\": 0,");
		}

		[Fact]
		public void ServingWithNoStaminaLeftBringsTheStaminaOutDialogInsteadOfASale()
		{
			// Tapping the gold dish with no stamina brings the stamina-out dialog and sends no
			// settlement.
			var run = OutOfStamina().Run("Floor", RareDish, "close");
			Assert.Contains("== dialog: staminaOutController(Clone)", run.Screen);
			Assert.DoesNotContain("GET /floor/saleSettlement", run.Output);
		}

		[Fact]
		public void AHeartRecoversTheStaminaAndTheFloorReloads()
		{
			var run = OutOfStamina().Run("Floor", RareDish, "close", "tap OnClickRecoverStamina Heart");
			// A heart recovery sends type=heart with num=1, floor/sale is requested again, and
			// afterwards stamina is no longer 0/10 and no dialog is left.
			string recovered = After(run.Output, "GET /timeshortening/staminarecover?type=heart&num=1");
			Assert.Contains("GET /floor/sale", recovered);
			Assert.DoesNotContain("stamina: 0/10", run.Screen);
			Assert.DoesNotContain("== dialog", run.Screen);
		}

		const string Row = "SceneFloor/tableListManager/listPrefab(Clone)/";

		[Fact]
		public void TablesAreAddedAndLevelledUpThroughTheirPopupsAndTheListReloads()
		{
			// The empty row opens the expand popup, confirmed with OnTableExpand; the free row's
			// OnDelayEvent opens the level-up popup, confirmed with OnTableLevelup.
			var run = new PlayerRun().Run("Floor", "tap " + Row + "emptyPrefab(Clone) OnClickEvent", "tap OnTableExpand",
				"tap " + Row + "freePrefab(Clone) OnDelayEvent", "tap OnTableLevelup");
			string added = After(run.Output, "GET /floor/addtable");
			// After the table is added, floor/sale reloads with peco at 800; after table 2 is
			// upgraded it reloads again and ends at 900.
			Assert.Contains("peco: 800", After(added, "GET /floor/sale"));
			string levelled = After(added, "GET /floor/upgrade?table_id=2");
			Assert.Contains("GET /floor/sale", levelled);
			Assert.Contains("peco: 900", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AddingAndUpgradingTablesAreShortenedWithDiamonds()
		{
			var run = new PlayerRun().Run("Floor", "tap " + Row + "addPrefab(Clone) OnClickEvent", "tap OnTableExpandShort",
				"tap " + Row + "upgradePrefab(Clone) OnClickEvent", "tap OnTableLevelupShort");
			// Both shortenings carry a diamond amount; ids 3 and 4 come from the tapped add and
			// upgrade rows, and the header ends at 5 diamonds.
			Assert.Contains("GET /timeshortening/tableadd?table_id=3&diamond=", run.Output);
			Assert.Contains("GET /timeshortening/tableupgrade?table_id=4&diamond=", run.Output);
			Assert.Contains("diamond: 5", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void ADishIsServedFromTheIceBoxInTheAmountChosen()
		{
			// Opens the ice box, picks its first recipe, taps a rate, selects 1 and fixes the
			// choice.
			var run = new PlayerRun().Run("Floor", "tap OnIceBoxShow", "tap SceneFloor/iceBoxDialogPrefab(Clone)/recipeViews[0] OnClickEvent",
				"tap SceneFloor/serveDialog(Clone)/_panel/rateViewPrefab(Clone)", "tap OnClickSeletNum 1", "tap OnClickFix");
			Assert.Contains("foodNum: 3個", run.Output);
			// The simulation first runs with num=3, the amount first shown, then with num=1 once 1
			// is selected; the serve then sends num=1 and the floor reloads.
			string chosen = After(run.Output, "GET /icebox/serveSimulate?food_id=101&rate=1&feature_rate=0&num=3");
			chosen = After(chosen, "GET /icebox/serveSimulate?food_id=101&rate=1&feature_rate=0&num=1");
			Assert.Contains("GET /floor/sale", After(chosen, "GET /icebox/serve?food_id=101&rate=1&feature_rate=0&num=1"));
			Assert.DoesNotContain("== dialog", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		// A gourmet writer on the floor: appearing (the confirm), or open with its time running out.
		static PlayerRun Raid(string status, string events)
		{
			// Reads the shipped settlement answer to build a floor/sale answer with a raid on the
			// floor.
			var run = new PlayerRun();
			string floor = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "floor/saleSettlement.json"));
			// Puts raid 7 with the given status at the front of first_view and replaces the
			// shipped no_stamina event with the given events.
			run.Answer("floor/sale", floor.Replace("\"first_view\": {", "\"first_view\": {\"raid\": {\"raid_id\": 7, \"status\": \"" + status
				+ "\", \"hp\": 100, \"damage\": 40, \"remainTime\": 5, \"loseMsg\": \"The writer left.\"},")
				.Replace("{\"no_stamina\": {\"consume_stamina\": 10}}", events));
			return run;
		}

		/// <summary>
		/// A raid_appear event whose message has a {0} slot and a time limit of 600; the test
		/// expects 600 seconds written in the slot as 10 minutes 00 seconds.
		/// </summary>
		const string RaidAppears = "{\"raid_appear\": {\"visitor\": {\"raid_id\": 7, \"nickname\": \"Writer\", \"raid_rank\": 1, "
			+ "\"press_name\": \"Gourmet Press\"}, \"appear_msg\": \"A writer came for {0}!\", \"time_limit\": 600, \"clear_count\": 0, "
			+ "\"rewards\": [{\"type\": \"peco\", \"num\": 100}, {\"type\": \"diamond\", \"num\": 1}]}}";

		[Fact]
		public void AGourmetWritersVisitIsConfirmedOpenedAndRewarded()
		{
			// Ok posts raid/open with raid_id 7, after which the reward dialog comes.
			var run = Raid("appear", RaidAppears).Run("Floor", "tap Ok");
			string open = After(run.Output, "AppearMsg: A writer came for 10分00秒!");
			open = After(open, "POST /raid/open");
			Assert.Contains("form: raid_id=7", open);
			Assert.Contains("== dialog: gwRewardDialog(Clone)", open);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void DecliningTheWritersVisitCancelsItAndTheFloorReloads()
		{
			// Cancel posts raid/cancel with raid_id 7 and reloads floor/sale; raid/open is never
			// posted.
			var run = Raid("appear", RaidAppears).Run("Floor", "tap Cancel");
			string cancelled = After(run.Output, "POST /raid/cancel");
			Assert.Contains("form: raid_id=7", cancelled);
			Assert.Contains("GET /floor/sale", cancelled);
			Assert.DoesNotContain("POST /raid/open", run.Output);
		}

		[Fact]
		public void TheWritersTimeRunningOutTellsTheServer()
		{
			// An open raid with remainTime 5 and no events: loading the Floor and doing nothing
			// ends with raid/timeover posted.
			var run = Raid("open", "{}").Run("Floor");
			Assert.Contains("POST /raid/timeover", run.Output);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AGachaFeverStartsOnTheNextSceneShowsItsTimeAndEndsWithTheServer()
		{
			// Cuts the fever time from 1800 to 90 in getCurrentFeverInfo, then lets 1800 frames
			// pass on the floor, enough for the label to count down and for gacha/isFever to
			// follow.
			var run = new PlayerRun().Changed("gacha/getCurrentFeverInfo", "\"feverTime\": 1800", "\"feverTime\": 90");
			run.Run("Top", From("scene Floor", "frames 1800"));
			string floor = After(run.Output, "GET /gacha/tryFeverStart");
			Assert.Contains("label: 料理ガチャのフィーバー中   0分", floor);
			Assert.Contains("GET /gacha/isFever", After(floor, "label: 料理ガチャのフィーバー中"));
			Assert.DoesNotContain("Exception", run.Output);
		}

		const string FriendsDish = "tap SceneFloorOther/Tables/listPrefab(Clone)/servePrefab(Clone) OnClickEvent";

		[Fact]
		public void EatingAtAFriendsFloorAsksTheServerThenGoesOnToTheNextRestaurant()
		{
			// Serves at 2002's floor, then LoadMyOhterScene moves on to the next restaurant, whose
			// user 2003 is loaded.
			var run = new PlayerRun().Run("Top", From("scene FloorOther Uid 2002", FriendsDish, "tap LoadMyOhterScene"));
			// Cuts Output at the eat request, so the loads checked next must follow it.
			string eaten = run.Output.Substring(run.Output.IndexOf("GET /eat?eat_to=2002&table_id=1"));
			Assert.Contains("GET /floor/load?uid=2002", eaten);
			Assert.Contains("GET /user/get?uid=2003", eaten);
			Assert.StartsWith("== scene: MyOther", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AFriendsFloorFeedsOnlyOnce()
		{
			var run = new PlayerRun().Run("Top", From("scene FloorOther Uid 2002", FriendsDish, FriendsDish));
			// Two serves but exactly one eat request; the second tap brings the uneatable alert.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Output, "GET /eat"));
			Assert.Contains("== dialog: alaetUneatableDialog", run.Screen);
		}
	}
}
