/*
 * Drives the kitchen screens end to end through PlayerRun, which plays a script of taps, scene
 * loads, flicks and closes from the "Top" scene. Server answers come from fixtures. Answer
 * replaces the answer for a path, and Changed is given a path, a text and its replacement. Each
 * test then checks the request lines and fields logged in Output and the state left in Screen.
 * Kitchen and After are shared helpers. The last two tests call the quest Step and TimeShortTable
 * directly.
 */
using System.Linq;
using App.Controller;
using App.Model.Master;
using App.Model.Quest;
using Xunit;

namespace App.Tests
{
	public class KitchenTests
	{
		// Home, then the kitchen with its help history closed.
		static string[] Kitchen(params string[] commands)
		{
			// The prefix comes first so that every test's own commands run with the help history
			// already dismissed by the trailing "close".
			return new[] { "tap Go", "tap AgreeTerm", "scene Kitchen", "close" }.Concat(commands).ToArray();
		}

		static string After(PlayerRun run, string text)
		{
			// Returns the output from the last occurrence of the text onward, so a check sees only
			// what happened after that point. If the text is missing, LastIndexOf gives -1 and
			// Substring throws, which fails the test.
			return run.Output.Substring(run.Output.LastIndexOf(text, System.StringComparison.Ordinal));
		}

		[Fact]
		public void TheKitchenShowsItsHelpersThanksThemAndSlidesToTheFloorAndBack()
		{
			// The two flicks go to the floor and back. Output therefore holds the floor request
			// while Screen ends on the kitchen. The thanks request names both helpers' uids.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene Kitchen", "tap OnClickThanksButton", "flick left", "flick right");
			Assert.Contains("GET /kitchen/helpHistory", run.Output);
			Assert.Contains("Helpers: 2 items", run.Output);
			Assert.Contains("nickname: Hanako", run.Output);
			Assert.Contains("GET /thanksLetter/send?uids=2002,2003", run.Output);
			Assert.Contains("GET /floor/sale", run.Output);
			Assert.StartsWith("== scene: Kitchen", run.Screen);
			Assert.Contains("Stoves: 6 items", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AFreeStoveCooksTheRecipeChosenByCategory()
		{
			// OnSelect 2 picks the category whose name is asserted below, and recipeViews[0] is
			// the first recipe listed in it.
			var run = new PlayerRun().Run("Top", Kitchen("tap freeStove(Clone) OnClickEvent", "tap OnChangeCategory SelectDialogController",
				"tap OnSelect 2", "tap recipeViews[0] OnClickEvent", "tap OnCooking", "tap Cancel"));
			Assert.Contains("SelectCategoryName: RecipeSelectDialog_Category_West", run.Output);
			Assert.Contains("Name: Gratin", run.Output);
			Assert.Contains("GET /kitchen/cook?stove_id=1&food_id=102", run.Output);
			// The run starts at 1000 peco, as the refused-cooking test shows, so cooking costs 40
			// and leaves 960.
			Assert.Contains("peco: 960", run.Screen);
			// The refused-cooking test takes "level: Lv 1" as the sign of a free stove, so its
			// absence here means the stove is now cooking.
			Assert.DoesNotContain("level: Lv 1", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AFoodInTheRequestOpensItsRecipeOnAFreeStove()
		{
			// The quoted "102" passes Foodid as a string, the same form a cooking Step puts in its
			// actionRequest further down.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene Kitchen Foodid \"102\"");
			Assert.Contains("GET /kitchen/getfreestove", run.Output);
			Assert.Contains("== dialog: recipeDetailDialog(Clone)", run.Screen);
			Assert.Contains("Name: Gratin", run.Screen);
		}

		[Fact]
		public void TheRecentOrderListsTheLastCookedRecipeFirst()
		{
			// Gratin (002) is cooking, Omelette (001) was cooked before it and more often.
			var run = new PlayerRun().Run("Top", Kitchen("tap freeStove(Clone) OnClickEvent", "tap OnChangeOrder SelectDialogController", "tap OnSelect 6"));
			// Carriage returns are stripped so the two-line match holds with either line ending.
			Assert.Contains("FoodNumber1: 002\n  FoodNumber2: 001", run.Screen.Replace("\r", ""));
			Assert.Contains("orderText: RecipeSelectDialog_Order_Recent", run.Screen);
		}

		[Fact]
		public void CookingThatTheServerRefusesShowsTheErrorAndTheStoveStaysFree()
		{
			var run = new PlayerRun();
			// Every kitchen/cook request gets this error body instead of the fixture.
			run.Answer("kitchen/cook", "{\"error\": 110201, \"message\": \"Not enough peco.\"}");
			run.Run("Top", Kitchen("tap freeStove(Clone) OnClickEvent", "tap recipeViews[0] OnClickEvent", "tap OnCooking", "tap Cancel"));
			Assert.Contains("== dialog: ErrorDialog(Clone)", run.Screen);
			Assert.Contains("ErrorCode: 110201", run.Screen);
			// The stove still shows as free and the peco balance is untouched, because the refused
			// cook changed nothing.
			Assert.Contains("level: Lv 1", run.Screen);
			Assert.Contains("peco: 1000", run.Screen);
		}

		[Fact]
		public void AFinishedDishIsServedAndTheChefLevelsUp()
		{
			// The "close" dismisses levelupDialog, so the screen ends on levelupResultDialog.
			var run = new PlayerRun().Run("Top", Kitchen("tap finishStove(Clone) OnClickEvent", "close"));
			Assert.Contains("GET /kitchen/serve?stove_id=2", run.Output);
			Assert.Contains("== dialog: levelupDialog(Clone)", run.Output);
			Assert.Contains("== dialog: levelupResultDialog(Clone)", run.Screen);
			Assert.Contains("Recipes: 2 items", run.Screen);
			Assert.Contains("Statuses: 2 items", run.Screen);
			// The order is checked exactly: two level labels, then the stove and table bonuses.
			Assert.Contains("levelLabel: 1\nlevelLabel: 1\ninfo: Stoves +1\ninfo: Tables +1", run.Screen.Replace("\r", ""));
			Assert.DoesNotContain("ErrorDialog", run.Screen);
			Assert.Contains("level: 2", run.Screen);
			// With an empty feature_list, serving never asks for the castle panel. The
			// castle-panel test below covers the opposite case.
			Assert.DoesNotContain("GET /castle/recipepanel", run.Output);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void ARecipeLevelupShowsItsGuideOnceAndTheServeEnds()
		{
			// Changed returns the run, so both edits to the serve answer chain before Run: the
			// recipe level-up flag turns true and chef_exp drops to 4.
			var run = new PlayerRun().Changed("kitchen/serve", "\"is_recipe_levelup\": false", "\"is_recipe_levelup\": true")
				.Changed("kitchen/serve", "chef_exp\": 100", "chef_exp\": 4");
			// The four OnNextStep taps walk the guide. Leaving to My and reloading the kitchen
			// then tests that a second serve does not show the guide again.
			run.Run("Top", Kitchen("tap finishStove(Clone) OnClickEvent", "tap OnNextStep", "tap OnNextStep", "tap OnNextStep", "tap OnNextStep",
				"scene My", "scene Kitchen", "close", "tap finishStove(Clone) OnClickEvent", "flick left"));
			Assert.Contains("== dialog: recipeDetailPrefab(Clone)", run.Output);
			// Only the output after the last serve request is searched, which is where a repeated
			// guide would appear.
			Assert.DoesNotContain("directiveTutorialPrefab", After(run, "GET /kitchen/serve"));
			Assert.StartsWith("== scene: Floor", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void ServingARecipeOfTheCastlePanelAsksForThePanelAgain()
		{
			var run = new PlayerRun();
			string loadall = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "master", "loadall.json"));
			// The empty feature list becomes one joined castle feature in its session term, and
			// this is what makes the serve request the panel.
			run.Answer("master/loadall", loadall.Replace("\"feature_list\": []",
				"\"feature_list\": [{\"status\": \"joined\", \"master\": {\"id\": 1, \"type\": \"castle\", \"term\": \"session\"}}]"));
			run.Run("Top", Kitchen("tap finishStove(Clone) OnClickEvent"));
			string served = After(run, "GET /kitchen/serve");
			Assert.Contains("GET /castle/recipepanel", served);
		}

		[Fact]
		public void ARecipeIsLearnedForPeco()
		{
			// The "dialog" command opens the recipe detail controller directly with FoodId 103,
			// skipping any taps.
			var run = new PlayerRun().Run("Top", Kitchen("dialog RecipeDetailDialogController FoodId 103", "tap OnLearn"));
			Assert.Contains("POST /recipe/learned", run.Output);
			Assert.Contains("food_id=103", run.Output);
			Assert.Contains("== dialog: recipeLearnDialog(Clone)", run.Screen);
			// Learning costs 400 of the starting 1000 peco.
			Assert.Contains("peco: 600", run.Screen);
		}

		[Fact]
		public void ARecipeSoldForCoinsIsNotBoughtWhenTheCoinsAreShort()
		{
			var run = new PlayerRun();
			// A zero bronze balance makes the coin purchase fail its local check, so no purchase
			// request is sent.
			run.Answer("starcoin/get", "{\"star_coin\": {\"bronze\": 0}}");
			run.Run("Shop", "scene StarShopRecipe StarShopId 2", "tap recipeViews[0] OnClickEvent", "tap OnPurchaseCoin");
			Assert.Contains("AlertText: Coin is not enough!", run.Screen);
			Assert.DoesNotContain("GET /starshop/purchase", run.Output);
		}

		[Fact]
		public void StovesAreAddedLevelledUpAndShortenedThroughTheirPopups()
		{
			// Each stove popup is reached through a different stove object: empty for expanding,
			// free via OnDelayEvent for levelling up, cooking for shortening.
			var run = new PlayerRun().Run("Top", Kitchen("tap emptyStove(Clone) OnClickEvent", "tap OnStoveExpand",
				"tap freeStove(Clone) OnDelayEvent", "tap OnStoveLevelup", "tap cookingStove(Clone) OnClickEvent", "tap OnStoveCookingShort"));
			Assert.Contains("GET /kitchen/addstove", run.Output);
			Assert.Contains("GET /kitchen/upgrade?stove_id=1", run.Output);
			// The diamond amount is left open and only the request's prefix is pinned.
			Assert.Contains("GET /timeshortening/cooking?stove_id=3&diamond=", run.Output);
			Assert.Contains("peco: 900", run.Screen);
			Assert.Contains("diamond: 21", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheIceBoxStoresAFinishedDishAndLevelsUp()
		{
			var run = new PlayerRun();
			run.Run("Top", Kitchen("tap OnIceBoxOpen", "tap finishStove(Clone) OnClickEvent", "tap buttonOpenLevelUpDialog OnPress true",
				"tap OnClickTryLevelUp", "tap OnIceBoxClose"));
			Assert.Contains("GET /icebox/getMaster", run.Output);
			// Both spaceNum values are only required to appear somewhere in the output, before and
			// after storing.
			Assert.Contains("spaceNum: 5", run.Output);
			Assert.Contains("GET /icebox/store?stove_id=2", run.Output);
			Assert.Contains("spaceNum: 1", run.Output);
			Assert.Contains("GET /icebox/tryLevelUp", run.Output);
			Assert.Contains("peco: 500", run.Screen);
			Assert.DoesNotContain("levelNum:", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void HelpingAFriendsStoveGivesPecoAndGoesOnToTheirHome()
		{
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene KitchenOther Uid 2002",
				"tap helpStove(Clone) OnClickEvent", "tap OnLoadMyOhterScene");
			Assert.Contains("GET /user/get?uid=2002", run.Output);
			Assert.Contains("GET /help/do?help_to=2002&stove_ids=1", run.Output);
			// The balance is read from the output after the help request, which is where the
			// reward shows.
			Assert.Contains("peco: 1010", After(run, "GET /help/do"));
			Assert.StartsWith("== scene: MyOther", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AQuestStepToCookHandsTheKitchenItsFood()
		{
			var step = new Step { type = "cooking", target_id = 102 };
			// A cooking step uses only its target_id here, so both id lists are passed as null.
			step.setStepParam(null, null);
			Assert.Equal("Kitchen", step.actionScene);
			Assert.Equal("102", step.actionRequest.Get<string>("Foodid"));
			// The food goes into actionRequest twice, as a string under Foodid and as an int under
			// FoodId.
			Assert.Equal(102, step.actionRequest.Get<int>("FoodId"));
		}

		[Theory]
		[InlineData(0, -1)]
		[InlineData(30, 1)]
		[InlineData(6000, 80)]
		public void TheDiamondsToShortenFollowTheRangeOfTheRemainingMinutes(int seconds, int diamonds)
		{
			// Two range bounds and two rate rows. The cases pin 0 seconds to -1, 30 seconds to 1
			// and 6000 seconds (100 minutes) to 80.
			var table = new TimeShortTable {
				range_table = new System.Collections.Generic.List<int> { 0, 60 },
				rate_table = new System.Collections.Generic.List<RateTable> { new RateTable { a = 1, b = 0, n = 1 }, new RateTable { a = 0.5m, b = 30, n = 1 } },
			};
			Assert.Equal(diamonds, table.RequiredDiamond(seconds));
		}
	}
}
