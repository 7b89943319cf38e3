/*
 * Each test starts the app through PlayerRun at a scene, replays tap commands, and checks two
 * things: the final screen dump in Screen, and the request log and other text in Output. The
 * checks cover the title, the terms gate, loading the player's data and the error-retry path.
 */
using Xunit;

namespace App.Tests
{
	public class BootTests
	{
		[Fact]
		public void TheTitleShowsTheAppVersion()
		{
			var run = new PlayerRun().Run("Top");
			Assert.StartsWith("== scene: Top", run.Screen);
			Assert.Contains("version: ver.1.0.0", run.Screen);
		}

		[Fact]
		public void GoShowsTheTermsWhileNothingIsAgreed()
		{
			var run = new PlayerRun().Run("Top", "tap Go");
			Assert.Contains("== dialog: termConfirmDialog(Clone)", run.Screen);
			// The terms dialog must block the user call, so no user request may appear before the
			// player agrees.
			Assert.DoesNotContain("GET /user/get", run.Output);
		}

		[Fact]
		public void AgreeingLoadsThePlayersDataAndGoesHome()
		{
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm");
			Assert.Contains("GET /master/food", run.Output);
			Assert.Contains("GET /user/get", run.Output);
			Assert.StartsWith("== scene: My", run.Screen);
			// The new player's 1000 peco is the starting balance that the room-unlock test later
			// expects to drop to 500.
			Assert.Contains("peco: 1000", run.Screen);
		}

		[Fact]
		public void AnErrorFromTheUserCallShowsTheErrorDialogAtEachRetryAndTheFatalOneAtTheThird()
		{
			var run = new PlayerRun();
			// Every user/get reply carries this error, so each retry fails the same way.
			run.Answer("user/get", "{\"error\": 100001, \"message\": \"The user could not be read.\"}");
			run.Run("Top", "tap Go", "tap AgreeTerm", "tap OnButtonClick", "tap OnButtonClick");
			// Splitting on the request line gives one piece more than the number of requests. The
			// 4 pieces expected here are the first call after AgreeTerm plus one per OnButtonClick
			// retry. tries[1] and tries[2] hold what followed the first two calls.
			string[] tries = run.Output.Split("GET /user/get");
			Assert.Equal(4, tries.Length);
			Assert.Contains("== dialog: ErrorDialog(Clone)", tries[1]);
			Assert.Contains("ErrorCode: 100001", tries[1]);
			Assert.Contains("== dialog: ErrorDialog(Clone)", tries[2]);
			Assert.StartsWith("== scene: Top", run.Screen);
			Assert.Contains("== dialog: FatalErrorDialog(Clone)", run.Screen);
			Assert.DoesNotContain("couldn't be started", run.Output);
		}

		[Fact]
		public void TheBootSceneLoadsTheVersionMastersAndGoesToTheFirstOpening()
		{
			var run = new PlayerRun().Run("App");
			Assert.Contains("GET /sync/index", run.Output);
			Assert.Contains("GET /maintenance/check", run.Output);
			Assert.StartsWith("== scene: FirstOpening", run.Screen);
		}
	}
}
