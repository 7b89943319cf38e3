/*
 * Drives a scripted player through the tutorial scenes and checks the logged requests, the
 * analytics events and the screen left at the end. Each test builds a PlayerRun, may rewrite its
 * canned user answer so the player is mid-tutorial, and then runs a command list from Top that
 * always starts with the Home taps. Assertions search the whole Output log, or only the part after
 * a marker found by After, and the final Screen.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace App.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// Every run taps these first from Top; From puts them ahead of each test's own commands,
		/// so tests list only their own steps.
		/// </summary>
		static readonly string[] Home = { "tap Go", "tap AgreeTerm" };

		static string[] From(params string[] commands)
		{
			return Home.Concat(commands).ToArray();
		}

		// A new player: the own user not yet open, at the tutorial's step.
		static PlayerRun New(string step = "term")
		{
			var run = new PlayerRun();
			string user = File.ReadAllText(Path.Combine(run.DataDir, "data", "user", "get.json"));
			// Swaps the stock user's open status and end step for tutorial and the given step.
			// Replace needs the exact JSON spacing, so a file with different spacing would leave
			// the user unchanged.
			run.Answer("user/get", user.Replace("\"status\": \"open\"", "\"status\": \"tutorial\"").Replace("\"tutorial_step\": \"end\"", "\"tutorial_step\": \"" + step + "\""));
			return run;
		}

		static string After(PlayerRun run, string text)
		{
			// Returns the output from the first match onward. When the text is absent, IndexOf
			// gives -1 and Substring throws, which fails the test.
			return run.Output.Substring(run.Output.IndexOf(text, StringComparison.Ordinal));
		}

		[Fact]
		public void AFirstRunResumesAtTheSceneOfItsProgressAndDownloads()
		{
			// With no extra taps the run stays in the prologue, after the load step and a download
			// list ending with zero remaining have been logged.
			var run = New().Run("Top", Home);
			Assert.Contains("GET /tutorial/progress", run.Output);
			Assert.Contains("GET /tutorial/stepdone?tutorial=load", run.Output);
			Assert.Contains("DownloadBackgroundAssetFileList Remain 0 ", run.Output);
			Assert.StartsWith("== scene: Tutorial_Prologue", run.Screen);
			Assert.Contains("00: Tutorial_Prologue_Story", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheProloguesLastTapMakesThePlayer()
		{
			var run = New().Run("Top", From("tap OnNext"));
			Assert.Contains("GET /tutorial/loadavatar", run.Output);
			Assert.Contains("GET /tutorial/backgroundfilelist", run.Output);
			Assert.StartsWith("== scene: Tutorial_Initialize", run.Screen);
		}

		[Fact]
		public void ThePlayerIsMadePanelByPanelThenGoesHome()
		{
			// GoToPrevios steps back once from the profile input, and "OnClick true" accepts the
			// confirm dialog before the nickname is checked and saved.
			var run = New().Run("Top", From("tap OnNext", "tap GoToNext", "tap FadeToNext", "tap GoToPrevios", "tap GoToNext",
				"set nicknameLabel Chef", "tap OnClickProfileSaveButton", "tap OnClick true",
				"tap SceneTutorial_Initialize/panelList[3] OnNext", "tap OnClickInteriorThum 1", "tap OnClickInteriorSaveButton",
				"tap OnClickGenderThum 0", "tap GoToNext", "tap OnClickAvatarThum 1", "tap GoToNext", "tap OnClickHairThum 1", "tap GoToNext",
				"tap OnClickCordeThum 1", "tap GoToNext", "tap OnClickAvatarSaveButton", "close", "tap GoToNext"));
			// Collects the event names by cutting the 17-character prefix "Analytics event: " from
			// each output line.
			string[] left = run.Output.Split('\n').Where(l => l.StartsWith("Analytics event: ")).Select(l => l.Substring(17).Trim()).ToArray();
			// The panels left in order, the letter's twice (back from the profile's input).
			Assert.Equal(new[] { "paowi5", "5upphv", "5upphv", "pnc8jw", "y3zvlw", "c7pd7c", "fzgyeq", "1091ej", "ebgh78", "fbyi3r", "1s38xm", "dwnnto" }, left);
			Assert.Contains("GET /tutorial/checkinput?nickname=Chef", run.Output);
			Assert.Contains("GET /tutorial/saveinput?nickname=Chef", run.Output);
			Assert.Contains("letterText: Chef", run.Output);
			Assert.Contains("GET /tutorial/saveinterior?room_id=2", run.Output);
			// The thumbs tapped with index 1 come out as ids of 2, and gender thumb 0 comes out as
			// female.
			Assert.Contains("GET /tutorial/saveavatar?face_id=2&hair_id=2&dress_id=2&gender=female", run.Output);
			// The user is read again only after the avatar is saved.
			Assert.Contains("GET /user/get", After(run, "GET /tutorial/saveavatar"));
			Assert.Contains("== dialog: effectController", run.Output);
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("input", "letterText: Player")]
		[InlineData("interior", "Analytics event: fzgyeq")]
		[InlineData("avatar", "== dialog: effectController")]
		public void ARestartResumesAtThePanelOfTheSavedStep(string step, string shown)
		{
			// The run starts at the saved step, so the first panel's event is never logged. The
			// expected text is searched for only after the initialize scene opens.
			var run = New(step).Run("Top", From("tap OnNext", "tap GoToNext"));
			Assert.Contains(shown, After(run, "== scene: Tutorial_Initialize"));
			Assert.DoesNotContain("Analytics event: paowi5", run.Output);
		}

		[Fact]
		public void ANicknameTheServerRefusesShowsTheMessageAndStaysOnTheInput()
		{
			// A refused nickname must leave the error dialog up, with no save request and no move
			// to the next panel.
			var run = New().Run("Top", From("tap OnNext", "tap GoToNext", "tap GoToNext", "set nicknameLabel Admin", "tap OnClickProfileSaveButton",
				"tap OnClick true"));
			Assert.Contains("GET /tutorial/checkinput?nickname=Admin", run.Output);
			Assert.Contains("== dialog: errorDialog", run.Screen);
			Assert.DoesNotContain("GET /tutorial/saveinput", run.Output);
			Assert.DoesNotContain("Analytics event: pnc8jw", run.Output);
		}

		// The input's placeholder counts as none.
		[Theory]
		[InlineData("Tutorial_Initialize_Inputform_Textarea1")]
		[InlineData("Chef_of_the_house")]
		public void AnEmptyOrLongNicknameIsRefusedBeforeAsking(string nickname)
		{
			// The placeholder counts as empty, and the second name has 17 characters. Both are
			// refused locally, so neither a confirm dialog nor a checkinput request appears.
			var run = New().Run("Top", From("tap OnNext", "tap GoToNext", "tap GoToNext", "set nicknameLabel " + nickname, "tap OnClickProfileSaveButton"));
			Assert.Contains("== dialog: errorDialog", run.Screen);
			Assert.DoesNotContain("== dialog: confirmDialog", run.Output);
			Assert.DoesNotContain("GET /tutorial/checkinput", run.Output);
		}

		[Fact]
		public void TheGuideReportsItsStepWalksInAndWaitsForTheNextTap()
		{
			// Without New the stock user is kept. Tapping steps[1] moves the guide from step 1 to
			// step 2 of 2.
			var run = new PlayerRun().Run("Top", From("scene Tutorial_Dx_Guide", "tap SceneTutorial_Dx_Guide/steps[1]"));
			Assert.Contains("GET /avatar/npc?id=1", run.Output);
			Assert.Contains("GET /tutorial/stepdone?tutorial=guide", run.Output);
			Assert.Contains("tutorial step 2 of 2", After(run, "tutorial step 1 of 2"));
			Assert.Contains("Nickname: Player", run.Screen);
			Assert.StartsWith("== scene: Tutorial_Dx_Guide", run.Screen);
		}

		[Theory]
		[InlineData("Tutorial_Dx_Kitchen1", "cook", null)]
		[InlineData("Tutorial_Dx_Floor1", "recipe", "label: 8")]
		[InlineData("Tutorial_Dx_Qb_Floor", null, "label: 4")]
		[InlineData("Tutorial_Dx_Qb_My1", "qb_my_1", null)]
		[InlineData("Tutorial_Gacha", null, "GachaList: 2 items")]
		public void AStepSceneReportsItsStepAndEndsWhereTheCodeNamesNoNextScene(string scene, string step, string shown)
		{
			// A null step skips the stepdone check, and a null shown falls back to the single-step
			// counter text.
			var run = new PlayerRun().Run("Top", From("scene " + scene, "tap Scene" + scene + "/steps[0]"));
			if (step != null) {
				Assert.Contains("GET /tutorial/stepdone?tutorial=" + step, run.Output);
			}
			Assert.Contains(shown ?? "tutorial step 1 of 1", run.Output);
			Assert.StartsWith("== scene: " + scene, run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheEndOpensTheRestaurantWithTheServersValuesAfterTheDownloads()
		{
			// Entering the download scene alone leads to My. The peco and level shown there are
			// the server's values.
			var run = new PlayerRun().Run("Top", From("scene Tutorial_Dx_Download"));
			Assert.Contains("GET /user/recipe", After(run, "GET /tutorial/open"));
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.Contains("peco: 1500", run.Screen);
			Assert.Contains("level: 2", run.Screen);
		}

		[Fact]
		public void TheLastStepOfTheQuestBoardOpensTheRestaurantWhenTheDownloadsAreDone()
		{
			// The quest board's last step opens the restaurant without passing through the
			// download scene.
			var run = new PlayerRun().Run("Top", From("scene Tutorial_Dx_Qb_My2", "tap OnDisableAndNextStep SceneTutorial_Dx_Qb_My2/steps[0]"));
			Assert.Contains("GET /tutorial/stepdone?tutorial=qb_my_2", run.Output);
			Assert.Contains("GET /user/recipe", After(run, "GET /tutorial/open"));
			Assert.DoesNotContain("Tutorial_Dx_Download", run.Output);
		}

		[Fact]
		public void AStepSceneOpensAtItsFirstStepAfterAnother()
		{
			// The guide's step count does not carry over, so the next step scene starts again at
			// step 1 of 1.
			var run = new PlayerRun().Run("Top", From("scene Tutorial_Dx_Guide", "tap SceneTutorial_Dx_Guide/steps[1]", "scene Tutorial_My1"));
			Assert.Contains("tutorial step 1 of 1", After(run, "== scene: Tutorial_Dx_Guide"));
		}

		[Fact]
		public void AfterOpeningTheNextUserRequestReadsTheUser()
		{
			var run = new PlayerRun().Run("Top", From("scene Tutorial_My3", "tap SceneTutorial_My3/steps[0]", "scene Tutorial_Kitchen1"));
			// After opening, the next user request must be user/get and not user/simplestatus.
			string after = After(run, "GET /tutorial/open");
			Assert.Contains("GET /user/get", after);
			Assert.DoesNotContain("GET /user/simplestatus", after);
		}
	}
}
