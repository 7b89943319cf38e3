/*
 * Drives the Player through its home scene as a new user would, each test starting a PlayerRun,
 * sometimes replacing one server answer first, then sending taps, closes and scene or dialog
 * commands on its input. Assertions search the combined output, where screens and the server's
 * request log appear in the order they occur, so InOrder checks sequence and Screen checks only
 * what the last scene printed. RunHome prefixes the commands that pass the title, the terms and
 * the six startup dialogs, so tests that must stop earlier or that change the startup answers
 * build their command list by hand.
 */
using System;
using System.Linq;
using Xunit;

namespace App.Tests
{
	public class HomeTests
	{
		// Home past its startup sequence: start dash, its alert, the daily and the fixed bonus, two promotions.
		static readonly string[] Home = { "tap Go", "tap AgreeTerm", "close", "close", "close", "close", "close", "close" };

		/// <summary>
		/// Returns the run it was given, so answers set on it with Answer or Changed before the
		/// call still apply, and the startup commands always come before the test's own.
		/// </summary>
		static PlayerRun RunHome(PlayerRun run, params string[] commands)
		{
			// Every run starts at the Top scene, which the first two commands leave for home.
			return run.Run("Top", Home.Concat(commands).ToArray());
		}

		/// <summary>
		/// Each part is searched from the end of the previous match, so a part that also occurs
		/// earlier does not satisfy the check; with output "a b a" and parts "b", "a", b is found
		/// at 2, the search resumes at 3 and finds the second a at 4. No parts means the check
		/// passes.
		/// </summary>
		static void InOrder(string output, params string[] parts)
		{
			int at = 0;
			foreach (string part in parts) {
				int found = output.IndexOf(part, at, StringComparison.Ordinal);
				// The failure message names the missing part and the offset the search began from.
				Assert.True(found >= 0, part + " not found after " + at);
				at = found + part.Length;
			}
		}

		[Fact]
		public void ArrivingHomeLoadsItsDataAndClosesEachStartupDialogInTurn()
		{
			var run = RunHome(new PlayerRun());
			// These requests are checked only for presence, not for their order against the
			// dialogs; the question mark in "/myrstn?" keeps it from matching the /myrstn/
			// subpaths listed beside it.
			foreach (string call in new[] { "/myrstn/loginbonus", "/ad/master", "/banner/list", "/myrstn?", "/room/load", "/promotion/list",
					"/quest/judge", "/quest/check", "/myrstn/getpresentnum", "/thanksLetter/status" }) {
				Assert.Contains("GET " + call, run.Output);
			}
			// The fixed bonus's thumbnail is fetched between the daily and the fixed dialogs, and
			// each promotion's noremind call must follow its own title, the first with
			// is_checked=0.
			InOrder(run.Output, "== dialog: startdashController(Clone)", "AlertText: MyScene_StartdashDialog_Alert_PresentBox",
				"== dialog: loginDailyBonusDialog(Clone)", "GET /image/getthumb?id=fixed", "== dialog: loginFixedBonusDialog(Clone)",
				"title: Spring fair", "GET /promotion/noremind?id=11&is_checked=0", "title: Thank you", "GET /promotion/noremind?id=12");
			// After the six closes no dialog header may remain on the last screen.
			Assert.DoesNotContain("== dialog:", run.Screen);
			Assert.Contains("OtherUserProfile: よろしくね", run.Screen);
			// The header and badge values come from the stub server's shipped answers for a new
			// user; later tests compare against this starting peco of 1000.
			foreach (string value in new[] { "level: 1", "exp: 0/100", "stamina: 10/10", "peco: 1000", "diamond: 30", "badgeNumText: !", "badgeNumText: 3", "badgeNumText: 2" }) {
				Assert.Contains(value, run.Screen);
			}
		}

		[Fact]
		public void TheStatusDialogOpensUnderTheScene()
		{
			// The edit button leaves the status dialog for the profile editor's screen.
			var run = RunHome(new PlayerRun(), "tap LoadMyStatusDialog", "tap OnClickMyProfileEditButton");
			InOrder(run.Output, "== dialog: statusDialogPrefab(Clone)", "MaxFriendsNumber: 30", "GET /setting/checkexamination");
			Assert.Contains("FriendCode: ABC123", run.Screen);
			// The status dialog printed earlier in the output but is not on the last screen, which
			// holds the editor with the friend code.
			Assert.DoesNotContain("statusDialogPrefab", run.Screen);
		}

		[Fact]
		public void AProfileSavedFromTheStatusDialogGoesBackToItWithTheNewProfile()
		{
			// The three fields are set before OnUpdateProfile so the save carries them, and the
			// final close leaves the editor.
			var run = RunHome(new PlayerRun(), "tap LoadMyStatusDialog", "tap OnClickMyProfileEditButton", "set inputProfile よろしくお願いします",
				"set inputLikeColor 赤色", "set inputLikeRecipe カレー", "tap OnUpdateProfile", "close");
			Assert.Contains("POST /setting/save", run.Output);
			// The friend limit on the last screen shows the status dialog is back, now with the
			// saved profile text.
			Assert.Contains("MaxFriendsNumber: 30", run.Screen);
			Assert.Contains("Profile: よろしくお願いします", run.Screen);
		}

		[Theory]
		[InlineData("tap OnClickMyOtherButton", "MyOther")]
		[InlineData("tap OnClickBbsButton", "SocialFeedOther")]
		[InlineData("tap LoadFriendKitchen", "KitchenOther")]
		public void TheVisitorsStatusLeadsToTheirPlaces(string button, string scene)
		{
			// The visitor is uid 2002 in the stub data; its user record is fetched before its
			// fields print.
			var run = RunHome(new PlayerRun(), "tap LoadFriendStatusDialog", button);
			InOrder(run.Output, "GET /user/get?uid=2002", "Nickname: Hanako", "Profile: よろしくね");
			// Screen starts with the scene header, so StartsWith checks which scene the button
			// reached.
			Assert.StartsWith("== scene: " + scene, run.Screen);
		}

		[Fact]
		public void RemovingTheVisitorAsAFriendAsksFirst()
		{
			var run = RunHome(new PlayerRun(), "tap LoadFriendStatusDialog", "tap OnRemoveFriend", "tap Ok");
			// The remove request is sent only after the confirmation text has been shown and Ok
			// tapped.
			InOrder(run.Output, "confirmText: Status_Dialog_Label_Text", "GET /friend/remove?friend_uid=2002");
			Assert.DoesNotContain("== dialog:", run.Screen);
		}

		[Fact]
		public void APresentTakenRaisesTheHeadersPecoAndReceivingAllOpensWhatWasReceived()
		{
			var run = RunHome(new PlayerRun(), "tap SceneMy/myIconViewManager/presentView",
				"tap presentDialog(Clone)/presentTabList[0]/paginatorView/CellContainer/CellPrefab(Clone)/button", "tap OnReceiveAll",
				"tap OnClickMyRestaurant");
			// Taking present 101 raises the header's peco from 1000 to 1500; after receiving all,
			// the count of presents is fetched again before the present dialog prints once more.
			InOrder(run.Output, "GET /present/list?page=1&count=20&format", "GET /present/list?page=1&count=20&type=food", "name: オムライス",
				"GET /present/take?present_id=101", "peco: 1500", "GET /present/takeAll", "== dialog: presentReceivedDialog(Clone)",
				"name: Top", "button: MyScene_PresentReceivedDialog_Button_Next", "GET /myrstn/getpresentnum", "== dialog: presentDialog(Clone)");
		}

		[Theory]
		[InlineData("avatar", "== scene: Closet")]
		[InlineData("interior", "== scene: DecoRoomEdit")]
		[InlineData("recipe", "== dialog: recipeDetailDialog(Clone)\n  Name: Omelette")]
		public void AReceivedPresentLeadsWhereItsTypeIsUsed(string type, string shown)
		{
			var run = new PlayerRun();
			// A single received item of the given type, so the received dialog holds one item to
			// tap.
			run.Answer("present/takeAll", "{\"peco\": 1000, \"exp\": 0, \"diamond\": 30, \"received_count\": 1, \"list\": [{\"type\": \"" + type
				+ "\", \"target_id\": 101, \"name\": \"n\", \"num\": 1, \"unit\": \"\"}]}");
			RunHome(run, "tap SceneMy/myIconViewManager/presentView", "tap OnReceiveAll",
				"tap presentReceivedDialog(Clone)/listParent/itemPrefab(Clone)/OnButtonClick");
			// The whole output is searched because the recipe case expects a dialog header
			// followed on the next line by its first field.
			Assert.Contains(shown, run.Output);
		}

		[Fact]
		public void APresentAlreadyTakenShowsTheServersMessage()
		{
			var run = new PlayerRun();
			// The take answer carries an error message, which the alert shows as sent.
			run.Answer("present/take", "{\"peco\": 1000, \"exp\": 0, \"diamond\": 0, \"error_message\": \"受け取り済みです\"}");
			RunHome(run, "tap SceneMy/myIconViewManager/presentView",
				"tap presentDialog(Clone)/presentTabList[0]/paginatorView/CellContainer/CellPrefab(Clone)/button");
			Assert.Contains("AlertText: 受け取り済みです", run.Screen);
		}

		[Fact]
		public void WithNothingLeftThePresentsCloseIntoTheAllReceivedAlert()
		{
			var run = new PlayerRun();
			run.Answer("present/list", "{\"total\": 0, \"list\": []}");
			// The plain list and the food tab's list are both answered empty, so no tab has
			// anything to show.
			run.Answer("present/list.type=food", "{\"total\": 0, \"list\": []}");
			RunHome(run, "tap SceneMy/myIconViewManager/presentView");
			Assert.Contains("AlertText: PresentDialog_AllAccept_Message", run.Screen);
			// The present dialog closes while loading, leaving only the alert.
			Assert.DoesNotContain("presentDialog(Clone)", run.Screen);
		}

		[Fact]
		public void TheLoginBonusShowsTodaysRewardThenTomorrowsThenCloses()
		{
			// The first TapAction moves from today's reward to tomorrow's, the second closes the
			// dialog.
			var run = RunHome(new PlayerRun(), "dialog MyLoginBonusController", "tap TapAction", "tap TapAction");
			InOrder(run.Output, "BonusText: 今日のログインボーナスは経験値だよ！", "RewardUrl: http://127.0.0.1", "getthumb?id=r3",
				"BonusText: 明日はこれだよ！");
			Assert.DoesNotContain("== dialog:", run.Screen);
		}

		[Fact]
		public void TheDailyBonusIconOpensTheDailyBonusAgain()
		{
			var run = RunHome(new PlayerRun(), "tap SceneMy/myIconViewManager/loginDailyBonusView");
			Assert.Contains("== dialog: loginDailyBonusDialog(Clone)", run.Screen);
			// Reopened from its icon, the dialog shows the day count from the stub answer.
			Assert.Contains("messageText: ログインボーナス 2日目", run.Screen);
		}
	

		[Fact]
		public void APromotionsDetailTellsTheServerAndGoesToItsScene()
		{
			// Only four closes, for the start dash, its alert and the two bonuses, so the first
			// promotion is the open dialog when its detail is tapped.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "close", "close", "close", "close", "tap OnLoadDetail");
			// The noremind call is sent before the detail leads on to the shop.
			InOrder(run.Output, "title: Spring fair", "GET /promotion/noremind?id=11&is_checked=0", "GET /shop/home");
			Assert.StartsWith("== scene: Shop", run.Screen);
		}

		[Fact]
		public void TheBannerLeadsToItsSceneClosesAndReopensFromItsIcon()
		{
			// The banner is closed from its carousel, reopened from the home icon, then its item
			// is tapped.
			var run = RunHome(new PlayerRun(), "tap SceneMy/banner/carousel OnClose", "tap SceneMy/myIconViewManager/bannerView",
				"tap SceneMy/banner/carousel/grid/itemPrefab(Clone)");
			InOrder(run.Output, "GET /banner/close", "GET /banner/reopen", "GET /shop/home");
			// Splitting on the request gives one more piece than it has occurrences, so this
			// proves the banner list was fetched once and reopening did not fetch it again.
			Assert.Equal(1, run.Output.Split("GET /banner/list").Length - 1);
			Assert.StartsWith("== scene: Shop", run.Screen);
		}
	

		[Fact]
		public void AThanksLetterRaisesTheTitleRewardsItAndLeadsToASendersStatus()
		{
			// The first close dismisses the reward dialog the letter check opened.
			var run = RunHome(new PlayerRun(), "tap SceneMy/myIconViewManager/thanksLetterView", "close", "tap OnClickDetailButton",
				"tap OnLoadFriendDialog 2002");
			InOrder(run.Output, "GET /thanksLetter/check", "== dialog: rewardDialogPrefab(Clone)", "Rewards: 2 items", "GET /thanksLetter/history",
				"GET /user/get?uid=2002", "== dialog: statusDialog(Clone)");
			// From the reward dialog on, so the status, present count and title checks see only
			// what followed the reward and not the startup requests.
			string closed = run.Output.Substring(run.Output.IndexOf("Rewards: 2 items", StringComparison.Ordinal));
			Assert.Contains("GET /thanksLetter/status", closed);
			Assert.Contains("GET /myrstn/getpresentnum", closed);
			Assert.Contains("headerTitleText: 見習い 2", closed);
			Assert.Contains("Nickname: Hanako", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}
	

		[Fact]
		public void ANewsNoticeIsReadThenOpensItsDetailWhoseLinkLeadsOn()
		{
			// Tapping the notice marks it read and opens its detail, whose link is then followed.
			var run = RunHome(new PlayerRun(), "dialog NoticeDialogController", "tap NoticeDialogController(Clone)/noticeDialogBody/listPrefab(Clone)",
				"tap OnLoadDetail");
			InOrder(run.Output, "GET /notice/list", "titleText: メンテナンスのお知らせ", "GET /notice/read?id=301&is_info=1",
				"== dialog: infoDetailDialogPrefab(Clone)", "label: メンテナンスを行います。", "GET /shop/home");
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("help", "GET /history/help")]
		[InlineData("request_friend", "GET /friend/list")]
		[InlineData("present", "GET /present/list")]
		public void ANoticeLeadsWhereItsTypeSays(string type, string call)
		{
			var run = new PlayerRun();
			// One notice of the given type with id 7.
			run.Answer("notice/list", "{\"list\": [{\"id\": 7, \"type\": \"" + type + "\", \"message\": \"m\", \"ins_date\": \"2024-01-01 00:00:00\"}]}");
			RunHome(run, "dialog NoticeDialogController", "tap NoticeDialogController(Clone)/noticeDialogBody/listPrefab(Clone)");
			// The read call for id 7 must come before the request the notice's type leads to.
			InOrder(run.Output, "GET /notice/read?id=7&format", call);
		}

		[Fact]
		public void TheInfoWebViewShowsItsAddressAndOnCloseCountsTheInfoAgain()
		{
			// The footer button opens the web view, which prints that it cannot show its address;
			// closing it counts the info again before the info list opens.
			var run = RunHome(new PlayerRun(), "tap SceneMy/footerInfoButton", "tap CloseDialog", "dialog InfoDialogController",
				"tap InfoDialogController(Clone)/noticeDialogBody/listPrefab(Clone)");
			InOrder(run.Output, "WebView cannot show ", "GET /info/num", "GET /info/list", "titleText: イベント開催", "GET /notice/read?id=401&is_info=1",
				"label: 春のメニューが登場しました。");
		}
	

		[Theory]
		[InlineData("tap LoadKitchen", "== scene: KitchenOther", "GET /image/getavatar?id=2003")]
		[InlineData("tap LoadFloor", "== scene: FloorOther", "GET /floor/load?uid=2003")]
		[InlineData("tap LoadRandomVisitor", "== scene: MyOther", "GET /user/randomvisitor?current_uid=2003")]
		[InlineData("tap showBbs", "== scene: SocialFeedOther", "GET /bbs/list?limit=20&owner_uid=2003")]
		[InlineData("tap LoadStatusDialog", "Nickname: Taro", "== dialog: statusDialogPrefab(Clone)")]
		public void ARandomVisitLeadsOnAndBackHome(string command, string shown, string call)
		{
			// "scene MyOther" without a uid loads a random visitor; the final "scene My" returns
			// home.
			var run = RunHome(new PlayerRun(), "scene MyOther", command, "scene My");
			// From the first random visitor request on, so the checks see only the visit; IndexOf
			// takes the first occurrence, before any later random visit.
			string visit = run.Output.Substring(run.Output.IndexOf("GET /user/randomvisitor?current_uid=0&from=room", StringComparison.Ordinal));
			// The visitor is uid 2003, and each command's own request must follow the visitor's
			// screen.
			InOrder(visit, "GET /user/get?uid=2003", "== scene: MyOther", "OtherUserProfile: また来てね", "isLuckyBoxExist: True", call);
			Assert.Contains(shown, visit);
			Assert.StartsWith("== scene: My", run.Screen);
		}

		[Fact]
		public void AnotherPlayersRestaurantLoadsThroughTheSceneManagerAndHomeComesBack()
		{
			// With a uid the scene loads that player directly instead of a random visitor.
			var run = RunHome(new PlayerRun(), "scene MyOther Uid 2002", "scene My");
			InOrder(run.Output, "GET /user/get?uid=2002", "== scene: MyOther", "OtherUserProfile: よろしくね", "title: Hanako",
				"== scene: My");
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheLuckyBoxOpensThroughItsAnimationAndDropsItsPeco()
		{
			var run = RunHome(new PlayerRun(), "scene MyOther", "tap LuckyBox", "tap OnAnimationEnd", "close");
			// The box the visitor holds is peco, 100 of them.
			InOrder(run.Output, "GET /luckybox/open?box_type=normal&item_type=peco&item_id=0&item_num=100&uid=2003",
				"== dialog: luckyBoxAnimeDialogPrefab(Clone)", "== dialog: luckyBoxResultDialogPrefab(Clone)");
			// 1000 at home plus the box's 100 gives 1100 in the header.
			Assert.Contains("peco: 1100", run.Screen);
			Assert.DoesNotContain("== dialog:", run.Screen);
		}

		[Theory]
		[InlineData(false, "== scene: Closet")]
		[InlineData(true, "== dialog: itemMaxQuantityDialogPrefab(Clone)")]
		public void AnItemInTheLuckyBoxLeadsToTheClosetOrPastTheLimitToThePresents(bool toPresents, string shown)
		{
			var run = new PlayerRun();
			// The visitor's box item is changed from peco to avatar 630 in the copied answer.
			run.Answer("user/get.uid=2003", System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "user", "get.uid=2003.json"))
				.Replace("\"item_type\": \"peco\", \"id\": \"0\"", "\"item_type\": \"avatar\", \"id\": \"630\""));
			// isPresent decides whether the item went to the closet or past the limit to the
			// presents.
			run.Answer("luckybox/open", "{\"currentPeco\": 1000, \"currentDiamond\": 30, \"isPresent\": " + (toPresents ? "true" : "false") + "}");
			RunHome(run, "scene MyOther", "tap LuckyBox", "tap OnAnimationEnd", "tap OnClickLocationButton");
			Assert.Contains("GET /luckybox/open?box_type=normal&item_type=avatar&item_id=630", run.Output);
			Assert.Contains(shown, run.Output);
		}

		[Fact]
		public void APromotionThatClosesInItsOwnLoadLetsTheStartupSequenceGoOn()
		{
			var run = new PlayerRun();
			// The list holds a null entry and one promotion with an empty view.
			run.Answer("promotion/list", "{\"list\": [null, {\"id\": 12, \"title\": \"Thank you\", \"view\": \"\"}]}");
			// Five closes, one fewer than RunHome sends, must still end the startup with no dialog
			// left.
			run.Run("Top", "tap Go", "tap AgreeTerm", "close", "close", "close", "close", "close");
			Assert.Contains("title: Thank you", run.Output);
			Assert.DoesNotContain("== dialog:", run.Screen);
		}
	

		[Fact]
		public void TheSalesTheItemBoxAndThePresentHistoryShowTheirLists()
		{
			var run = RunHome(new PlayerRun(), "dialog MySalesController", "close", "dialog ItemboxDialogController", "close", "scene PresentHistory");
			// The sales dialog's totals and lists print before the item box's, and the present
			// history asks for its first page newest first.
			InOrder(run.Output, "GET /myrstn/sales", "TotalPeco: 1200", "Foods: 2 items", "Visitors: 2 items", "Items: 2 items",
				"GET /history/present?page=1&count=10&order=desc");
			Assert.StartsWith("== scene: PresentHistory", run.Screen);
			Assert.Contains(": 2 items", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void SalesWithNothingSoldCloseInTheirOwnLoad()
		{
			var run = new PlayerRun();
			// Sales with zero peco and empty lists.
			run.Answer("myrstn/sales", "{\"result\": {\"totalPeco\": 0, \"foods\": [], \"visitors\": []}}");
			RunHome(run, "dialog MySalesController");
			Assert.Contains("GET /myrstn/sales", run.Output);
			// The sales request is sent, yet the dialog closes as it loads.
			Assert.DoesNotContain("== dialog:", run.Screen);
		}

		[Fact]
		public void TheCampaignsShowTheInviteAndTheShareWhichNeedsASignedInAccount()
		{
			// The invite's banner is not found; its dialog loads and closes all the same.
			var run = RunHome(new PlayerRun().Changed("campaign/invite", "image/getthumb?uid=1001", "image/none"),
				"dialog CampaignInviteDialogController", "close", "dialog CampaignShareDialog", "tap OnShareTwitter", "tap OnPost");
			// The invite's dialog still prints its count and code after the missing banner is
			// requested.
			InOrder(run.Output, "GET /campaign/invite", "GET /image/none", "InvitedNum: 1", "InviteCode: ABC123", "GET /campaign/share",
				"CanReceiveTwitter: True", "Message: レストランをはじめました！");
			Assert.DoesNotContain("CampaignInviteDialogController", run.Screen);
			// Without a signed-in account the share button ends at an alert, and the post never
			// sends the receive request.
			Assert.Contains("AlertText: Twitter", run.Screen);
			Assert.DoesNotContain("/campaign/share/receive", run.Output);
		}

		[Fact]
		public void WithNoDailyBonusItsIconTakesNoTouch()
		{
			var run = new PlayerRun();
			// With both bonuses null their dialogs never open, so four closes cover the start
			// dash, its alert and the two promotions.
			run.Answer("myrstn/loginbonus", "{\"checkSpan\": 300, \"isChangeDay\": false, \"dailyBonus\": null, \"fixedBonus\": null}");
			run.Run("Top", "tap Go", "tap AgreeTerm", "close", "close", "close", "close", "tap SceneMy/myIconViewManager/loginDailyBonusView");
			Assert.Contains("loginDailyBonusView is disabled", run.Output);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void HomesDebugButtonsStartAndResetTheGachaFever()
		{
			// The button names are quoted because they contain spaces.
			var run = RunHome(new PlayerRun(), "tap \"Gacha Fever Start\"", "tap \"Gacha Fever Init\"");
			InOrder(run.Output, "GET /debug/forceFever", "GET /debug/initFever");
			// Both debug requests succeed without opening the error dialog.
			Assert.DoesNotContain("ErrorDialog", run.Output);
		}

		[Fact]
		public void AnotherPlayersFloorHasTheFloorsHeader()
		{
			// The header's screenshot button is tapped to check the header works on another
			// player's floor.
			var run = RunHome(new PlayerRun(), "scene FloorOther Uid 2002", "tap SceneFloorOther/Camera/Header OnToScreenShot");
			Assert.Contains("title: Header_Navi_Title_Floor", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}
	}
}
