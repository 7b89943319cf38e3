// What the editor's scenes hold that the host cannot read off a rule (DESIGN.md, "What the editor's scenes hold"):
// each entry names the line that reads it and the line that shows its value.
using System;
using System.Collections.Generic;
using App.Controller;
using App.Controller.Closet;
using App.Controller.Common;
using App.Controller.My;
using App.Controller.DebugTool;
using App.Controller.DecoRoomEdit;
using App.Controller.DirectiveTutorial;
using App.Controller.Floor;
using App.Controller.StoryCinema;
using App.Controller.Tutorial;
using App.Util;
using App.View.Closet;
using App.View.Common.Bind;
using App.View.DebugTool;
using App.View.DecoRoomEdit;
using App.View.Navi;
using App.View.StarCoin;
using TutorialStep = App.View.DirectiveTutorial.StepView;
using IceBoxItemView = App.View.IceBox.IceBoxItemView;

namespace Player
{
	public static class SceneTable
	{
		// Scene → root controller, where the code shows another than <Scene>Controller or the name without underscores.
		public static readonly Dictionary<string, string> Controllers = new Dictionary<string, string> {
			// SocialFeedTopController.cs:44,47 embeds the own and the friends' feed.
			{ "SocialFeed", "SocialFeedTopController" },
			// BbsBaseController.cs:161 registers it as the scene, :187 sets _isOther from the request's Uid.
			{ "SocialFeedOther", "SocialFeedController" },
			// TutorialDxQbMy2Controller.cs:56 goes on to it; the only download controller of the tutorial.
			{ "Tutorial_Dx_Download", "TutorialDxDonwloadController" },
			// MioDecoRoomEditController.cs:226 reloads it.
			{ "DebugMioRoom", "MioDecoRoomEditController" },
			// DevToolManager.cs:50 opens it; CinemaMyController.cs:47 holds the cinema debug dialog.
			{ "DebugStoryCinema", "CinemaMyController" },
			// CharaPreviewDebugController.cs:77 opens it; CharaAnimationDebugController.cs:17 plays the animations.
			{ "CharaAnimeDebug", "CharaAnimationDebugController" },
		};

		// The header's sceneType (HeaderNavi.cs:41; its title key at :290 and its back button at :330); a scene not
		// here keeps the default.
		public static readonly Dictionary<string, string> SceneTypes = new Dictionary<string, string> {
			// MainHeaderNavi.cs:388 reaches the home's controller for Myroom.
			{ "My", "Myroom" },
			{ "Kitchen", "Kitchen" },
			{ "KitchenOther", "KitchenOther" },
			{ "Floor", "Floor" },
			// LuckyBoxDialogController.cs:28,33 and MyPresentReceivedController.cs:121,124: avatars are dressed in
			// Closet, interiors placed in DecoRoomEdit; HeaderNavi.cs:336 sends Avatar's back to ClosetController.cs:574.
			{ "Closet", "Avatar" },
			{ "DecoRoomEdit", "Interior" },
			{ "FriendList", "Friend" },
			{ "Shop", "Shop" },
			{ "ShopAvatar", "ShopAvatar" },
			{ "ShopInterior", "ShopInterior" },
			{ "Gacha", "Gacha" },
			{ "SettingMenu", "Setting" },
			{ "History", "History" },
			{ "SocialFeed", "SocialFeed" },
			{ "SocialFeedOther", "SocialFeedOther" },
			// Home: MainHeaderNavi.cs:388,389 take a Myroom header to stand over a home's controller, which
			// FloorOther has not (FloorOtherController.cs:8 is another's floor): the floor's type.
			{ "FloorOther", "Floor" },
		};

		// The header class that the scene's code asks for, where it is not the main one.
		public static readonly Dictionary<string, Type> Headers = new Dictionary<string, Type> {
			// GachaTopController.cs:347
			{ "Gacha", typeof(GachaHeaderNavi) },
			// FriendListController.cs:809
			{ "FriendList", typeof(SimpleHeaderNavi) },
		};

		// The tag on an object carrying a component, as the code that finds the tag asks that object for it.
		public static readonly Dictionary<Type, string> Tags = new Dictionary<Type, string> {
			{ typeof(HeaderNavi), "CommonHeader" },                  // HeaderNavi.cs:91,93
			{ typeof(CommonFooterController), "CommonFooter" },      // CommonFooterController.cs:69,78
			{ typeof(StarCoinHeaderView), "StarCoinHeader" },        // StarCoinHeaderView.cs:48,57
			{ typeof(MyBaseController), "NGUI_MyRstrn" },            // MyBaseController.cs:35,39; MyController.cs:1118
			{ typeof(CinemaMyController), "NGUI_MyRstrn" },          // CinemaMyController.cs:649,653
			{ typeof(TutorialLoader), "TutorialLoader" },            // TutorialLoader.cs:21,29
			{ typeof(LoadingBarController), "LoadingBarContainer" }, // LoadingBarController.cs:22,40
		};

		// The tag on the object in a controller's field, as the code that finds the tag keeps it in that field.
		public static readonly Dictionary<string, string> FieldTags = new Dictionary<string, string> {
			{ "MyController.fingureGesture", "FingureGesture" },       // MyController.cs:228,230
			{ "CinemaMyController.fingureGesture", "FingureGesture" }, // CinemaMyController.cs:156,159
		};

		// A tagged child of the object carrying the component: QuestDetailController.cs:161 finds it, :297 asks its
		// parent for the MyController.
		public static readonly Dictionary<Type, string> ChildTags = new Dictionary<Type, string> {
			{ typeof(MyController), "3D_MyRstrn" },
		};

		// Parts of a scene or a dialog that no field holds: a child of its object named after the class and carrying it,
		// as the editor put it there; the scene's buttons call their handlers.
		public static readonly Dictionary<Type, Type[]> Parts = new Dictionary<Type, Type[]> {
			// GachaListsView.cs:20 lays out the GachaList that GachaController.cs:82 hands; a machine's tap
			// (GachaListView.cs:68) opens it through GachaController.cs:136.
			{ typeof(App.Controller.Gacha.GachaController), new[] { typeof(App.View.Gacha.GachaListsView) } },
			// A dialog's parts: GachaCollectionListsView.cs:22 lays out what GachaCollectionController.cs:36 hands; a
			// cell's tap (GachaCollectionListView.cs:86) opens its detail through GachaController.cs:118.
			{ typeof(App.Controller.Gacha.GachaCollectionController), new[] { typeof(App.View.Gacha.GachaCollectionListsView) } },
			// StarCoinController.cs:46 hands the exchanges as "List" to a bound list; a row's tap (ExchangeItemView.cs:40)
			// sends OnExchange (StarCoinController.cs:92).
			{ typeof(App.Controller.StarCoin.StarCoinController), new[] { typeof(App.View.Common.Bind.BindListView) } },
			// StarShopBaseController.cs:39,40 hand the contents and their "Total", the count a paginator reads
			// (BindPaginatorView.cs:59); a cell's tap sends OnSelect (StarShopItemView.cs:71). A tab sends the method it
			// names with itself (MenuTabButtonView.cs:70).
			{ typeof(App.Controller.StarShop.StarShopAvatarController), new[] { typeof(App.View.Common.Bind.BindPaginatorView), typeof(App.View.StarShop.AvatarMenuTabButtonView) } },
		};

		// Objects that the editor put under the scene's or a dialog's controller and no field holds: "<Controller>.<name>" → the
		// component (its values below, by that name).
		public static readonly Dictionary<string, Type> Children = new Dictionary<string, Type> {
			// KitchenOtherController.cs:161 hands the friend's stoves to a bound list; BindHelper.cs:199 is the only list
			// that makes container rows; StoveStatusHelp.cs:112 sends its tap to the controller (:179).
			{ "KitchenOtherController.Stoves", typeof(App.View.Common.Bind.BindContainerListView) },
			// FloorOtherController.cs:175 hands the friend's tables to a bound list, as the own floor's; its rows' dishes
			// send their tap to the controller (TableStatusServeView.cs:97).
			{ "FloorOtherController.Tables", typeof(App.View.Common.Bind.BindContainerListView) },
			// Debug tools. DevToolManager.cs:158 and :49 lead to DebugMioRoom and DebugStoryCinema, which the debug menu
			// lists; its alert is the menu's, as DebugToolController.cs:11 holds one.
			{ "DebugToolController.DevToolManager", typeof(DevToolManager) },
			// CharaEditPanelController.cs:41 hands the chosen character to its parent, CharaEditDebugController.cs:34.
			{ "CharaEditDebugController.CharaEditPanelController", typeof(CharaEditPanelController) },
			// DebugPanelController.cs:82 searches interiors on SceneDecoRoomEdit, else avatars, for ClosetController.cs:93.
			{ "ClosetController.DebugPanelController", typeof(DebugPanelController) },
			{ "DecoRoomEditController.DebugPanelController", typeof(DebugPanelController) },
			// APIChangerView.cs:12 asks its scene's controller for the domains that APIChangeController.cs:28 loaded.
			{ "APIChangeController.APIChangerView", typeof(APIChangerView) },
			// DebugToolAvatarDxController.cs:29 finds its avatar view among its children, as the editor put it there.
			{ "DebugToolAvatarDxController.MyAvatarView", typeof(MyAvatarView) },
			// The quest dialog's steps and rewards: StepListView.cs:80 and RewardListView.cs:28 read the lists that
			// QuestDetailController.cs:102,103 hand them; StepView.cs:97 sends a step's tap to that dialog.
			{ "QuestDetailController.Steps", typeof(StepListView) },
			{ "QuestDetailController.Rewards", typeof(RewardListView) },
			// The quest board's list: QuestboardDialogController.cs:36 hands it the quests, QuestboardItemView.cs:41 takes
			// that dialog for each row's taps.
			{ "QuestboardDialogController.List", typeof(App.View.Common.Bind.BindSingleListView) },
			// A recipe event's quest lines and its rewards: FeatureRecipeDialog.cs:71 and FeatureRecipeRewardDialog.cs:230
			// hand the lists; RecipeQuestView.cs:89,94 and RecipeRewardView.cs:131 send a row's taps to those dialogs.
			{ "FeatureRecipeDialog.QuestList", typeof(App.View.Common.Bind.BindSingleListView) },
			{ "FeatureRecipeRewardDialog.RewardList", typeof(App.View.Common.Bind.BindSingleListView) },
			// The kitchen's help history: KitchenHelpHistoryDialogController.cs:27 hands the helpers to a bound list;
			// HelperItemView.cs:52 sends a row's tap to that dialog (:46).
			{ "KitchenHelpHistoryDialogController.Helpers", typeof(App.View.Common.Bind.BindSingleListView) },
		};

		// The views that the editor put under a controller and the code binds by their own key, with no field that
		// names them: a child named after the last class, carrying the classes.
		public static readonly Dictionary<Type, Type[]> Views = new Dictionary<Type, Type[]> {
			// FaqListView.cs:21 draws the FaqList that FaqController.cs:89,96 hand, :48 lays its rows out with the grid.
			{ typeof(FaqController), new[] { typeof(UIGrid), typeof(App.View.FaqListView) } },
		};

		// What the editor's import gives an asset that is not here (a blank placeholder): "<Class>.<field>" → the value.
		public static readonly Dictionary<string, object> Assets = new Dictionary<string, object> {
			// AvatarViewBase.cs:398 looks the avatar's material up among the sprite's by the name at :30, and :466
			// puts the dressed avatar's texture on it: an avatar animation is drawn with that material.
			{ "SsAnimation.Materials", new[] { new UnityEngine.Material((UnityEngine.Shader)null) { name = "Avatar_texture_Mat_NonColorMixAlpha" } } },
			// MyAvatarContainerView.cs:80 takes the avatar's food part, :84 carries the served dishes on it.
			{ "SsAnimation.PartList", new[] { new SsPartRes { Name = "food" } } },
		};

		// Component classes whose wired objects are prefab assets outside the hierarchy, instantiated on use.
		public static readonly Type[] Prefabs = {
			// ContainerViewBase.cs:35 instantiates the status view it shows, :36 activates the copy; :33 clears the
			// row's children (the stoves' and the tables' rows).
			typeof(App.View.Common.StatusBase),
			// HelpManager.cs:199 instantiates the gauge, :201 activates the copy, :203 waits until it destroys itself.
			typeof(App.Controller.Kitchen.HelpGauge),
			// Popup.cs:20,29 instantiate a status view's unlock and time-short popups; TableAnimation.cs:131 activates
			// every child of a table's status view.
			typeof(App.Controller.PopupDialogController),
		};

		// Wired objects that the editor saved inactive, "<Component>.<field>[.<field>…]": the code opens them itself.
		public static readonly string[] Inactive = {
			// KitchenIceBoxController.cs:68 draws the ice box list on enable, which KitchenController.cs:313 loads first;
			// KitchenController.cs:1015 opens it, :1067 closes it.
			"KitchenController.kitchenIceBoxController",
			// FeverRemainTimer.cs:119 shows it when a fever starts, which starts its countdown (TimerBase.cs:83), and
			// :114 hides it when the countdown ends.
			"FeverController.gachaFeverRemainTimer",
		};

		// The function that a clip's event calls on the animated object, "<Class>.<Method>", by the clip's name.
		public static readonly Dictionary<string, string> ClipEvents = new Dictionary<string, string> {
			// GachaAnimationController.cs:126 plays Gacha_1 and waits for OnReadyCake, which :124 says the clip's event
			// calls; GachaSEController.cs:22 sends it to the animated object's parent, where :138 plays on.
			{ "Gacha_1", "GachaSEController.ReadyCake" },
		};

		// Values that the editor sets and the code reads with no default: "<Component>.<field>[.<field>…]" → the value
		// of the last field (a component class for a GameObject field: the prefab's controller or row view; a count for
		// a list; a class for a field typed with an abstract class).
		public static readonly Dictionary<string, object> Values = new Dictionary<string, object> {
			// Dialogs that go on after closing themselves, while their close plays (ControllerBase.cs:201 waits on the
			// animation): StatusDialogController.cs:135 closes, :137 opens the relation dialog on itself, its load ends
			// with an animation (:57); ShopDialogBuyDoneController.cs:93 closes, :97 waits a frame to open the coin
			// shop, and :75 clears the dialog animation's content (:27).
			{ "StatusDialogController.controllerAnimation", typeof(App.View.Animation.DialogAnimation) },
			{ "ShopDialogBuyDoneController.controllerAnimation", typeof(App.View.Animation.DialogAnimation) },
			// AvatarViewBase.cs:229 reads it; MyController.cs:349 hands the own avatar, :374 waits on this view.
			{ "MyController.myAvatarView.avatarView.BindPath", "MyAvatar" },
			// AvatarViewBase.cs:229 reads it; MyController.cs:356 hands the visitor's avatar, :381 waits on this view.
			{ "MyController.visitorAvatarView.avatarView.BindPath", "FriendAvatar" },
			// AvatarViewBase.cs:229 reads it; KitchenController.cs:271 hands the own avatar, :282 waits on this view.
			{ "KitchenController.myAvatarContainer.avatarView.BindPath", "MyAvatar" },
			// AvatarViewBase.cs:229 reads it; KitchenOtherController.cs:64 hands the own avatar, :68 waits on this view.
			{ "KitchenOtherController.myAvatarContainer.avatarView.BindPath", "MyAvatar" },
			// AvatarViewBase.cs:229 reads it; KitchenOtherController.cs:80 hands the friend's avatar, :85 waits on it.
			{ "KitchenOtherController.friendAvatar.BindPath", "FriendAvatar" },
			// AvatarViewBase.cs:229 reads it; FloorBaseController.cs:64 hands the own avatar, :81 waits on this view.
			{ "FloorBaseController.floorMyView.avatarView.BindPath", "MyAvatar" },
			// AvatarViewBase.cs:229 reads it; FloorController.cs:1012 hands the visitor's avatar, :974 and :1021 wait
			// for this view to dress it.
			{ "FloorController.floorVisitorView.avatarView.BindPath", "VisitorAvatar" },
			// Kitchen
			// BindHelper.cs:166 reads it; KitchenController.cs:269 hands the own stoves.
			{ "KitchenController.containerList.BindPath", "Stoves" },
			// BindHelper.cs:196 instantiates the row, :199 asks it for its view; StoveContainerView.cs:70 picks the stove's status.
			{ "KitchenController.containerList.listPrefab", typeof(App.View.Kitchen.StoveContainerView) },
			// The ice box's nine views a page are its cards, as PagedIceBoxDialogController.cs:133 asks its panel's for
			// an IceBoxItemView; IceBoxItemView.cs:46 shows the stock of each.
			{ "PagedIceBoxDialogController.recipeViews", new[] { typeof(IceBoxItemView), typeof(IceBoxItemView), typeof(IceBoxItemView),
				typeof(IceBoxItemView), typeof(IceBoxItemView), typeof(IceBoxItemView), typeof(IceBoxItemView), typeof(IceBoxItemView),
				typeof(IceBoxItemView) } },
			// PagedRecipeDialogController.cs:331 fills nine recipe views a page, :283 counts nine recipes a page.
			{ "PagedRecipeDialogController.recipeViews", 9 },
			// RecipeDetailDialogController.cs:113 reads the first rank star; no line names how many the row holds.
			{ "RecipeDetailDialogController.rank", 1 },
			// BindPaginatorView.cs:123,129 read the total and the list that ChefLevelupResultDialogController.cs:89-94 set,
			// :287 the cells a page holds, the maxListNum (BindHelper.cs:464) that :494 loads as a page; the recipes' rows
			// are LevelupResultItemRecipeView.cs:46's Recipes, the unlocks' LevelupResultItemView.cs:54's UnlockedInfo.
			{ "ChefLevelupResultDialogController.recipePaginatorView.BindPath", "Recipes" },
			{ "ChefLevelupResultDialogController.recipePaginatorView.pathOfTotalCount", "RecipeTotal" },
			{ "ChefLevelupResultDialogController.recipePaginatorView.listPrefab", typeof(App.View.Recipe.LevelupResultItemRecipeView) },
			{ "ChefLevelupResultDialogController.recipePaginatorView._itemCountPerPage", 10 },
			{ "ChefLevelupResultDialogController.statusPaginatorView.BindPath", "Statuses" },
			{ "ChefLevelupResultDialogController.statusPaginatorView.pathOfTotalCount", "StatusTotal" },
			{ "ChefLevelupResultDialogController.statusPaginatorView.listPrefab", typeof(App.View.Common.LevelupResultItemView) },
			{ "ChefLevelupResultDialogController.statusPaginatorView._itemCountPerPage", 10 },
			// StarsView.cs:83 draws MAX_RATING (:17) stars.
			{ "StarsView.stars", 4 },
			// BindHelper.cs:166 reads it, :196 makes the rows; KitchenOtherController.cs:161 hands the friend's stoves.
			{ "KitchenOtherController.Stoves.BindPath", "Stoves" },
			{ "KitchenOtherController.Stoves.listPrefab", typeof(App.View.Kitchen.StoveOtherContainerView) },
			// DirectiveTutorialManager.cs:76 keys the hint by its type, :86 shows its prefab; KitchenOtherController.cs:92,297
			// show the help and the random visit hints, the ones HelpDirectiveTutorialController.cs:27 and
			// RandomVisitDirectiveTutorialController.cs:31 save.
			{ "KitchenOtherController.helpDTManager.type", DirectiveTutorialManager.Type.Help },
			{ "KitchenOtherController.helpDTManager.directiveTutorialPrefab", typeof(HelpDirectiveTutorialController) },
			{ "KitchenOtherController.randomVisitDTManager.type", DirectiveTutorialManager.Type.RandomVisit },
			{ "KitchenOtherController.randomVisitDTManager.directiveTutorialPrefab", typeof(RandomVisitDirectiveTutorialController) },
			// DirectiveTutorialManager.cs:76 reads its type, :91 opens its prefab; KitchenController.cs:770 shows the recipe
			// level-up hint.
			{ "KitchenController.recipeLevelupDTManager.type", DirectiveTutorialManager.Type.RecipeLevelup },
			{ "KitchenController.recipeLevelupDTManager.directiveTutorialPrefab", typeof(App.Controller.DirectiveTutorial.RecipeLevelupDirectiveTutorialController) },
			// StepViewBase.cs:35,53 send a step's showMessage and autoStepMessage (with the move to the next step);
			// RecipeLevelupDirectiveTutorialController.cs:11 opens the footer menu (:53,70,81), the paged recipe dialog
			// (:104, moving on once it is loaded to point at its first recipe, :119), a recipe's detail (:143,150, moving
			// on once it is loaded), and Finish (:43) closes the detail.
			{ "RecipeLevelupDirectiveTutorialController.steps", 6 },
			{ "RecipeLevelupDirectiveTutorialController.steps[0].showMessage", "OnFocusMenuButton" },
			{ "RecipeLevelupDirectiveTutorialController.steps[1].showMessage", "OnShowFooterMenu" },
			{ "RecipeLevelupDirectiveTutorialController.steps[1].autoStepMessage", "OnFocusRecipeButton" },
			{ "RecipeLevelupDirectiveTutorialController.steps[2].autoStepMessage", "OnShowPagedRecipeDialog" },
			{ "RecipeLevelupDirectiveTutorialController.steps[4].showMessage", "OnClosePagedRecipeDialog" },
			{ "RecipeLevelupDirectiveTutorialController.steps[4].autoStepMessage", "OnShowRecipeDetailDialog" },
			// Home.
			// MyController.cs:1230 hands the fixed bonus's image URL alone, the one key ImageURLDialogController.cs:32 shows;
			// no other code opens that dialog.
			{ "MyController.loginFixedBonusDialog", typeof(ImageURLDialogController) },
			// Shops and gacha.
			// BindListViewBase reads BindPath (BindHelper.cs:519) and listPrefab (:533); ShopInteriorController.cs:294 sets
			// "ShopItems", :121 takes the row's ShopInteriorItemView.
			{ "ShopInteriorController.paginatorView.BindPath", "ShopItems" },
			{ "ShopInteriorController.paginatorView.listPrefab", typeof(App.View.Shop.ShopInteriorItemView) },
			// BindPaginatorView.cs:287 reads the cells a page holds; ShopInteriorController.cs:66 and
			// BindPaginatorView.cs:494 load a page of maxListNum (BindHelper.cs:464) items, :484 counts pages loaded by it.
			{ "ShopInteriorController.paginatorView._itemCountPerPage", 10 },
			// ShopInteriorController.cs:160 shows the tab of a number, :34-41 name six.
			{ "ShopInteriorController.genreTabs", 6 },
			// The same for the avatar shop: ShopAvatarController.cs:80 loads, :383 hands the items, ShopAvatarItemView.cs:186
			// hands the row's item; AvatarViewBase.cs:229 reads the avatar that ShopAvatarController.cs:89 hands.
			{ "ShopAvatarController.paginatorView.BindPath", "ShopItems" },
			{ "ShopAvatarController.paginatorView.listPrefab", typeof(App.View.Shop.ShopAvatarItemView) },
			{ "ShopAvatarController.paginatorView._itemCountPerPage", 10 },
			{ "ShopAvatarController.myAvatarView.BindPath", "FittingAvatar" },
			// ShopAvatarController.cs:287 loads the cart in place, in the scene, whose controller its field is: a copy under
			// the cart registers itself as the scene (SceneController.cs:44), under whose UI Root (SceneManager.cs:573) the
			// cart's short peco dialog (ShopDialogCartController.cs:216) opens hidden.
			{ "ShopDialogCartController.shopAvatarController", typeof(App.Controller.Shop.ShopAvatarController) },
			// And the peco packs: ShopPecoController.cs:33 loads, :102 hands the packs, ShopPecoItemView.cs:66 the row.
			{ "ShopPecoController.paginatorView.BindPath", "ShopItems" },
			{ "ShopPecoController.paginatorView.listPrefab", typeof(App.View.Shop.ShopPecoItemView) },
			{ "ShopPecoController.paginatorView._itemCountPerPage", 10 },
			// GachaTopController.cs:383,387 open a draw's result with a GachaResult and an OnClose, which
			// GachaResultController.cs:93,95 read; it shows a multiple draw at :150.
			{ "GachaTopController.gachaResultDialogPrefab", typeof(App.Controller.Gacha.GachaResultController) },
			{ "GachaTopController.gachaResultMultipleDialogPrefab", typeof(App.Controller.Gacha.GachaResultController) },
			// BindHelper.cs:519 reads the list that StarCoinController.cs:46 hands; :533 makes an ExchangeItemView a row.
			{ "StarCoinController.BindListView.BindPath", "List" },
			{ "StarCoinController.BindListView.listPrefab", typeof(App.View.StarCoin.ExchangeItemView) },
			{ "StarShopAvatarController.BindPaginatorView.BindPath", "Contents" },
			{ "StarShopAvatarController.BindPaginatorView.listPrefab", typeof(App.View.StarShop.StarShopItemView) },
			{ "StarShopAvatarController.BindPaginatorView._itemCountPerPage", 10 },
			// StarShopItemController.cs:99 filters by the tab's argument; StarShopAvatarController.cs:39 names "0",
			// every item.
			{ "StarShopAvatarController.AvatarMenuTabButtonView.methodName", "OnFilterByCategory" },
			{ "StarShopAvatarController.AvatarMenuTabButtonView.argument", "0" },
			// StarShopRecipeController.cs:129 fills nine recipe views a page, :76 counts nine recipes a page.
			{ "StarShopRecipeController.recipeViews", 9 },
			// Friends and social.
			// FriendListController.cs:906 clicks a tab by its index, :873-884 name three: friend, request, search.
			{ "FriendListController.tabButtonOnList", 3 },
			// HistoryController.cs:169 clicks a tab by its index, :193-222 name three: help, present, thanks.
			{ "HistoryController.tabButtonOnList", 3 },
			// SocialFeedTopController.cs:85 clicks a tab by its index, :109-124 name three: help, friend's, own activity.
			{ "SocialFeedTopController.tabButtonOnList", 3 },
			// FriendListController.cs:594 fills a view for each friend of a page, :29 shows nine a page.
			{ "FriendListController.friendViews", 9 },
			// DirectiveTutorialManager.cs:86 opens the prefab and keys its state by type; FriendListController.cs:224 shows
			// the friend list's, the one FriendDirectiveTutorialController.cs:92,36 drives with that controller and type.
			{ "FriendListController.friendDTManager.directiveTutorialPrefab", typeof(App.Controller.DirectiveTutorial.FriendDirectiveTutorialController) },
			{ "FriendListController.friendDTManager.type", DirectiveTutorialManager.Type.Friend },
			// DirectiveTutorialController.cs:163 shows the steps in turn; FriendDirectiveTutorialController.cs:54,67,83,150
			// focus four: the friend tab, the request tab, the request button, the search tab.
			{ "FriendDirectiveTutorialController.steps", 4 },
			// FriendListSelectDialogController.cs:94,102 read the id of the filter or sort button pressed;
			// FriendListController.cs:123-137 name each choice and :164-177 give its id.
			{ "FriendListSelectDialogController.filterTab.All.buttonId", 0 },
			{ "FriendListSelectDialogController.filterTab.CanHelp.buttonId", 1 },
			{ "FriendListSelectDialogController.sortTab.Name.buttonId", 0 },
			{ "FriendListSelectDialogController.sortTab.New.buttonId", 1 },
			{ "FriendListSelectDialogController.sortTab.Old.buttonId", 2 },
			{ "FriendListSelectDialogController.sortTab.HighLevel.buttonId", 3 },
			{ "FriendListSelectDialogController.sortTab.LowLevel.buttonId", 4 },
			{ "FriendListSelectDialogController.sortTab.Login.buttonId", 5 },
			// BindPoolPaginatorView.cs:23 pages by the cells a list holds; FriendListService.cs:49,84 page a friend list ten
			// at a time. Each row is a FriendItemView: FriendItemView.cs:187-205 send the row's uid to
			// FriendListController.cs:244,366,405,441 and FriendListBaseDialogController.cs:60,75-87.
			{ "FriendListController.searchPoolPaginator.CellCount", 10 },
			{ "FriendListController.searchPoolPaginator.CellPrefab", typeof(App.View.FriendList.FriendItemView) },
			{ "FriendListBaseDialogController.poolPaginatorView.CellCount", 10 },
			{ "FriendListBaseDialogController.poolPaginatorView.CellPrefab", typeof(App.View.FriendList.FriendItemView) },
			// FriendRecommendListDialogController.cs:23 binds the recommendations as "List", a friend list of ten cells a
			// page; each row is a FriendItemView: FriendItemView.cs:187,204 send the row's uid to :31,40.
			{ "FriendRecommendListDialogController.bindPoolListView.BindPath", "List" },
			{ "FriendRecommendListDialogController.bindPoolListView.CellCount", 10 },
			{ "FriendRecommendListDialogController.bindPoolListView.CellPrefab", typeof(App.View.FriendList.FriendItemView) },
			// The history lists page the same way: HistoryController.cs:203,211,219 and SocialFeedTopController.cs:115
			// load a first page of the cells a list holds.
			{ "HistoryController.helpPaginator.CellCount", 10 },
			{ "HistoryController.presentPaginator.CellCount", 10 },
			{ "HistoryController.thanksPaginator.CellCount", 10 },
			{ "SocialFeedTopController.helpPaginator.CellCount", 10 },
			// Each help or thanks row is a HistoryView (HistoryView.cs:28 shows a History, HistoryService.cs:17,20 page
			// them), which sends the row's player to HistoryController.cs:178 and SocialFeedTopController.cs:95; its
			// subclass HistoryPresentAcceptView reads the reward that only a present carries (History.cs:26).
			{ "HistoryController.helpPaginator.CellPrefab", typeof(App.View.History.HistoryView) },
			{ "HistoryController.thanksPaginator.CellPrefab", typeof(App.View.History.HistoryView) },
			{ "SocialFeedTopController.helpPaginator.CellPrefab", typeof(App.View.History.HistoryView) },
			// RankingDialogController.cs:167 clicks a tab by its index, :173-182 name three: total, my total, friend total.
			{ "RankingDialogController.tabButtons", 3 },
			// RankingDialogController.cs:135,147,159 hand each tab's ranking to its list, which holds a page; each row is a
			// RankingItemView: RankingItemView.cs:130,135 send the row's uid to RankingDialogController.cs:207,220.
			{ "RankingDialogController.totalPoolPaginatorView.CellCount", 10 },
			{ "RankingDialogController.totalPoolPaginatorView.CellPrefab", typeof(App.View.Ranking.RankingItemView) },
			{ "RankingDialogController.myTotalPoolPaginatorView.CellCount", 10 },
			{ "RankingDialogController.myTotalPoolPaginatorView.CellPrefab", typeof(App.View.Ranking.RankingItemView) },
			{ "RankingDialogController.friendTotalPoolPaginatorView.CellCount", 10 },
			{ "RankingDialogController.friendTotalPoolPaginatorView.CellPrefab", typeof(App.View.Ranking.RankingItemView) },
			// RankingItemView.cs:95 alternates two background colours below the top three; which ones, no line shows.
			{ "RankingItemView.colorCycle", new List<UnityEngine.Color> { new UnityEngine.Color(), new UnityEngine.Color() } },
			// Closet and room editing.
			// ClosetController.cs:175 dresses only a shown avatar, :311 dresses it; ClosetAvatarView.cs:17 plays the
			// closet's animations.
			{ "ClosetController.myAvatarView", typeof(ClosetAvatarView) },
			// AvatarViewBase.cs:229 reads it; ClosetController.cs:91 hands the avatar being fitted.
			{ "ClosetController.myAvatarView.BindPath", "MyAvatar" },
			// BindPaginatorView.cs:129,289 lay out a page of the maxListNum (BindHelper.cs:464) items that
			// ClosetController.cs:158 loads; :93 hands the items.
			{ "ClosetController.paginatorView.BindPath", "ClosetItems" },
			{ "ClosetController.paginatorView._itemCountPerPage", 10 },
			{ "ClosetController.paginatorView.listPrefab", typeof(ClosetItemView) },
			// DirectiveTutorialManager.cs:76 keys the hint by its type, :86 shows its prefab; the managers are named for
			// the hints (DirectiveTutorialManager.cs:32-36), ClosetSave and Interior have their own controllers, the
			// others the common one that takes the hint's type (CommonDirectiveTutorialController.cs:8), as Interior's
			// does (InteriorDirectiveTutorialController.cs:10).
			{ "ClosetController.closetDTManager.type", DirectiveTutorialManager.Type.Closet },
			{ "ClosetController.closetDTManager.directiveTutorialPrefab", typeof(CommonDirectiveTutorialController) },
			{ "ClosetController.closetDTManager.directiveTutorialPrefab.type", DirectiveTutorialManager.Type.Closet },
			{ "ClosetController.closetSaveDTManager.type", DirectiveTutorialManager.Type.ClosetSave },
			{ "ClosetController.closetSaveDTManager.directiveTutorialPrefab", typeof(ClosetSaveDirectiveTutorialController) },
			{ "DecoRoomEditController.interiorDTManager.type", DirectiveTutorialManager.Type.Interior },
			{ "DecoRoomEditController.interiorDTManager.directiveTutorialPrefab", typeof(InteriorDirectiveTutorialController) },
			{ "DecoRoomEditController.interiorDTManager.directiveTutorialPrefab.type", DirectiveTutorialManager.Type.Interior },
			{ "DecoRoomEditController.interiorSaveDTManager.type", DirectiveTutorialManager.Type.InteriorSave },
			{ "DecoRoomEditController.interiorSaveDTManager.directiveTutorialPrefab", typeof(CommonDirectiveTutorialController) },
			{ "DecoRoomEditController.interiorSaveDTManager.directiveTutorialPrefab.type", DirectiveTutorialManager.Type.InteriorSave },
			{ "DecoRoomEditController.interiorNoSaveDTManager.type", DirectiveTutorialManager.Type.InteriorNoSave },
			{ "DecoRoomEditController.interiorNoSaveDTManager.directiveTutorialPrefab", typeof(CommonDirectiveTutorialController) },
			{ "DecoRoomEditController.interiorNoSaveDTManager.directiveTutorialPrefab.type", DirectiveTutorialManager.Type.InteriorNoSave },
			// DirectiveTutorialController.cs:57,163 show steps[0] as a hint loads: a hint has a step at least; these
			// controllers name none of theirs.
			{ "CommonDirectiveTutorialController.steps", 1 },
			{ "ClosetSaveDirectiveTutorialController.steps", 1 },
			{ "InteriorDirectiveTutorialController.steps", 1 },
			{ "HelpDirectiveTutorialController.steps", 1 },
			{ "RandomVisitDirectiveTutorialController.steps", 1 },
			{ "MyOtherDirectiveTutorialController.steps", 1 },
			// DecoRoomEditController.cs:568-572 hands it the OK button's action, which ConfirmDialogController.cs:36 takes.
			{ "DecoRoomEditController.confirmAllClearDialogPrefab", typeof(ConfirmDialogController) },
			// DecoRoomEditController.cs:1208,1220 show the panel of a tab's number, :43-51 names the six tabs.
			{ "DecoRoomEditController.PanelFilterbuttons", 6 },
			// DecoRoomEditController.cs:252 pages the furniture by ten, :1134 hands them, :1135 their total.
			{ "DecoRoomEditController.paginatorView.BindPath", "InteriorItems" },
			{ "DecoRoomEditController.paginatorView._itemCountPerPage", 10 },
			{ "DecoRoomEditController.paginatorView.listPrefab", typeof(DecoRoomEditInteriorItemView) },
			// DecoRoomEditController.cs:256 pages the rooms by the server's count, :414 hands a page, :418 its count
			// under the path that this paginator names: any but the furniture's "Total"; a page's cells are
			// maxListNum's (BindHelper.cs:464).
			{ "DecoRoomEditController.roomSelectPaginatorView.BindPath", "SelectRooms" },
			{ "DecoRoomEditController.roomSelectPaginatorView.pathOfTotalCount", "SelectRoomsTotal" },
			{ "DecoRoomEditController.roomSelectPaginatorView._itemCountPerPage", 10 },
			{ "DecoRoomEditController.roomSelectPaginatorView.listPrefab", typeof(DecoRoomEditRoomSelectView) },
			// Floor.
			// BindHelper.cs:166 reads it; FloorController.cs:1011 hands the tables to the list that
			// TableListManager.cs:45 keeps beside it.
			{ "FloorController.tableListManager.BindPath", "Tables" },
			// BindHelper.cs:196 makes a row of it; :199 asks the row for its ContainerViewBase, TableContainerView.cs:120
			// takes the table.
			{ "FloorController.tableListManager.listPrefab", typeof(App.View.Floor.TableContainerView) },
			// RecipeQuestBoard.cs:36 reads it, :47 makes a row each for the feature quests that FloorController.cs:1013
			// hands, and :94 adds the EP that FloorController.cs:1894 drops to them.
			{ "FloorController.recipeQuestBoard.BindPath", "FeatureQuests" },
			{ "FloorController.recipeQuestBoard.itemPrefab", typeof(App.View.Feature.Recipe.RecipeQuestFloorView) },
			// FloorController.cs:2141 opens it with a Msg and an AutoCloseTime, which VisitorMsgDialogController.cs:23,24 reads.
			{ "FloorController.visitorMsgPrefab", typeof(App.Controller.Floor.VisitorMsgDialogController) },
			// BindHelper.cs:166 reads it; FloorOtherController.cs:175 hands the friend's tables.
			{ "FloorOtherController.Tables.BindPath", "Tables" },
			// BindHelper.cs:196 makes a row of it, as on the own floor.
			{ "FloorOtherController.Tables.listPrefab", typeof(App.View.Floor.TableContainerView) },
			// HoldingFoodsView.cs:59 fades each dish it holds, a copy of this sprite (TableAnimation.cs:387), by its
			// FadeAnimation.
			{ "TableAnimation.sprite", typeof(FadeAnimation) },
			// FloorRouletteController.cs:126 opens it as a dialog with the Reward, :131 asks it for its controller.
			{ "FloorRouletteController.itemResultAnimation", typeof(App.Controller.Common.RewardGetDialogController) },
			// FloorController.cs:680 opens it with the RaidAppear that GourmetwriterConfirmDialogController.cs:31 reads.
			{ "FloorController.raidConfirmDialog", typeof(App.Controller.Floor.GourmetwriterConfirmDialogController) },
			// FloorController.cs:733 opens it with the Rewards and Label that GWRewardDialogController.cs:20,21 reads.
			{ "FloorController.gwRewardDialog", typeof(App.Controller.Floor.GWRewardDialogController) },
			// FloorController.cs:775 opens it with the Msg and AutoCloseTime that GourmetwriterMsgDialogController.cs:36,37
			// reads.
			{ "FloorController.gwMsgDialog", typeof(App.Controller.Floor.GourmetwriterMsgDialogController) },
			// FloorController.cs:1562 puts the gauge under the header and :1564 asks it for its GWReserchView.
			{ "FloorController.gwReserchGauge", typeof(GWReserchView) },
			// TableContainerView.cs:144 shows it for a gold dish, which TableStatusServeView.cs:50 marks rare.
			{ "TableContainerView.serveRarePrefab", typeof(TableStatusServeView) },
			// TableContainerView.cs:151 shows it for a table upgrading with a dish still on it.
			{ "TableContainerView.serveupgradePrefab", typeof(TableStatusUpgradeserveView) },
			// IceBoxServeDialogController.cs:76 reads the first rank star, as the recipe detail does.
			{ "IceBoxServeDialogController.rank", 1 },
			// Home: presents and banners.
			// MyPresentController.cs:166 finds a tab by its type; :20 names the item tab, :122 "item or food" (料理), the
			// food presents that :305 serves.
			{ "MyPresentController.presentTabList", new[] { new MyPresentController.PresentTab { type = "item" }, new MyPresentController.PresentTab { type = "food" } } },
			// MyPresentController.cs:93 binds a tab's presents under its list's key, as :99 binds its count under the tab's
			// type: each list's key is its tab's type.
			{ "MyPresentController.presentTabList[0].paginatorView.BindPath", "item" },
			{ "MyPresentController.presentTabList[1].paginatorView.BindPath", "food" },
			// BindPoolListView.cs:386 makes the rows of a tab's list; MyPresentController.cs:93 binds the presents, whose
			// row PresentItemView.cs:58 shows.
			{ "MyPresentController.presentTabList[0].paginatorView.CellPrefab", typeof(App.View.My.PresentItemView) },
			{ "MyPresentController.presentTabList[1].paginatorView.CellPrefab", typeof(App.View.My.PresentItemView) },
			// BindPoolListView.cs:284 shows as many rows as the cell count, MyPresentController.cs:82 asks for a page of
			// that many; MyPresentService.cs:24 names a page of presents twenty.
			{ "MyPresentController.presentTabList[0].paginatorView.CellCount", 20 },
			{ "MyPresentController.presentTabList[1].paginatorView.CellCount", 20 },
			// MyPresentReceivedController.cs:56 binds the received presents as "List", :71 plays the drop of each row under
			// listParent, PresentReceivedItemView.cs:40 shows one: a list of a row a present.
			{ "MyPresentReceivedController.listParent", typeof(App.View.Common.Bind.BindSingleListView) },
			{ "MyPresentReceivedController.listParent.BindPath", "List" },
			{ "MyPresentReceivedController.listParent.itemPrefab", typeof(App.View.My.PresentReceivedItemView) },
			// Carousel.cs:67 pages through as many banners as BannerController.cs:40 counts; BannerController.cs:39 binds the
			// banners, each a page of the carousel's grid (Carousel.cs:51), BannerView.cs:16 showing one.
			{ "BannerController.carousel.BindPath", "BannerCount" },
			{ "BannerController.carousel.grid", typeof(App.View.Common.Bind.BindSingleListView) },
			{ "BannerController.carousel.grid.BindPath", "BannerList" },
			{ "BannerController.carousel.grid.itemPrefab", typeof(App.View.My.BannerView) },
			// ThanksLetterIconView.cs:17-24 is the thanks-letter icon's button: it holds the icon's view, whose class
			// (MyIconThanksLetterView.cs:10) has no OnClick of its own; MyIconViewManager.cs:20 holds the icon.
			{ "MyIconViewManager.thanksLetterView", typeof(App.View.ThanksLetter.ThanksLetterIconView) },
			// BindPoolGridPaginatorView.cs:28 pages by the cells of its grid; ThanksLetterService.cs:145 pages the senders
			// as friends (History.cs:36), which FriendListService.cs:45 pages ten at a time: one column of ten.
			{ "ThanksLetterHistoryDialogController.paginatorView.CellCount", new UnityEngine.Vector2(1, 10) },
			// NoticeDialogController.cs:38 and InfoDialogController.cs:32 bind the notices as "NoticeList" in the dialog's
			// body; NoticeListView (NoticeView.cs:11) makes a row of each, NoticeView.cs:51 shows one.
			{ "NoticeDialogController.noticeDialogBody", typeof(NoticeListView) },
			{ "NoticeDialogController.noticeDialogBody.BindPath", "NoticeList" },
			{ "NoticeDialogController.noticeDialogBody.listPrefab", typeof(NoticeView) },
			// InfoDetailDialogController.cs:58,61 size the scroll bar of the detail's panel, with or without its link button.
			{ "InfoDetailDialogController.draggablePanel.verticalScrollBar", typeof(UIScrollBar) },
			{ "InfoDetailDialogController.draggablePanel.verticalScrollBar.background", typeof(UISprite) },
			// StatusDialogController.cs:210 opens it to edit the own profile; SettingProfileController.cs:20 edits it, and
			// holds the way back to the status dialog (:68).
			{ "StatusDialogController.dialog", typeof(App.Controller.Setting.SettingProfileController) },
			// SettingProfileController.cs:256 opens it again under home once the profile is saved: the status dialog,
			// whose OnLoad (StatusDialogController.cs:84,112) shows the own user.
			{ "SettingProfileController.MyStatusDialog", typeof(StatusDialogController) },
			// MyOtherController.cs:565 waits for the box's opening animation to close, as LuckyBoxAnimeController.cs:13 does
			// when the animation ends; :593 shows the box's content, the LuckyBox that LuckyBoxDialogController.cs:10 reads.
			{ "MyOtherController.luckyBoxAnimeDialogPrefab", typeof(LuckyBoxAnimeController) },
			{ "MyOtherController.luckyBoxResultDialogPrefab", typeof(LuckyBoxDialogController) },
			// DirectiveTutorialManager.cs:76 keys the hint by its type (MyOther, the default), :86 shows its prefab;
			// MyOtherController.cs:180 shows the home visit's hint, the one MyOtherDirectiveTutorialController.cs:33 saves.
			{ "MyOtherController.directiveTutorialManager.directiveTutorialPrefab", typeof(MyOtherDirectiveTutorialController) },
			// PresentHistoryController.cs:87 clicks a tab by its index, :114 names the one this screen has: present; :116 loads
			// a first page of the cells its list holds, as the history scene's lists do.
			{ "PresentHistoryController.tabButtonOnList", 1 },
			{ "PresentHistoryController.presentPaginator.CellCount", 10 },
			// Debug tools.
			// CharaEditPanelController.cs:98 shows the characters in its grid (:16, opened at :34), a row each:
			// CharaNameView.cs:31 hands its character to the panel's OnCharaSelect.
			{ "CharaEditPanelController.grid", typeof(BindSingleListView) },
			{ "CharaEditPanelController.grid.BindPath", "Characters" },
			{ "CharaEditPanelController.grid.itemPrefab", typeof(CharaNameView) },
			// CharaSaveDebugController.cs:76,89 have the scene's panel reload the characters after a save.
			{ "CharaSaveDebugController.editPanelController", typeof(CharaEditPanelController) },
			// MioRoomListDialogController.cs:54 asks each row of the NPC rooms for it, :57 links it to the list's drag panel.
			{ "MioRoomListDialogController.InfoPrefab", typeof(UIDragPanelContents) },
			// DebugPanelController.cs:82 asks its scene's controller for the scene's name; :112 hands it the items found.
			{ "DebugPanelController.controller", typeof(SceneController) },
			// TestQuestListController.cs:47,54 hand the quests and stories; :70,125 read the rows' checks as the lists' own
			// children, where the lists make them (BindPoolListView.cs:386) and scroll (:98); :108,109 read the counts.
			{ "TestQuestListController.list.BindPath", "QuestList" },
			{ "TestQuestListController.list.CellPrefab", typeof(TestStepView) },
			{ "TestQuestListController.list.CellContainer", typeof(UnityEngine.Transform) },
			{ "TestQuestListController.list.DragContainer", typeof(UIDraggablePanel) },
			{ "TestQuestListController.list.CellCount", 10 },
			{ "TestQuestListController.list.CellCountPerPage", 4 },
			{ "TestQuestListController.createList.BindPath", "StoryList" },
			{ "TestQuestListController.createList.CellPrefab", typeof(TestStoryView) },
			{ "TestQuestListController.createList.CellContainer", typeof(UnityEngine.Transform) },
			{ "TestQuestListController.createList.DragContainer", typeof(UIDraggablePanel) },
			{ "TestQuestListController.createList.CellCount", 10 },
			{ "TestQuestListController.createList.CellCountPerPage", 4 },
			// TestRouletteController.cs:39 hands the roulette as "Roulette", which FloorRouletteController.cs:86 takes, as
			// FloorSaleController.cs:195 hands it.
			{ "TestRouletteController.rouletteDialog", typeof(FloorRouletteController) },
			// RaidPartsDebugController.cs:61,95,105,121,162,168 open each dialog with the keys that its class reads:
			// GourmetwriterConfirmDialogController.cs:31, RaidResultDialogController.cs:111, the raid's
			// GourmetwriterMsgDialogController.cs:36, GWRewardDialogController.cs:20,21, ResultDialogController.cs:96-103
			// (as FloorSaleController.cs:65 holds it) and the common VisitorMsgDialogController.cs:23.
			{ "RaidPartsDebugController.obj", typeof(GourmetwriterConfirmDialogController) },
			{ "RaidPartsDebugController.resultDialog", typeof(RaidResultDialogController) },
			{ "RaidPartsDebugController.msgDialog", typeof(GourmetwriterMsgDialogController) },
			{ "RaidPartsDebugController.firstRewardDialog", typeof(GWRewardDialogController) },
			{ "RaidPartsDebugController.commonResultDialog", typeof(ResultDialogController) },
			{ "RaidPartsDebugController.commonMsgDialog", typeof(VisitorMsgDialogController) },
			// TestLoadAnimationController.cs:80,87 lay the loaded animations out in the table under each, not a scene's
			// controller named like the field.
			{ "TestLoadAnimationController.kitchen", typeof(UITable) },
			{ "TestLoadAnimationController.floor", typeof(UITable) },
			// FeatureRecipeTestController.cs:31 hands the floor's feature quests, which RecipeQuestBoard.cs:36 reads by its
			// key and :47 makes a row each for, as FloorController.cs:1013 hands them.
			{ "FeatureRecipeTestController.questBoard.BindPath", "FeatureQuests" },
			{ "FeatureRecipeTestController.questBoard.itemPrefab", typeof(App.View.Feature.Recipe.RecipeQuestFloorView) },
			// RecipeQuestFloorView.cs:21 is typed with the abstract base; :88,94 scale it by the quest's progress.
			{ "RecipeQuestFloorView.gauge", typeof(App.View.Common.Bind.BindScaleView) },
			// Quests and events. MyController.cs:816 opens the quest dialog; RecipeDetailDialogController.cs:421
			// takes the dialog that opened it from the quest for a QuestDetailController.
			{ "MyController.questDialogPrefab", typeof(QuestDetailController) },
			// CinemaMyController.cs:530 opens the same quest dialog from the cinema's home.
			{ "CinemaMyController.questDialogPrefab", typeof(QuestDetailController) },
			// QuestDetailController.cs:494 instantiates it for a story's cinema, :497 casts its dialog to the cinema's.
			{ "QuestDetailController.StoryCinema", typeof(CinemaDialogController) },
			// MyController.cs:689,692 pick the quest's or the board's clear effect and :697 shows it; the quest dialog's own
			// clear effect is a QuestClearDialogController (QuestDetailController.cs:23).
			{ "MyController.QuestClearAnimationPrefab", typeof(QuestClearDialogController) },
			{ "MyController.QuestboardClearAnimationPrefab", typeof(QuestClearDialogController) },
			// CinemaViewBase.cs:30 and CinemaPanelControllerBase.cs:19-48 send each step's end to the cinema by message;
			// CinemaDialogController.cs:179-202 receives them, the controller above the panels and views.
			{ "CinemaViewBase.cinema_controller", typeof(CinemaDialogController) },
			{ "CinemaPanelControllerBase.cinema_controller", typeof(CinemaDialogController) },
			// StepListView.cs:80 and RewardListView.cs:28 read them, QuestDetailController.cs:102,103 hand the lists;
			// StepListView.cs:108 and RewardListView.cs:55 ask each row for its view.
			{ "QuestDetailController.Steps.BindPath", "Steps" },
			{ "QuestDetailController.Rewards.BindPath", "Rewards" },
			{ "StepListView.stepPrefab", typeof(StepView) },
			{ "StepListView.stepNoButtonPrefab", typeof(StepView) },
			{ "RewardListView.rewardPrefab", typeof(RewardView) },
			// BindSingleListView.cs:28 reads it, :45 asks each row for its ListViewBase; QuestboardDialogController.cs:36 sets
			// "quests", QuestboardItemView.cs:55 takes a row's quest.
			{ "QuestboardDialogController.List.BindPath", "quests" },
			{ "QuestboardDialogController.List.itemPrefab", typeof(App.Questboard.QuestboardItemView) },
			// QuestboardDialogController.cs:58 opens it with the quest, QuestPopupDialogController.cs:31 reads it.
			{ "QuestboardDialogController.questlistPopup", typeof(QuestPopupDialogController) },
			// BindSingleListView.cs:28 reads them, :45 asks each row for its ListViewBase: FeatureRecipeDialog.cs:71 hands
			// the quest lines and :140 the ranking's rewards, FeatureRecipeRewardDialog.cs:230 the rewards of a line.
			{ "FeatureRecipeDialog.QuestList.BindPath", "QuestList" },
			{ "FeatureRecipeDialog.QuestList.itemPrefab", typeof(App.View.Feature.Recipe.RecipeQuestView) },
			{ "FeatureRecipeDialog.rankingRewardList.BindPath", "CurrentRewardList" },
			{ "FeatureRecipeDialog.rankingRewardList.itemPrefab", typeof(App.View.Feature.Recipe.RecipeRankingRewardView) },
			{ "FeatureRecipeRewardDialog.RewardList.BindPath", "RewardList" },
			{ "FeatureRecipeRewardDialog.RewardList.itemPrefab", typeof(App.View.Feature.Recipe.RecipeRewardView) },
			// BindSingleListView.cs:28 reads it, :45 asks each row for its ListViewBase: KitchenHelpHistoryDialogController.cs:27
			// hands the helpers, HelperItemView.cs:36 takes a row's helper.
			{ "KitchenHelpHistoryDialogController.Helpers.BindPath", "Helpers" },
			{ "KitchenHelpHistoryDialogController.Helpers.itemPrefab", typeof(App.View.Kitchen.HelperItemView) },
			// FeatureRecipeRewardDialog.cs:249 presses a line's tab, one for each of the event's lines (:190 names them
			// TabName1, TabName2 …; the data holds two); :254 presses the unreceived (0) or received (1) tab; :280 shows
			// THUMB_MAX (:18) thumbnails.
			{ "FeatureRecipeRewardDialog.categoryTabList", 2 },
			{ "FeatureRecipeRewardDialog.compTabList", 2 },
			{ "FeatureRecipeRewardDialog.rewardImage", 4 },
			// DirectiveTutorialManager.cs:76 keys the hint by its type, :91 opens its prefab; MyController.cs:520,542 show the
			// story quest's, the one StoryQuestDirectiveTutorialController.cs:56 keys by StoryQuest; its steps are the two
			// guidances whose tails :17,18 hold.
			{ "MyController.storyQuestDTManager.type", DirectiveTutorialManager.Type.StoryQuest },
			{ "MyController.storyQuestDTManager.directiveTutorialPrefab", typeof(App.Controller.DirectiveTutorial.StoryQuestDirectiveTutorialController) },
			{ "StoryQuestDirectiveTutorialController.steps", 2 },
			// The tutorial. TutorialInitializeController.cs:181,230 read a title for each of the eleven panels
			// that :72-91 list; the titles' keys are the editor's (empty: the header stays hidden).
			{ "TutorialInitializeController.titles", 11 },
			// TutorialControllerBase.cs:175 shows the panel of each of those steps: :420 takes the fifth as the room's;
			// the letter to the new nickname (StoryStepView.cs:44) follows the profile's input (InputFormView); a setup
			// view each for gender, face, hair and outfit (AvaterSetupView.cs:16-22), the avatar's confirm
			// (AvaterConfirmView), its picture at the end (FinishPanelView.cs:15).
			{ "TutorialInitializeController.panelList", new[] { typeof(SimpleImageView), typeof(SimpleImageView), typeof(InputFormView),
				typeof(StoryStepView), typeof(InteriorSetupView), typeof(AvaterSetupView), typeof(AvaterSetupView), typeof(AvaterSetupView),
				typeof(AvaterSetupView), typeof(AvaterConfirmView), typeof(FinishPanelView) } },
			// AvaterSetupView.cs:62 restores the choice of its type.
			{ "TutorialInitializeController.panelList[5].type", AvaterSetupView.SettingAvatarType.GENDER },
			{ "TutorialInitializeController.panelList[6].type", AvaterSetupView.SettingAvatarType.AVATAR },
			{ "TutorialInitializeController.panelList[7].type", AvaterSetupView.SettingAvatarType.HAIR },
			{ "TutorialInitializeController.panelList[8].type", AvaterSetupView.SettingAvatarType.CORDE },
			// A step scene's steps: TutorialStepController.cs shows steps[0] as it loads, a step's tap (StepViewBase.cs:92)
			// moves on. TutorialGuideController.cs:77 moves on from the walk's step to the next one.
			{ "TutorialGuideController.steps", new[] { typeof(TutorialStep), typeof(TutorialStep) } },
			{ "TutorialDxGuideController.steps", new[] { typeof(TutorialStep), typeof(TutorialStep) } },
			{ "TutorialStepController.steps", new[] { typeof(TutorialStep) } },
			// Settings and support.
			// BindPoolListView.cs:190 reads it; SettingNoticeController.cs:104 hands the notice settings of the tab.
			{ "SettingNoticeController.listView.BindPath", "NoticeList" },
			// BindPoolListView.cs:386 makes its rows; SettingNoticeController.cs:200 finds them as SettingNoticeItemView.
			{ "SettingNoticeController.listView.CellPrefab", typeof(App.View.SettingNoticeItemView) },
			// BindPoolListView.cs:108,109 read them; :111 names these counts.
			{ "SettingNoticeController.listView.CellCount", 10 },
			{ "SettingNoticeController.listView.CellCountPerPage", 4 },
			// SettingNoticeController.cs:91 presses the first; :168 flips between the two Category values.
			{ "SettingNoticeController.tabList", 2 },
			// SettingNoticeItemView.cs:99 picks the on (0) or off (1) sprite; the names are the editor's.
			{ "SettingNoticeItemView.toggleObjects", new[] { "", "" } },
			// LoadingBarController.cs:8 is typed with the abstract base; :79 scales it, :132 hands the width in percent.
			{ "LoadingBarController._bar", typeof(App.View.Common.Bind.BindScaleView) },
			{ "LoadingBarController._bar.BindPath", "LoadingBarWidth" },
			// FaqController.cs:57,78 open it with an id that FaqDetailController.cs:14 reads.
			{ "FaqController.detail", typeof(FaqDetailController) },
			// FaqController.cs:71,118 open it for the terms entry (85000), :74,123 for the privacy policy (86000);
			// FaqTermController.cs:22 reads which of the two it shows.
			{ "FaqController.term", typeof(FaqTermController) },
			{ "FaqController.privacypolicy", typeof(FaqTermController) },
			{ "FaqController.privacypolicy.isPrivacyPolicy", true },
		};

		// The method of a component that its tween's end calls (the tween's onFinished as the editor set it).
		public static readonly Dictionary<string, string> Finished = new Dictionary<string, string> {
			// MenuButton.cs:144-147 takes taps again only once its slide has ended, :336 names the end's handler.
			{ "MenuButton.menuSlide", "OnTweenFinish" },
			// IconMenuButton.cs:56 takes no taps while the icon menu slides, :35 takes them again at its end.
			{ "IconMenuButton.menuSlide", "OnTweenFinish" },
			// TutorialGuideController.cs:59 starts the walk, :72 names its end's handler.
			{ "TutorialGuideController.tweenAvatar", "OnFinishWalk" },
			{ "TutorialDxGuideController.tweenAvatar", "OnFinishWalk" },
		};

		// A field's object placed under another field's object of the same component, as the code reaches it.
		public static readonly Dictionary<string, string> Parents = new Dictionary<string, string> {
			// ClosetController.cs:429,438 show and hide the balloon's text through its parent, the balloon (:36).
			{ "ClosetController.avatarFukidashi", "avatarFukidashiBox" },
			// TableContainerView.cs:63 puts the steam under the table's grandparent, :64 asks its parent for the tables'
			// manager: the tutorial floor's table stands under one, as the floor's rows do.
			{ "TutorialFloorController.tableContainer", "TableListManager" },
			// InputFormView.cs:29 hides a setup panel's avatar through its parent, AvaterSetupView.cs:54 shows it again:
			// the avatar stands in the panel's container, which holds it and its parents (TutorialContainerManager.cs:27,29).
			{ "TutorialSetupViewBase.avatar", "containerManager" },
		};
	}
}
