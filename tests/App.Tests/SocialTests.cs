/*
 * Drives the friend list, friend requests, search, the own and other players' feeds, history,
 * ranking and share dialogs through scripted commands, and checks the requests sent and the
 * screens drawn. Friends puts four guide taps ahead of a test's commands, so they reach the list
 * itself. From cuts the text from the first occurrence of a request or marker onward. A Contains
 * that follows then sees only what came after that point, and nesting two From calls checks the
 * order of events. Tests that need other server answers edit a canned file read from DataDir, or
 * give Answer a whole body, before Run.
 */
using System.Linq;
using Xunit;

namespace App.Tests
{
	public class SocialTests
	{
		// A new player's first friend list opens its four-step guide over the list.
		static string[] Friends(params string[] commands)
		{
			// Four OnNextStep taps step through the guide so that the given commands act on the
			// list beneath it.
			return Enumerable.Repeat("tap OnNextStep", 4).Concat(commands).ToArray();
		}

		static string From(PlayerRun run, string request)
		{
			// If the request never appears, IndexOf gives -1 and Substring throws, so the test
			// fails right at this call.
			return run.Output.Substring(run.Output.IndexOf(request));
		}

		/// <summary>
		/// Path prefix of the sort and filter selection dialog; tab names are appended to it.
		/// </summary>
		const string Select = "SceneFriendList/selectDialog(Clone)/";

		[Fact]
		public void TheFriendListLoadsItsTotalThenThePageAndKeepsTheChosenFilterAndSort()
		{
			// HighLevel sort and CanHelp filter turn into sort=2 and filter=1 in the list request
			// sent after OnPressEnterButton.
			var run = new PlayerRun().Run("FriendList", Friends("tap OnPressSortButton", "tap OnSelectSortType " + Select + "sortTab/HighLevel",
				"tap OnSelectFilterType " + Select + "filterTab/CanHelp", "tap OnPressEnterButton"));
			Assert.Contains("GET /friend/waitme?page=1&count=3", run.Output);
			// The page=0&count=0 request fetches only the total; page 1 follows with the real
			// count.
			Assert.Contains("GET /friend/list?page=0&count=0&sort=0&order=0&filter=0", run.Output);
			string page = From(run, "GET /friend/list?page=1&count=2&sort=0&order=0&filter=0");
			Assert.Contains("subTitle: [fee97c]2[-]/30", page);
			Assert.Contains("nickname: Taro", page);
			Assert.Contains("GET /friend/list?page=1&count=2&sort=2&order=0&filter=1", run.Output);
			Assert.Contains("sortTextView: FriendList_SortType_HighLevel", run.Screen);

			// A second Run on the same PlayerRun opens the list again; its request and filter
			// label must still carry the choice made above, so the choice is kept across visits.
			run.Run("FriendList");
			Assert.Contains("GET /friend/list?page=1&count=2&sort=2&order=0&filter=1", run.Output);
			Assert.Contains("filterTextView: FriendList_FilterType_CanHelp", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheFriendListShowsNineFriendsAPageAndTheRestOnTheNext()
		{
			var run = new PlayerRun();
			// Answer makes the list hold ten friends, F1 to F10, with uids 3001 to 3010.
			run.Answer("friend/list", "{\"total\": 10, \"list\": [" + string.Join(",", Enumerable.Range(1, 10).Select(i =>
				"{\"uid\": " + (3000 + i) + ", \"nickname\": \"F" + i + "\", \"app_type\": \"bkrs3\"}")) + "]}");
			run.Run("FriendList", Friends("tap StartMoveNextPage"));
			string[] screens = run.Output.Split("== scene: FriendList");
			// StartMoveNextPage draws the scene once more, so the second-to-last piece after the
			// split is the first page and Screen is the next.
			string first = screens[screens.Length - 2];
			// The trailing newlines keep F9 and F1 from matching inside longer names such as F10.
			Assert.Contains("nickname: F9\n", first);
			Assert.DoesNotContain("nickname: F10", first);
			Assert.Contains("nickname: F10", run.Screen);
			Assert.DoesNotContain("nickname: F1\n", run.Screen);
		}

		[Fact]
		public void RequestsAreSentAcceptedCancelledAndAllRejected()
		{
			var run = new PlayerRun();
			string user = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "user", "get.json"));
			// The Facebook connection flag is set to 1 so the request tab also loads the Facebook
			// list.
			run.Answer("user/get", user.Replace("\"is_connected_facebook\": 0", "\"is_connected_facebook\": 1"));
			run.Run("FriendList", Friends("tap OnTabSelect request", "tap OnRequest 2008", "tap Ok",
				"tap OnAccept 2006", "tap OnCancel 2004", "tap OnLoadWaitListDialog", "tap OnRejectAll", "tap Ok"));
			Assert.Contains("GET /friend/recommend?page=1&count=50", run.Output);
			// Each list count is checked only after its own request, through From.
			Assert.Contains("  FacebookList: 2 items", From(run, "GET /friend/facebooklist?page=1&count=3"));
			Assert.Contains("  RequestList: 2 items", From(run, "GET /friend/requesting?page=1&count=3"));
			Assert.Contains("confirmText: Push_Confirm_Text_Friend", From(run, "== dialog: pushConfirmDialog"));
			Assert.Contains("GET /friend/request?friend_uid=2008", run.Output);
			Assert.Contains("GET /friend/accept?friend_uid=2006", run.Output);
			Assert.Contains("GET /friend/cancel?friend_uid=2004", run.Output);
			Assert.Contains("GET /friend/waitme?page=1&count=10", run.Output);
			Assert.Contains("GET /friend/rejectall", run.Output);
			Assert.Contains("AlertText: FriendListScene_RejectConfirmDialog_Alert_Done", run.Screen);
		}

		[Fact]
		public void AFullListPagesAndARefusedRequestShowsTheServersMessage()
		{
			var run = new PlayerRun();
			// friend/request answers with an error, so its message must appear in the error dialog
			// rather than a success.
			run.Answer("friend/request", "{\"has_error\": true, \"message\": \"The list of friends is full.\"}");
			// OnLoadList 2 10 asks the requesting list for page 2 with 10 rows; Mari is checked on
			// the page 1 request.
			run.Run("FriendList", Friends("tap OnLoadRecommendListDialog", "close", "tap OnLoadRequestListDialog", "tap OnLoadList 2 10",
				"close", "tap OnRequest 2008", "tap Cancel"));
			Assert.Contains("nickname: Mari", From(run, "GET /friend/requesting?page=1&count=10"));
			Assert.Contains("GET /friend/requesting?page=2&count=10", run.Output);
			Assert.Contains("== dialog: friendErrorDialog(Clone)", run.Screen);
			Assert.Contains("AlertText: The list of friends is full.", run.Screen);
		}

		[Fact]
		public void TheRecommendationsShowTheirRowsAndARowSendsARequest()
		{
			// The row's own OnRequest button, then Ok, sends the request for that row's player,
			// uid 2008.
			var run = new PlayerRun().Run("FriendList", Friends("tap OnTabSelect request", "tap OnLoadRecommendListDialog",
				"tap SceneFriendList/recommendListDialog/bindPoolListView/CellContainer/CellPrefab(Clone)/OnRequest", "tap Ok"));
			Assert.Contains("nickname: Riku", From(run, "== dialog: recommendListDialog"));
			Assert.Contains("GET /friend/request?friend_uid=2008", run.Output);
		}

		[Fact]
		public void ASearchByNicknameShowsItsResultsAndTheirCount()
		{
			// The nickname searched for goes into the request, and the total and the matching rows
			// are shown.
			var run = new PlayerRun().Run("FriendList", Friends("tap OnTabSelect search", "tap OnSearch Hana"));
			Assert.Contains("GET /friend/search?nickname=Hana&page=1&count=10", run.Output);
			Assert.Contains("SearchTotal: 2", run.Screen);
			Assert.Contains("nickname: Hanami", run.Screen);
		}

		[Fact]
		public void AFriendsStatusRemovesTheFriendAndGoesToTheFriendsFeed()
		{
			// The same friend's status is opened three times: once to remove, once to reject
			// through the relation dialog, and once to go to their feed through the BBS button.
			var run = new PlayerRun().Run("FriendList", Friends("tap OnLoadFriendDialog 2002", "tap OnRemoveFriend", "tap Ok",
				"tap OnLoadFriendDialog 2002", "tap OnLoadFriendRelationDialog", "tap OnReject", "tap OnLoadFriendDialog 2002",
				"tap OnClickBbsButton"));
			string status = From(run, "GET /user/get?uid=2002");
			Assert.Contains("Profile: よろしくね", status);
			// The nested From requires the total (page=0&count=0) to be fetched again after the
			// remove, and the remove to come after the status request.
			Assert.Contains("GET /friend/list?page=0&count=0", From(status, "GET /friend/remove?friend_uid=2002"));
			Assert.Contains("label: FriendRelationDialog_Lable_Remove", run.Output);
			Assert.Contains("GET /friend/reject?friend_uid=2002", run.Output);
			Assert.Contains("GET /bbs/list?limit=20&owner_uid=2002", run.Output);
			Assert.StartsWith("== scene: SocialFeedOther", run.Screen);
		}

		/// <summary>
		/// An overload for cutting an already cut text, so checks can be chained.
		/// </summary>
		static string From(string text, string request)
		{
			return text.Substring(text.IndexOf(request));
		}

		[Theory]
		[InlineData(2, true)]
		[InlineData(0, false)]
		public void FacebookSignsNobodyInAndOnceSignedInAcceptedFriendsReloadTheList(int accepted, bool reloads)
		{
			var run = new PlayerRun();
			// bulkaccept reports how many were accepted; with 2 the list is fetched again after
			// it, and with 0 it is not.
			run.Answer("friend/bulkaccept", "{\"accept_count\": " + accepted + "}");
			// OnConnectFacebook fails because nobody signs in; ConnectFacebookRoutine is then
			// tapped on a fresh dialog to reach the bulk accept.
			run.Run("FriendList", Friends("dialog FriendFacebookConnectDialogController", "tap OnConnectFacebook", "close",
				"dialog FriendFacebookConnectDialogController", "tap ConnectFacebookRoutine"));
			Assert.Contains("AlertText: FriendListScene_FacebookConnectDialog_Alert_Failed", run.Output);
			Assert.Equal(reloads, From(run, "GET /friend/bulkaccept").Contains("GET /friend/list"));
		}

		[Fact]
		public void TheBluetoothSearchFindsNoDeviceHere()
		{
			// The first dialog fails to start Bluetooth; the reopened dialog scans, finds no
			// device, lists nothing and never searches by uids.
			var run = new PlayerRun().Run("FriendList", Friends("tap OnLoadSearchBluetoothDialog", "close",
				"dialog FriendSearchBluetoothDialogController", "tap OnBluetoothReConnect"));
			Assert.Contains("AlertText: FriendListScene_Alert_BluetoothInitializeFailed", run.Output);
			Assert.Contains("BluetoothLEHardwareInterface.ScanForPeripheralsWithServices", run.Output);
			Assert.Contains("  List: 0 items", run.Screen);
			Assert.DoesNotContain("/friend/searchuids", run.Output);
		}

		[Fact]
		public void TheOwnFeedShowsItsTabsAndAsksForTheUnreadCountOnLeaving()
		{
			// The own feed asks for the owner's stamps, loads the friend posts and the help
			// history tab, and asks for the unread count when leaving for My.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene SocialFeed", "tap OnTabSelect help", "scene My");
			Assert.Contains("GET /bbs/stamp?owner_uid=1001", run.Output);
			string feed = From(run, "GET /bbs/list?limit=20&friend=1");
			Assert.Contains("MsgLabel: お店をはじめました", feed);
			Assert.Contains("MsgLabel: 新しいレシピを覚えました", feed);
			Assert.Contains("  : 2 items", From(feed, "GET /history/help?page=1&count=10"));
			Assert.Contains("description: Hanakoさんが料理を手伝ってくれました", From(feed, "GET /history/help?page=1&count=10"));
			Assert.Contains("GET /bbs/getunreadnum", run.Output);
			Assert.StartsWith("== scene: My", run.Screen);
		}

		[Fact]
		public void AnotherPlayersFeedLoadsThePlayerAndGoesBackToTheirHome()
		{
			// Another player's feed loads that player and their posts; the back button leads to
			// their home, and no unread count is asked.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene SocialFeedOther Uid 2002", "tap OnClickBackButton");
			Assert.Contains("GET /bbs/stamp?owner_uid=2002", run.Output);
			Assert.Contains("GET /user/get?uid=2002", run.Output);
			Assert.Contains("MsgLabel: いらっしゃい", From(run, "GET /bbs/list?limit=20&owner_uid=2002"));
			Assert.StartsWith("== scene: MyOther", run.Screen);
			Assert.DoesNotContain("GET /bbs/getunreadnum", run.Output);
		}

		/// <summary>
		/// Path prefix of the comment rows in another player's feed; the post id and a handler are
		/// appended, as in 31/PostLike.
		/// </summary>
		const string Other = "SceneSocialFeedOther/_commentListView/";

		[Fact]
		public void TextAndStampsArePostedThroughThePickersEvents()
		{
			// ShowToushScreenKeyboard opens the picker. Text posts with the message, and stamp 1,2
			// posts group 1, stamp 2, with an empty message.
			var run = new PlayerRun().Run("FriendList", Friends("scene SocialFeedOther Uid 2002", "tap ShowToushScreenKeyboard",
				"tap StampPicker/DidSendText こんにちは", "tap StampPicker/DidSendStamp 1,2"));
			Assert.Contains("GET /bbs/listbypost?owner_uid=2002&message=こんにちは", run.Output);
			Assert.Contains("GET /bbs/listbypost?owner_uid=2002&message=&group_id=1&stamp_id=2", run.Output);
			Assert.Contains("MsgLabel: こんにちは", run.Screen);
		}

		[Theory]
		[InlineData("tap StampPicker/DidSendText ばか", "AlertText: BbsScene_AlertDialog_AlertNGWord", true)]
		[InlineData("tap StampPicker/DidSendStamp 9,9", "MsgLabel: いらっしゃい", false)]
		public void ARefusedPostShowsTheGamesMessageAndPostsNothing(string send, string shown, bool asked)
		{
			var run = new PlayerRun();
			// listbypost answers with error 101. The text is sent and the game's own alert is
			// shown; stamp 9,9 never reaches the server, and the feed stays as it was.
			run.Answer("bbs/listbypost", "{\"error_id\": 101}");
			run.Run("FriendList", Friends("scene SocialFeedOther Uid 2002", "tap ShowToushScreenKeyboard", send));
			Assert.Contains(shown, run.Screen);
			Assert.Equal(asked, run.Output.Contains("GET /bbs/listbypost"));
			Assert.Contains("MsgLabel: また来ます", run.Screen);
		}

		[Fact]
		public void TextSentWhileThePickerIsClosedPostsNothing()
		{
			// Without ShowToushScreenKeyboard first, the text from the picker sends nothing.
			var run = new PlayerRun().Run("FriendList", Friends("scene SocialFeedOther Uid 2002", "tap StampPicker/DidSendText こんにちは"));
			Assert.DoesNotContain("GET /bbs/listbypost", run.Output);
		}

		[Fact]
		public void APostIsLikedDeletedAndItsPostersStatusShown()
		{
			// Post 31 is liked, post 32 is deleted through its confirm, and the status of post
			// 31's poster is opened.
			var run = new PlayerRun().Run("FriendList", Friends("scene SocialFeedOther Uid 2002", "tap " + Other + "31/PostLike",
				"tap " + Other + "32/DeleteComment", "tap Ok", "tap " + Other + "31/OnLoadStatusDialog"));
			// After the like, post 31 shows 2 likes and no comments.
			Assert.Contains("InformationLabel: コメント( 0 ) / いいね( 2 )", From(run, "GET /bbs/like?post_id=31"));
			Assert.Contains("MessageText: また来ます", run.Output);
			Assert.Contains("GET /bbs/delete?owner_uid=2002&post_id=32", run.Output);
			// The deleted post's text, shown in the confirm, is gone from the final feed.
			Assert.DoesNotContain("MsgLabel: また来ます", run.Screen);
			Assert.Contains("== dialog: statusDialogController(Clone)", run.Screen);
		}

		/// <summary>
		/// Path prefix of the own feed's activity controller; handlers and comment rows are
		/// appended to it.
		/// </summary>
		const string Own = "SceneSocialFeed/myActivityController/";

		[Fact]
		public void AThreadIsReadWithItsRepliesAndTakesAReply()
		{
			// Clicking comment 12 reads its thread, then a reply is typed from the thread dialog's
			// own feed controller.
			var run = new PlayerRun().Run("FriendList", Friends("scene SocialFeed", "tap " + Own + "_commentListView/12/OnCommentClick",
				"tap SceneSocialFeed/_childDialog(Clone)/_feedController/ShowToushScreenKeyboard", "tap StampPicker/DidSendText よろしく"));
			string thread = From(run, "GET /bbs/read?parent_id=12&post_id=15");
			Assert.Contains("== dialog: _childDialog(Clone)", thread);
			Assert.Contains("MsgLabel: ぼくも食べたい", thread);
			// The reply carries parent_id=12, and the thread's comment count reads 3 on the final
			// screen.
			Assert.Contains("GET /bbs/listbypost?owner_uid=1001&message=よろしく&parent_id=12", run.Output);
			Assert.Contains("InformationLabel: コメント( 3 ) / いいね( 1 )", run.Screen);
		}

		[Fact]
		public void OlderAndNewerPagesAreAdded()
		{
			// RetriveOldPost asks for posts ending at 11 and RetriveNewPost for posts starting at
			// 12; both add rows, and the first page's post stays.
			var run = new PlayerRun().Run("FriendList", Friends("scene SocialFeed", "tap " + Own + "RetriveOldPost", "tap " + Own + "RetriveNewPost"));
			Assert.Contains("MsgLabel: はじめまして", From(run, "GET /bbs/list?limit=20&end=11"));
			Assert.Contains("MsgLabel: また行くね", From(run, "GET /bbs/list?limit=20&start=12"));
			Assert.Contains("MsgLabel: お店をはじめました", run.Screen);
		}

		[Fact]
		public void TheHistoryTabsLoadAndPageAndARowsPlayerIsShown()
		{
			// Help history loads with order=desc and page 2 is asked for; the present and thanks
			// tabs load their first pages, and a row's player status opens.
			var run = new PlayerRun().Run("FriendList", Friends("scene History", "tap LoadHelpHistory 2 10", "tap OnTabSelect present",
				"tap OnTabSelect thanks", "tap OnLoadStatusDialog 2002"));
			Assert.Contains("GET /history/help?page=1&count=10&order=desc", run.Output);
			Assert.Contains("  : 4 items", From(run, "GET /history/help?page=2&count=10"));
			Assert.Contains("GET /history/present?page=1&count=10&order=desc", run.Output);
			Assert.Contains("GET /history/thanks?page=1&count=10", run.Output);
			Assert.Contains("nickname: Jiro", From(run, "GET /history/thanks?page=1&count=10"));
			Assert.Contains("Nickname: Hanako", run.Screen);
		}

		[Fact]
		public void TheRankingTabsDrawTheirRowsAndPage()
		{
			// The feature type is carried into every ranking request; OnRequest from a ranking row
			// adds via=ranking.
			var run = new PlayerRun().Run("FriendList", Friends("dialog RankingDialogController Type feature", "tap OnLoadList 2 10",
				"tap OnSelectTab MyTotal", "tap OnSelectTab FriendTotal", "tap OnRequest 2011", "tap OnLoadStatusDialog 2002"));
			// The newline keeps the check from matching longer names such as Hanako.
			Assert.Contains("nickname: Hana\n", From(run, "GET /ranking/total?type=feature&group=&page=1"));
			Assert.Contains("rank: 12", From(run, "GET /ranking/total?type=feature&group=&page=2"));
			Assert.Contains("GET /ranking/mytotal?type=feature&group=&page=1", run.Output);
			Assert.Contains("GET /ranking/friendtotal?type=feature&group=&page=1", run.Output);
			Assert.Contains("GET /friend/request?friend_uid=2011&via=ranking", run.Output);
			Assert.Contains("Nickname: Hanako", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void SharesToTwitterAndFacebookFindNobodySignedInAndLineAndMailOpenTheirLinks()
		{
			// The invite has no banner; its dialog loads and closes all the same.
			var run = new PlayerRun().Changed("campaign/invite", "http://{host}/image/getthumb?uid=1001", "").Run("FriendList", Friends(
				"dialog CampaignShareDialog", "tap OnShareTwitter", "tap OnPost", "close", "close", "close",
				"dialog SnsPostConfirmDialogController Provider facebook Message hello", "tap OnPost", "close", "close",
				"dialog CampaignInviteDialogController", "tap OnShareLINE", "tap OnShareMail", "close"));
			string twitter = From(run, "GET /campaign/share");
			Assert.Contains("Provider: twitter", twitter);
			Assert.Contains("AlertText: Twitter", From(twitter, "Sollevik SnsMockService.NotLoggedIn"));
			Assert.Contains("AlertText: Facebook", From(run, "FB.Login cancelled"));
			Assert.Contains("Application.OpenURL: http://line.naver.jp/R/msg/text/%E6%8B%9B%E5%BE%85", run.Output);
			Assert.Contains("Application.OpenURL: mailto:?subject=%E6%8B%9B%E5%BE%85&body=", run.Output);
			Assert.DoesNotContain("CampaignInviteDialogController", run.Screen);
		}

		[Fact]
		public void FromHomeTheSocialScenesLoadThroughTheSceneManagerAndHomeComesBack()
		{
			// Each social scene loads from home with its header title, and My comes back at the
			// end with no exception in the log.
			var run = new PlayerRun().Run("Top", "tap Go", "tap AgreeTerm", "scene FriendList", "scene History", "scene SocialFeed",
				"scene SocialFeedOther Uid 2002", "scene My");
			Assert.Contains("title: Header_Navi_Title_Friend", From(run, "== scene: FriendList"));
			Assert.Contains("title: Header_Navi_Title_History", From(run, "== scene: History"));
			Assert.Contains("title: Player", From(run, "== scene: SocialFeed"));
			Assert.Contains("title: Hanako", From(run, "== scene: SocialFeedOther"));
			Assert.StartsWith("== scene: My", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}
	}
}
