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
	}
}
