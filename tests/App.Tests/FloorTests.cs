using Xunit;

namespace App.Tests
{
	public class FloorTests
	{
		static readonly string[] Home = { "tap Go", "tap AgreeTerm" };

		static string[] From(params string[] commands)
		{
			return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(Home, commands));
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
