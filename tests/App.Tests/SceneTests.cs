/*
 * Runs the player from a named scene through scripted commands and checks the printed screens: a
 * parentless dialog opened in the debug scene, and a walk from the title through home to the
 * kitchen and back.
 */
using Xunit;

namespace App.Tests
{
	public class SceneTests
	{
		[Fact]
		public void ADialogOpenedWithNoParentOpensInTheScenesUIRoot()
		{
			var run = new PlayerRun().Run("DebugTool", "dialog StatusDialogController Uid 1001");
			Assert.StartsWith("== scene: DebugTool", run.Screen);
			Assert.Contains("== dialog: StatusDialogController(Clone)", run.Screen);
			Assert.Contains("MaxFriendsNumber: 30", run.Screen);
		}

		[Fact]
		public void HomeGoesToTheKitchenAndBack()
		{
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene Kitchen", "scene My");
			// Cutting at the kitchen header keeps home's title out of the kitchen checks.
			string kitchen = run.Output.Substring(run.Output.IndexOf("== scene: Kitchen", System.StringComparison.Ordinal));
			Assert.Contains("GET /kitchen/load", run.Output);
			Assert.Contains("Stoves: 6 items", kitchen);
			Assert.Contains("title: Header_Navi_Title_Kitchen", kitchen);
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.Contains("title: Player", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}
	}
}
