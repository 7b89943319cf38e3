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
	}
}
