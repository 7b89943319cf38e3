using Xunit;

namespace App.Tests
{
	public class FloorTests
	{
		static readonly string[] Home = { "tap Go", "tap AgreeTerm" };

		const string Dish = "tap SceneFloor/tableListManager/listPrefab(Clone)/servePrefab(Clone) OnClickEvent";

		static string[] From(params string[] commands)
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Home, commands));
		}

		// The run's answer at the path, with a part of the shipped one replaced.
		static PlayerRun Changed(PlayerRun run, string path, string part, string by)
		{
			string file = System.IO.Path.Combine(run.DataDir, "data", path + ".json");
			Assert.Contains(part, System.IO.File.ReadAllText(file));
			run.Answer(path, System.IO.File.ReadAllText(file).Replace(part, by));
			return run;
		}

		static string After(string output, string text)
		{
			Assert.Contains(text, output);
			return output.Substring(output.IndexOf(text));
		}

		[Fact]
		public void TheFloorOpensWithItsTablesAndGoesBackHome()
		{
			var run = new PlayerRun().Run("Top", From("scene Floor", "scene My"));
			string floor = run.Output.Substring(run.Output.IndexOf("== scene: Floor"));
			Assert.Contains("GET /floor/sale", run.Output);
			Assert.Contains("title: Header_Navi_Title_Floor", floor);
			Assert.Contains("LvLabel: LV 1", floor);
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void ServingADishSettlesTheSaleAndTheSatisfiedVisitorMakesWayForTheNext()
		{
			var run = Changed(new PlayerRun(), "floor/sale", "\"roulette\"", "\"none\"").Run("Floor", Dish);
			string served = After(run.Output, "GET /floor/saleSettlement?sale_cnt=0");
			Assert.Contains("GET /image/getavatar?id=2", served);
			Assert.Contains("peco: 1030", run.Screen);
			Assert.Contains("exp: 10/100", run.Screen);
			Assert.Contains("stamina: 0/10", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheSalesRouletteSpinsToItsRewardBeforeTheVisitorLeaves()
		{
			var run = new PlayerRun().Run("Floor", Dish, "tap StartRoulette 100", "close");
			string spun = After(run.Output, "== dialog: result(Clone)");
			Assert.Contains("Comment: 50 peco", spun);
			Assert.DoesNotContain("GET /image/getavatar?id=2", run.Output.Substring(0, run.Output.IndexOf("== dialog: result(Clone)")));
			Assert.Contains("GET /image/getavatar?id=2", spun);
			Assert.DoesNotContain("Exception", run.Output);
		}

		// The floor after a sale that spent the last stamina (the shipped settlement's answer).
		static PlayerRun OutOfStamina()
		{
			var run = new PlayerRun();
			run.Answer("floor/sale", System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "floor/saleSettlement.json")));
			return Changed(run, "user/get", "\"stamina\": 10,", "\"stamina\": 0,");
		}

		[Fact]
		public void ServingWithNoStaminaLeftBringsTheStaminaOutDialogInsteadOfASale()
		{
			var run = OutOfStamina().Run("Floor", Dish, "close");
			Assert.Contains("== dialog: staminaOutController(Clone)", run.Screen);
			Assert.DoesNotContain("GET /floor/saleSettlement", run.Output);
		}

		[Fact]
		public void AHeartRecoversTheStaminaAndTheFloorReloads()
		{
			var run = OutOfStamina().Run("Floor", Dish, "close", "tap OnClickRecoverStamina Heart");
			string recovered = After(run.Output, "GET /timeshortening/staminarecover?type=heart&num=1");
			Assert.Contains("GET /floor/sale", recovered);
			Assert.DoesNotContain("stamina: 0/10", run.Screen);
			Assert.DoesNotContain("== dialog", run.Screen);
		}

		[Fact]
		public void AGachaFeverStartsOnTheNextSceneShowsItsTimeAndEndsWithTheServer()
		{
			var run = Changed(new PlayerRun(), "gacha/getCurrentFeverInfo", "\"feverTime\": 20", "\"feverTime\": 90");
			run.Run("Top", From("scene Floor", "frames 1800"));
			string floor = After(run.Output, "GET /gacha/tryFeverStart");
			Assert.Contains("label: Gacha fever   0分", floor);
			Assert.Contains("GET /gacha/isFever", floor.Substring(floor.IndexOf("label: Gacha fever")));
			Assert.DoesNotContain("Exception", run.Output);
		}

		const string FriendsDish = "tap SceneFloorOther/Tables/listPrefab(Clone)/servePrefab(Clone) OnClickEvent";

		[Fact]
		public void EatingAtAFriendsFloorAsksTheServerThenGoesOnToTheNextRestaurant()
		{
			var run = new PlayerRun().Run("Top", From("scene FloorOther Uid 2002", FriendsDish, "tap LoadMyOhterScene"));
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
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Output, "GET /eat"));
			Assert.Contains("== dialog: alaetUneatableDialog", run.Screen);
		}
	}
}
