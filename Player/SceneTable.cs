// What the editor's scenes hold that the host cannot read off a rule (DESIGN.md, "What the editor's scenes hold"):
// each entry names the line that reads it and the line that shows its value.
using System;
using System.Collections.Generic;
using App.Controller;
using App.Controller.Common;
using App.Controller.My;
using App.Controller.StoryCinema;
using App.Util;
using App.View.Navi;
using App.View.StarCoin;

namespace Player
{
	public static class SceneTable
	{
		// Scene → root controller, where neither <Scene>Controller nor the name without underscores is one.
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

		// A tagged child of the object carrying the component: QuestDetailController.cs:110 finds it, :246 asks its
		// parent for the MyController.
		public static readonly Dictionary<Type, string> ChildTags = new Dictionary<Type, string> {
			{ typeof(MyController), "3D_MyRstrn" },
		};

		// What the editor's import gives an asset that is not here (a blank placeholder): "<Class>.<field>" → the value.
		public static readonly Dictionary<string, object> Assets = new Dictionary<string, object> {
			// AvatarViewBase.cs:398 looks the avatar's material up among the sprite's by the name at :30, and :466
			// puts the dressed avatar's texture on it: an avatar animation is drawn with that material.
			{ "SsAnimation.Materials", new[] { new UnityEngine.Material((UnityEngine.Shader)null) { name = "Avatar_texture_Mat_NonColorMixAlpha" } } },
		};

		// Values that the editor sets and the code reads with no default: "<Component>.<field>[.<field>…]" → the value
		// of the last field (a component class for a GameObject field: the prefab's controller or row view).
		public static readonly Dictionary<string, object> Values = new Dictionary<string, object> {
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
			// Home (issue 8).
			// MyController.cs:1230 hands the fixed bonus's image URL alone, the one key ImageURLDialogController.cs:32 shows;
			// no other code opens that dialog.
			{ "MyController.loginFixedBonusDialog", typeof(ImageURLDialogController) },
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
		};
	}
}
