/*
 * Holds the client's fixed server settings: input and bulletin-board error codes, and the address
 * of every server API the game calls. Two separate bases are used: the const URLs are joined onto
 * ServerAPIbaseURL at compile time, while the static ones are joined onto ServerApiUrl, which is
 * built from Sy.SyConfig.DomainApp when the class is first initialized. Callers read the fields
 * directly; nothing here sends a request or checks a response.
 */
using UnityEngine;

/// <summary>
/// Deriving from MonoBehaviour lets it be attached to a GameObject, but the Start and Update at the
/// end have empty bodies, so all its use lies in the static and const members.
/// </summary>
public class ServerConfig : MonoBehaviour {
	#region Errorコード用
	/// <summary>
	/// Input check error codes run 100 to 103, apart from the BBS codes below, which start at
	/// 10001.
	/// </summary>
	public const int ERROR_CODE_INPUT_EMPTY = 100;
	public const int ERROR_CODE_INPUT_NGWORD = 101;
	public const int ERROR_CODE_INPUT_INVITE_CODE = 102;
	public const int ERROR_CODE_INPUT_EMOJI = 103;
	#endregion

	#region 本番用
    #region BBS Error Code
    /// <summary>
    /// The two BBS codes differ in the hundreds digit, 10001 for an already deleted post and 10101
    /// for an already liked one.
    /// </summary>
    public const int ERROR_CODE_BBS_ALREADY_DELETED = 10001; // すでに消えています。
    public const int ERROR_CODE_BBS_ALREADY_LIKED = 10101; // もういいね！済み です。	
	#endregion
	/// <summary>
	/// As a const, every const URL below is joined onto this at compile time, so pointing them
	/// elsewhere means changing this value and rebuilding; Sy.SyConfig.DomainApp has no effect on
	/// them.
	/// </summary>
	public const string ServerAPIbaseURL = "http://api.game-server.example/projectfft455/public/api";
	#endregion

	#region 管理サーバー
    public const string secretKey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Each URL is the base plus a path under /system, /game or /user; for example this one is the
    /// base followed by "/system/maintenance_get".
    /// </summary>
    public const string maintenanceGetUrl = ServerAPIbaseURL + "/system/maintenance_get";
    public const string masterAlldataGetUrl = ServerAPIbaseURL + "/game/master_alldata_get";
    public const string userAlldataGetUrl = ServerAPIbaseURL + "/user/user_alldata_get";
    public const string userAlldataModifyUrl = ServerAPIbaseURL + "/user/user_alldata_modify";
    public const string userfesGetUrl = ServerAPIbaseURL + "/user/userfes_get";
    public const string userfesModifyUrl = ServerAPIbaseURL + "/user/userfes_modify";
    public const string payExecUrl = ServerAPIbaseURL + "/user/pay_exec";
    public const string yummyExecUrl = ServerAPIbaseURL + "/user/yummy_exec";
    public const string yummypayFixUrl = ServerAPIbaseURL + "/user/yummypay_fix";
    public const string newsGetUrl = ServerAPIbaseURL + "/game/news_get";
    public const string countryfesGetUrl = ServerAPIbaseURL + "/game/countryfes_get";
    public const string fesGetUrl = ServerAPIbaseURL + "/game/fes_get";
    public const string payGetUrl = ServerAPIbaseURL + "/user/pay_get";
    public const string yummyGetUrl = ServerAPIbaseURL + "/user/yummy_get";



    /// <summary>
    /// Only a file name, not a URL; it shares the region but uses neither base.
    /// </summary>
    public const string ES2FileName = "BKRNSysData.txt";
    #endregion

    #region 文字網
    public static string ServerApiUrl = ("http://" + Sy.SyConfig.DomainApp);
    // 文字網
    public static string syncUrl = ServerApiUrl + "/sync";
    /// <summary>
    /// These extend the "/sync" path but are joined onto ServerApiUrl directly, so reassigning
    /// syncUrl does not move them.
    /// </summary>
    public static string syncCheftree = ServerApiUrl + "/sync/cheftree";
    public static string syncHelptree = ServerApiUrl + "/sync/helptree";
    public static string syncCondiment = ServerApiUrl + "/sync/condiment";
#endregion

#region ここから下３行はWebViewBbsとかでつかうから
    /// <summary>
    /// Has no initializer, so it stays null until some code assigns it.
    /// </summary>
    public static string WebViewBbsHomeFilePath;
#endregion


    #region FTR本番用
    /// <summary>
    /// Every field in this region is ServerApiUrl plus a path grouped by its first segment. All are
    /// public and not readonly, so any code can replace one; replacing ServerApiUrl afterwards does
    /// not change the others, since they already hold finished strings.
    /// </summary>
    public static string inputStringCheckUrl = ServerApiUrl + "/input/checkString";
    public static string avatarSaveUrl = ServerApiUrl + "/avatar/save";
    public static string avatarLoadUrl = ServerApiUrl + "/avatar/load";
    public static string roomMasterUrl = ServerApiUrl + "/room/getMaster";
    public static string roomSaveUrl = ServerApiUrl + "/room/save";
    public static string roomLoadUrl = ServerApiUrl + "/room/load";
    public static string roomSelectUrl = ServerApiUrl + "/room/select";
    public static string roomUnlockUrl = ServerApiUrl + "/room/unlock";
    /// <summary>
    /// The bare group path; the fields after it add one more segment to the same prefix.
    /// </summary>
    public static string myrstn = ServerApiUrl + "/myrstn";
    public static string myrstnGetPresentNum = ServerApiUrl + "/myrstn/getpresentnum";
    public static string myrstnVisitorUtl = ServerApiUrl + "/myrstn/visitor";
    public static string loginBonusUrl = ServerApiUrl + "/myrstn/loginbonus";

    public static string settingSaveUrl = ServerApiUrl + "/setting/save";
    public static string settingSaveNoticesUrl = ServerApiUrl + "/setting/saveNotices";
    public static string settingLoadUrl = ServerApiUrl + "/setting/load";
    public static string settingRequestExaminationUrl = ServerApiUrl + "/setting/checkexamination";

    public static string recipeBookUrl = ServerApiUrl + "/recipe/book";
    public static string recipeLearnedUrl = ServerApiUrl + "/recipe/learned";
    public static string recipeGetUrl = ServerApiUrl + "/recipe/get";
    public static string recipeStatusUrl = ServerApiUrl + "/recipe/status";

    public static string friendRequestUrl = ServerApiUrl + "/friend/request";
    public static string friendBlockUrl = ServerApiUrl + "/friend/block";
    public static string friendAcceptUrl = ServerApiUrl + "/friend/accept";
    public static string friendCancelUrl = ServerApiUrl + "/friend/cancel";
    public static string friendRejectUrl = ServerApiUrl + "/friend/reject";
    public static string friendRejectAllUrl = ServerApiUrl + "/friend/rejectall";
    public static string friendRemoveUrl = ServerApiUrl + "/friend/remove";
    public static string friendUnblockUrl = ServerApiUrl + "/friend/unblock";
    public static string friendRequestingUrl = ServerApiUrl + "/friend/requesting";
    public static string friendWaitMeUrl = ServerApiUrl + "/friend/waitme";
    public static string friendListUrl = ServerApiUrl + "/friend/list";
    public static string friendSearchUrl = ServerApiUrl + "/friend/search";
    public static string friendSearchUidsUrl = ServerApiUrl + "/friend/searchuids";
    public static string friendGetStatus = ServerApiUrl + "/friend/getstatus";
    public static string friendListForEatUrl = ServerApiUrl + "/friend/listforeat";
    public static string friendListForHelpUrl = ServerApiUrl + "/friend/listforhelp";
    public static string friendRecommendUrl = ServerApiUrl + "/friend/recommend";

    public static string kitchenLoadUrl = ServerApiUrl + "/kitchen/load";
    public static string kitchenSaveUrl = ServerApiUrl + "/kitchen/save";
    public static string kitchenCookUrl = ServerApiUrl + "/kitchen/cook";
    public static string kitchenServeUrl = ServerApiUrl + "/kitchen/serve";
    public static string kitchenUpgradeUrl = ServerApiUrl + "/kitchen/upgrade";
    public static string kitchenAddStoveUrl = ServerApiUrl + "/kitchen/addstove";
    public static string kitchenGetFreeStoveUrl = ServerApiUrl + "/kitchen/getfreestove";

    public static string floorLoadUrl = ServerApiUrl + "/floor/load";
    public static string floorSaleUrl = ServerApiUrl + "/floor/sale";
    public static string floorSaleSettlementUrl = ServerApiUrl + "/floor/saleSettlement";
    public static string floorSaveUrl = ServerApiUrl + "/floor/save";
    public static string floorVisitorUrl = ServerApiUrl + "/floor/visitor";
    public static string floorRouletteUrl = ServerApiUrl + "/floor/roulette";
    public static string floorUpgradeUrl = ServerApiUrl + "/floor/upgrade";
    public static string floorAddTableUrl = ServerApiUrl + "/floor/addtable";
    public static string floorRequestUrl = ServerApiUrl + "/floor/request"; // レストンMT対応（3/4）

    public static string presentGive = ServerApiUrl + "/present/give";
    public static string presentTake = ServerApiUrl + "/present/take";
    public static string presentTakeAll = ServerApiUrl + "/present/takeAll";
    public static string presentHistory = ServerApiUrl + "/present/history";

    public static string historyHelp = ServerApiUrl + "/history/help";
    public static string historyEat = ServerApiUrl + "/history/eat";
    public static string historyLike = ServerApiUrl + "/history/like";
    public static string historyPresent = ServerApiUrl + "/history/present";
    public static string historyThanks = ServerApiUrl + "/history/thanks";

    public static string shopGetListItems = ServerApiUrl + "/shop/list";
    public static string shopBuyItems = ServerApiUrl + "/shop/buy";
    public static string coinLog = ServerApiUrl + "/shop/coinlog";


    /// <summary>
    /// The user group endpoints; registration and tutorial completion here sit apart from the
    /// /tutorial group further down.
    /// </summary>
    public static string url_user_register = ServerApiUrl + "/user/register";
    public static string userReglaterUrl = ServerApiUrl + "/user/reglater";
    public static string userPushOkUrl = ServerApiUrl + "/user/pushok";
    public static string userTutorialDoneUrl = ServerApiUrl + "/user/tutorialdone";
    public static string userBuyCoinUrl = ServerApiUrl + "/user/buycoin";

    public static string statusUserUrl = ServerApiUrl + "/status/user";
    public static string statusCustomerUrl = ServerApiUrl + "/status/customer";
    public static string statusBossUrl = ServerApiUrl + "/status/boss";

    public static string raidOpenUrl = ServerApiUrl + "/raid/open";
    public static string raidCancelUrl = ServerApiUrl + "/raid/cancel";
    public static string raidTimeoverUrl = ServerApiUrl + "/raid/timeover";

    public static string itemBoxListUrl = ServerApiUrl + "/itembox/list";
    public static string itemBoxUseUrl = ServerApiUrl + "/itembox/use";
    public static string itemBoxRemoveUrl = ServerApiUrl + "/itembox/remove";

    /// <summary>
    /// helpUrl and eatUrl are single-segment paths with no sub-paths.
    /// </summary>
    public static string helpUrl = ServerApiUrl + "/help";

    public static string eatUrl = ServerApiUrl + "/eat";

    public static string eatBookRstnUrl = ServerApiUrl + "/eatbook/rstn";
    public static string eatBookCheckInUrl = ServerApiUrl + "/eatbook/checkin";
    public static string eatBookListUrl = ServerApiUrl + "/eatbook/list";
    public static string eatBookLikeUrl = ServerApiUrl + "/eatbook/like";
    public static string eatBookFavUrl = ServerApiUrl + "/eatbook/fav";

    /// <summary>
    /// quest is the bare group path, and the fields below add /stay, /check, /judge and so on.
    /// </summary>
    public static string quest = ServerApiUrl + "/quest";
    public static string questStay = ServerApiUrl + "/quest/stay";
    public static string questCheck = ServerApiUrl + "/quest/check";
    public static string questJudge = ServerApiUrl + "/quest/judge";
    public static string questJudgeComuity = ServerApiUrl + "/quest/judgeComunity";
    public static string questRewardget = ServerApiUrl + "/quest/rewardget";

    public static string questCinema = ServerApiUrl + "/quest/cinema"; // クエスト映画対応
    public static string questPresenter = ServerApiUrl + "/quest/presenter"; // CP対応

    /// <summary>
    /// Despite the quest prefix in their names, these use "/dailyquest", not "/quest", so they do
    /// not share the quest group's path.
    /// </summary>
    public static string questDaily = ServerApiUrl + "/dailyquest";
    public static string questDailyRewardget = ServerApiUrl + "/dailyquest/rewardget";

    /// <summary>
    /// "/questboard" is also its own first segment, apart from "/quest".
    /// </summary>
    public static string questBoard = ServerApiUrl + "/questboard"; // クエストボード6.15 対応

    public static string questBoardFinish = ServerApiUrl + "/questboard/finish"; // クエストボード実装７.25

    public static string bbsHome = ServerApiUrl + "/bbs/home"; // 掲示板対応

    // デバッグ用
    public static string debugSearchURL = ServerApiUrl + "/debug/";
    /// <summary>
    /// Unlike debugSearchURL above, which ends with a slash for a segment to be added, these debug
    /// paths have no trailing slash.
    /// </summary>
    public static string debugCharaURL = ServerApiUrl + "/debug/charalist";
    public static string debugNewCharaURL = ServerApiUrl + "/debug/charaNew";
    public static string debugEditCharaURL = ServerApiUrl + "/debug/charaEdit";
    public static string debugUserCapture = ServerApiUrl + "/debug/usercapture";
    public static string debugSaveCapture = ServerApiUrl + "/debug/savecapture";

    /// <summary>
    /// Cinema endpoints are in the same region and built the same way as the rest; they share no
    /// values with StoryCinemaParamaters.
    /// </summary>
    public static string cinemaLoadUrl = ServerApiUrl + "/cinema/load";
    public static string cinemaRecommendUrl = ServerApiUrl + "/cinema/recommend";
    public static string cinemaShowUrl = ServerApiUrl + "/cinema/show";
    public static string cinemaLibraryUrl = ServerApiUrl + "/cinema/library";

    public static string tutorialCheckInputUrl = ServerApiUrl + "/tutorial/checkinput";
    public static string tutorialLoadAvatar = ServerApiUrl + "/tutorial/loadavatar";
    public static string tutorialSaveInputUrl = ServerApiUrl + "/tutorial/saveinput";
    public static string tutorialSaveAvatarUrl = ServerApiUrl + "/tutorial/saveavatar";
    public static string tutorialSaveInteriorUrl = ServerApiUrl + "/tutorial/saveinterior";
    public static string tutorialOpenUrl = ServerApiUrl + "/tutorial/open";
    public static string tutorialStepDoneUrl = ServerApiUrl + "/tutorial/stepdone";
    public static string tutorialImageListUrl = ServerApiUrl + "/tutorial/imagelist";
    public static string tutorialLogUrl = ServerApiUrl + "/tutorial/log";

    public static string bannerList = ServerApiUrl + "/banner/list";
    public static string bannerReopen = ServerApiUrl + "/banner/reopen";
    public static string bannerClose = ServerApiUrl + "/banner/close";

    /// <summary>
    /// Two serial code endpoints are kept, "/serialcodedx" and "/serialcode", each in its own
    /// field, so callers pick one explicitly.
    /// </summary>
    public static string serialcodeApiUrl = ServerApiUrl + "/serialcodedx";
    public static string serialcodeOldApiUrl = ServerApiUrl + "/serialcode";

    /// <summary>
    /// Uses neither ServerApiUrl nor ServerAPIbaseURL, so DomainApp has no effect on it.
    /// </summary>
    public static string officialPageUrl = "http://www.official-site.example/";
    #endregion

    #region      広告
    /// <summary>
    /// Though in their own region, the ad URLs are built from ServerApiUrl like the fields above
    /// and follow the same initialization order.
    /// </summary>
    public static string adMasterUrl = ServerApiUrl + "/ad/master";
    public static string adReceiveUrl = ServerApiUrl + "/ad/receive";
    #endregion

    // Use this for initialization
    void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

}
