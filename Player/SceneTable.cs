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

		// The function that a clip's event calls on the animated object, "<Class>.<Method>", by the clip's name.
		public static readonly Dictionary<string, string> ClipEvents = new Dictionary<string, string> {
			// GachaAnimationController.cs:126 plays Gacha_1 and waits for OnReadyCake, which :124 says the clip's event
			// calls; GachaSEController.cs:22 sends it to the animated object's parent, where :138 plays on.
			{ "Gacha_1", "GachaSEController.ReadyCake" },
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
			// Shops and gacha.
			// BindListViewBase reads BindPath (BindHelper.cs:519) and listPrefab (:533); ShopInteriorController.cs:294 sets
			// "ShopItems", :121 takes the row's ShopInteriorItemView.
			{ "ShopInteriorController.paginatorView.BindPath", "ShopItems" },
			{ "ShopInteriorController.paginatorView.listPrefab", typeof(App.View.Shop.ShopInteriorItemView) },
			// BindPaginatorView.cs:287 reads the cells a page holds; ShopInteriorController.cs:66 and
			// BindPaginatorView.cs:494 load a page of maxListNum (BindHelper.cs:464) items, :484 counts pages loaded by it.
			{ "ShopInteriorController.paginatorView._itemCountPerPage", 10 },
			// The same for the avatar shop: ShopAvatarController.cs:80 loads, :383 hands the items, ShopAvatarItemView.cs:186
			// hands the row's item; AvatarViewBase.cs:229 reads the avatar that ShopAvatarController.cs:89 hands.
			{ "ShopAvatarController.paginatorView.BindPath", "ShopItems" },
			{ "ShopAvatarController.paginatorView.listPrefab", typeof(App.View.Shop.ShopAvatarItemView) },
			{ "ShopAvatarController.paginatorView._itemCountPerPage", 10 },
			{ "ShopAvatarController.myAvatarView.BindPath", "FittingAvatar" },
			// And the peco packs: ShopPecoController.cs:33 loads, :102 hands the packs, ShopPecoItemView.cs:66 the row.
			{ "ShopPecoController.paginatorView.BindPath", "ShopItems" },
			{ "ShopPecoController.paginatorView.listPrefab", typeof(App.View.Shop.ShopPecoItemView) },
			{ "ShopPecoController.paginatorView._itemCountPerPage", 10 },
			// GachaTopController.cs:383,387 open a draw's result with a GachaResult and an OnClose, which
			// GachaResultController.cs:93,95 read; it shows a multiple draw at :150.
			{ "GachaTopController.gachaResultDialogPrefab", typeof(App.Controller.Gacha.GachaResultController) },
			{ "GachaTopController.gachaResultMultipleDialogPrefab", typeof(App.Controller.Gacha.GachaResultController) },
		};
	}
}
