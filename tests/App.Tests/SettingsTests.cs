/*
 * Drives the setting menu, its dialogs and the title's account paths through player runs, then
 * checks the logged requests and the printed screens. Menu goes through Home: the title's two taps
 * reach home, and then the menu scene loads before the test's own commands. The assertions treat
 * Output as everything logged and Screen as the last screen, so a value that was shown and then
 * closed is looked for in Output. Calling Run again on the same instance starts over from the
 * named scene but keeps what earlier runs saved.
 */
using System.Linq;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// Settings and support: the setting menu and its dialogs, the support pages, the title's account paths.
	/// </summary>
	public class SettingsTests
	{
		/// <summary>
		/// Path to a notice row's flick switch, tapped with OnFlickPress.
		/// </summary>
		const string Notices = "SettingNoticeController(Clone)/listView/CellContainer/CellPrefab(Clone)/dragFlickView";
		const string Faqs = "FaqController(Clone)/FaqListView/faqItemPrefab(Clone)";

		// From the title to home, then the commands.
		static PlayerRun Home(params string[] commands)
		{
			// The two title taps come first so that every command runs from home, signed in.
			return new PlayerRun().Run("Top", new[] { "tap Go", "tap AgreeTerm" }.Concat(commands).ToArray());
		}

		static PlayerRun Menu(params string[] commands)
		{
			return Home(new[] { "scene SettingMenu" }.Concat(commands).ToArray());
		}

		[Fact]
		public void TheSettingMenuLoadsThroughTheSceneManagerAndGoesBackHome()
		{
			var run = Home("scene SettingMenu", "scene My");
			Assert.Contains("GET /setting/checkexamination", run.Output);
			Assert.Contains("== scene: SettingMenu", run.Output);
			Assert.Contains("title: Header_Navi_Title_Setting", run.Output);
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void ASliderChangesItsVolumeAndTheNextStartKeepsIt()
		{
			// A slider value of 0.456 shows as 46: it is scaled by 100 and rounded, so 45.6
			// becomes 46.
			var run = Menu("dialog SettingAudioController", "set bgmSlider 0.456", "tap OnBGMSliderChange", "close");
			Assert.Contains("BGMInput: 46", run.Output);
			// The restarted run still reads 46, while the untouched SE slider reads 100.
			run.Run("Top", "tap Go", "tap AgreeTerm", "scene SettingMenu", "dialog SettingAudioController");
			Assert.Contains("BGMInput: 46", run.Screen);
			Assert.Contains("SEInput: 100", run.Screen);
		}

		[Fact]
		public void TheProfileOpenedByTheMenusActionSavesAndShowsTheNewValues()
		{
			// The menu scene's Action argument opens the profile dialog, so no dialog command is
			// needed.
			var run = Home("scene SettingMenu Action ProfileOpen", "set inputProfile よろしくお願いします", "set inputLikeColor 赤色",
				"set inputLikeRecipe カレー", "tap OnUpdateProfile");
			Assert.Contains("POST /setting/save", run.Output);
			Assert.Contains("profile=よろしくお願いします like_color=赤色 like_recipe=カレー", run.Output);
			Assert.Contains("  Profile: よろしくお願いします", run.Screen);
			Assert.Contains("  CanUpdate: False", run.Screen);
			Assert.Contains("AlertText: SettingMenuScene_SettingProfileController_AlertSuccess", run.Screen);
		}

		/// <summary>
		/// Each row breaks one rule: a three-character profile, a profile of spaces only (which
		/// gets the empty alert), and a one-character colour.
		/// </summary>
		[Theory]
		[InlineData("abc", "赤色", "4 60")]
		[InlineData("   ", "赤色", "SettingMenuScene_SettingProfileController_AlertEmpty")]
		[InlineData("よろしくお願いします", "赤", "2 20")]
		public void AProfileThatBreaksALengthRuleIsRefusedBeforeAnythingIsSent(string profile, string color, string alert)
		{
			var run = Menu("dialog SettingProfileController", "set inputProfile " + profile, "set inputLikeColor " + color,
				"set inputLikeRecipe カレー", "tap OnUpdateProfile");
			Assert.Contains("AlertText: " + alert, run.Screen);
			// The absence of a save request in the log shows that the check runs before anything
			// is sent.
			Assert.DoesNotContain("POST /setting/save", run.Output);
		}

		[Fact]
		public void APushSwitchOnTheTimeTabIsSavedWithTheOthers()
		{
			// OnSwitchTab narrows the list from 10 rows to 4; the flick there changes a time slot,
			// and one save sends the slot flags together with the kind flags.
			var run = Menu("dialog SettingNoticeController", "tap OnSwitchTab", "tap " + Notices + " OnFlickPress true", "tap OnClickSave");
			Assert.Contains("GET /setting/load", run.Output);
			Assert.Contains("NoticeList: 10 items", run.Output);
			Assert.Contains("NoticeList: 4 items", run.Screen);
			Assert.Contains("\"push_tz_morning\":0,\"push_tz_daytime\":1", run.Output);
			Assert.Contains("\"push_bbs\":1", run.Output);
			Assert.Contains("AlertText: Common_Dialog_Alert_SaveDone", run.Screen);
		}

		[Fact]
		public void AKindSwitchAsksForPushesFirstAndNotAgainTheDayItWasDeclined()
		{
			// Cancel declines the push request, so the second flick must not ask again: exactly
			// one confirm line is logged.
			var run = Menu("dialog SettingNoticeController", "tap " + Notices + " OnFlickPress true", "tap Cancel",
				"tap " + Notices + " OnFlickPress true");
			Assert.Single(run.Output.Split('\n'), l => l.StartsWith("confirmText: Push_Confirm_Text_Setting"));
			Assert.DoesNotContain("pushConfirmDialog", run.Screen);
		}

		[Theory]
		[InlineData("GIFT0001", "Success")]
		[InlineData("GIFT0002", "Redeem")]
		[InlineData("GIFT0003", "Accepted")]
		[InlineData("GIFT0004", "Expiration")]
		[InlineData("NOSUCH", "Invalid")]
		public void ASerialCodeShowsTheAlertOfItsStatus(string code, string alert)
		{
			var run = Menu("dialog SerialCodeDialogController", "set inputText " + code, "tap OnClickSendButton");
			// The code is posted as form data, with the session in the query.
			Assert.Contains("POST /serialcodedx?format=json&_pf=android&_ss=s-0001 form: code=" + code, run.Output);
			Assert.Contains("AlertText: SettingMenuScene_SerialCodeDialog_Alert_" + alert, run.Screen);
		}

		[Fact]
		public void AnInviteCodeIsReceivedAndAWrongOneShowsTheServersMessage()
		{
			// The wrong code's server message is closed before the second try, so it is looked for
			// in Output.
			var run = Menu("dialog SettingInviteCodeDialogController", "set input NOPE", "tap OnSend", "close", "set input DEF456", "tap OnSend");
			Assert.Contains("AlertText: 招待コードが正しくありません。", run.Output);
			Assert.Contains("POST /campaign/invite/receive?format=json&_pf=android&_ss=s-0001 form: invite_code=DEF456", run.Output);
			Assert.Contains("AlertText: SettingMenuScene_InviteCodeDialog_Alert_Success", run.Screen);
		}

		[Fact]
		public void AnIssuedTransferCodeTakesTheAccountOverOnTheTitle()
		{
			var run = Menu("dialog SettingInheritController", "set password secret12", "tap OnIssueCode");
			Assert.Contains("POST /v1/inheritcodes/create form: session_id=s-0001 password=secret12", run.Output);
			Assert.Contains("code: K7Q2M9X4PA", run.Screen);
			Assert.Contains("password: secret12", run.Screen);

			// A second run from the title takes the account over with the issued code and
			// password.
			run.Run("Top", "tap Inherit", "set codeInput K7Q2M9X4PA", "set passwordInput secret12", "tap OnSubmit");
			Assert.Contains("code=K7Q2M9X4PA password=secret12", run.Output);
			string login = "POST /user/login?format=json&_pf=android form: guid=g-0002 session_id=s-0002";
			Assert.Contains(login, run.Output);
			// The migration state is asked for only with the new account's session.
			Assert.True(run.Output.IndexOf(login) < run.Output.IndexOf("GET /migration/get?format=json&_pf=android&_ss=s-0002"));
			Assert.Contains("== dialog: termConfirmDialog(Clone)", run.Screen);
		}

		[Theory]
		[InlineData("ab")]
		[InlineData("secret-12")]
		public void ATransferPasswordOutsideItsRuleIsRefused(string password)
		{
			// One password has two characters and the other has a hyphen; both get the same alert
			// on the keyboard's enter.
			var run = Menu("dialog SettingInheritController", "set password " + password, "tap OnKeyboardEnter");
			Assert.Contains("AlertText: SettingMenuScene_InheritDialog_Alert_Password", run.Screen);
		}

		[Fact]
		public void AnOldAppAccountMovesItsDataOver()
		{
			// OnMigration chooses to move the old data; Left and AgreeTerm get through the dialogs
			// that follow.
			var run = new PlayerRun().Run("Top", "tap Inherit", "set codeInput R3OLDCODE1", "set passwordInput secret12", "tap OnSubmit",
				"tap OnMigration", "tap Left", "tap AgreeTerm");
			Assert.Contains("chefName: TopScene_MigrationDialog_UserStatus_ChefNameむかしのシェフ", run.Output);
			Assert.Contains("有料ダイヤ数 : 120個", run.Output);
			Assert.Contains("GET /migration/process", run.Output);
			Assert.Contains("== dialog: MigrationFinish(Clone)", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AnOldAppAccountMayStartANewGame()
		{
			// OnNewGame takes the other branch: the account is reset, the run returns to the
			// title, and the migration process is never requested.
			var run = new PlayerRun().Run("Top", "tap Inherit", "set codeInput R3OLDCODE1", "set passwordInput secret12", "tap OnSubmit",
				"tap OnNewGame", "tap Left", "tap Left", "tap AgreeTerm");
			Assert.Contains("GET /user/reset", run.Output);
			Assert.DoesNotContain("GET /migration/process", run.Output);
			Assert.StartsWith("== scene: Top", run.Screen);
		}

		[Fact]
		public void LinkingAnSnsShowsTheGamesAlertWhenNobodyIsSignedIn()
		{
			var run = Menu("dialog SettingAppConnectController", "tap OnToggleTwitter");
			Assert.Contains("twitterStatus: Common_Label_NotConnected", run.Output);
			Assert.Contains("AlertText: twitter", run.Screen);
		}

		[Fact]
		public void ReloadingResourcesDownloadsThemWithTheBarToItsEnd()
		{
			// Progress is looked for in Output because the screen ends on the success alert.
			var run = Menu("dialog SettingReloadController", "tap OnReload", "close");
			Assert.Contains("GET /image/getthumb?id=1", run.Output);
			Assert.Contains("GET /image/getthumb?id=2", run.Output);
			Assert.Contains("LoadingRateText: 100%", run.Output);
			Assert.Contains("AlertText: SettingMenuScene_ReloadDialog_Alert_Success", run.Screen);
		}

		[Fact]
		public void TheDiamondBreakdownShowsPaidAndFree()
		{
			var run = Menu("dialog ConfirmDiamondDialogController");
			Assert.Contains("GET /user/getDiamondCurrencies", run.Output);
			Assert.Contains("  PaidCurrency: 100", run.Screen);
			Assert.Contains("  FreeCurrency: 50", run.Screen);
		}

		[Fact]
		public void TheFaqLeadsToItsChildrenDetailsAndTerms()
		{
			// The taps go from a row to its children and into a child's detail, back with Return,
			// straight to entry 80003 with LoadToDetail, and on to the row that loads the use
			// policy.
			var run = Menu("dialog FaqController", "tap " + Faqs + " OnClickDetailButton", "tap " + Faqs + "#2 OnClickDetailButton", "close",
				"tap Return", "tap LoadToDetail 80003", "close", "tap " + Faqs + "#2 OnClickDetailButton");
			Assert.Contains("GET /faq/children?parent=80000", run.Output);
			Assert.Contains("  Title: データを引き継ぐには", run.Output);
			Assert.Contains("  Title: ダイヤについて", run.Output);
			Assert.Contains("GET /v1/agreements/usepolicy", run.Output);
			Assert.Contains("view: 第1条（適用）", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void AnInquiryCategoryOpensTheMailer()
		{
			// RequestMail opens the mail app with the category as a percent-encoded subject.
			var run = Menu("dialog FaqController", "tap " + Faqs + "#4 OnClickDetailButton", "tap RequestMail bug");
			Assert.Contains("GET /inquiry", run.Output);
			Assert.Contains("Application.OpenURL: mailto:support@contact.example?subject=%E4%B8%8D%E5%85%B7", run.Output);
		}

		[Fact]
		public void AWebPageOpensInTheWebViewUntilItsDialogCloses()
		{
			// The relative link is resolved against the local server, whose port varies, hence the
			// pattern.
			var run = Menu("dialog WebPageRinkDialogController Message お知らせ ButtonName 詳しく LinkUrl /webview/info",
				"tap WebPageRinkDialogController(Clone)/linkButton", "tap CloseDialog");
			Assert.Matches("WebView cannot show http://127.0.0.1:[0-9]+/webview/info", run.Output);
			Assert.Contains("message: お知らせ", run.Screen);
			// After CloseDialog, exactly one dialog header is left on the last screen.
			Assert.Single(run.Screen.Split('\n'), l => l.StartsWith("== dialog:"));
		}

		[Fact]
		public void AMaintenanceAnswerShowsTheServersMessageAndReloadGoesToTheTitle()
		{
			// GIFT0503 is answered with maintenance, which switches scenes and shows the server's
			// message; OnAppReload returns to the title.
			var run = Menu("dialog SerialCodeDialogController", "set inputText GIFT0503", "tap OnClickSendButton", "tap OnAppReload");
			// Cutting at the maintenance scene keeps the menu's earlier screens out of these
			// checks.
			string maintenance = run.Output.Substring(run.Output.IndexOf("== scene: Maintenance"));
			Assert.Contains("== dialog: maintenanceDialog", maintenance);
			Assert.Contains("message: ただいまメンテナンス中です。", maintenance);
			Assert.StartsWith("== scene: Top", run.Screen);
		}
	}
}
