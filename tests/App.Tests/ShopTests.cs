/*
 * Drives the shop, gacha, coin shop, star coin and star shop screens through scripted commands,
 * checks the requests they send and what they draw, and then checks a few model classes directly.
 * Each scenario builds a PlayerRun and may swap a canned server answer with Changed or Answer. Run
 * then takes a starting scene and commands such as "tap", "scene", "dialog", "set" and "close".
 * Output holds the requests and screens of the whole run, so a request check passes wherever the
 * request happened. Screen holds only the screen standing at the end, so checks against it see the
 * final state.
 */
using System;
using System.Linq;
using App.Model;
using App.Model.Shop;
using App.Model.StarShop;
using Xunit;

namespace App.Tests
{
	public class ShopTests
	{
		/// <summary>
		/// Path prefix of the rows on the interior shop's first page; a row index is appended, so
		/// InteriorRow + "1" taps the row after row 0.
		/// </summary>
		const string InteriorRow = "SceneShopInterior/draggablePanel/page_0000/offset/";
		/// <summary>
		/// A path followed by a handler name; the gacha draw tests tap it after buying to click
		/// through the draw animation to the result.
		/// </summary>
		const string LotAnimation = "SceneGacha/gachaTopController/gachaLotAnimationController/lotAnimation/gachaAnimationPrefab(Clone) OnClickScreen";

		// From the title home, then the commands: the gacha reads the player that the title signs in.
		static string[] Home(params string[] commands)
		{
			// Go and AgreeTerm are tapped first, so the title has signed the player in before the
			// given commands run from the Top scene.
			return new[] { "tap Go", "tap AgreeTerm" }.Concat(commands).ToArray();
		}

		/// <summary>
		/// The home must be fetched and must show the navigator line and the new, limited and event
		/// marks, all on one screen.
		/// </summary>
		[Fact]
		public void TheShopHomeShowsTheNavigatorsLineAndEachShopsMarks()
		{
			var run = new PlayerRun().Run("Shop");
			Assert.Contains("GET /shop/home", run.Output);
			// The navigator speaks one of two greetings, so the pattern accepts either one.
			Assert.Matches("AvatarLine: (いらっしゃいませ！|ゆっくり見ていってね)", run.Screen);
			Assert.Contains("IsNewAvatar: True", run.Screen);
			Assert.Contains("IsLimitedInterior: True", run.Screen);
			Assert.Contains("IsEventGacha: True", run.Screen);
			Assert.Contains("title: Header_Navi_Title_Shop", run.Screen);
		}

		[Fact]
		public void AFeverStartedFromTheShopTurnsTheGachasLine()
		{
			// The gacha is opened, left for the shop and opened again; the fever start request
			// must come somewhere in that round trip, and the last gacha screen must show the
			// fever word.
			var run = new PlayerRun().Run("Top", Home("scene Gacha", "scene Shop", "scene Gacha"));
			Assert.Contains("GET /gacha/tryFeverStart", run.Output);
			Assert.Contains("NaviAvatarWord: GachaFeverMio", run.Screen);
		}

		[Fact]
		public void FurnitureOfATypeIsBoughtWithPecoAndOwned()
		{
			// Tab 2 is the category whose list request carries category=30201 and whose genre
			// label reads 机; the buy form then sends the shorter category 302 with item 3001.
			var run = new PlayerRun().Run("ShopInterior", "tap OnClickTabIconToChangePanel 2", "tap OnClickBuy", "tap OnClickBuy");
			Assert.Contains("GET /shop/list?type=interior&page=1&sale=normal&category=30201", run.Output);
			Assert.Contains("genreText: 机", run.Screen);
			Assert.Contains("POST /shop/buy?format=json&_pf=android&_ss=s-0001 form: type=interior category=302 ids=3001 quantity=1", run.Output);
			Assert.Contains("== dialog: shopDialogBuyDone(Clone)", run.Screen);
			// The canned user starts with 1000 peco, the value the cart test below replaces, so
			// 700 left means the item took 300.
			Assert.Contains("peco: 700", run.Screen);
			Assert.Contains("selectItemQuantity: 2", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void DiamondsShortLeadFromTheDoneDialogToTheCoinShopAndNothingIsBought()
		{
			// Row 1 of the default tab is the red chair. The canned player holds 30 diamonds, so a
			// shortage of 20 means the chair costs 50, which matches the local check's first case
			// below. OnClickSupplyCoin then opens the coin shop, and no buy request is ever sent.
			var run = new PlayerRun().Run("ShopInterior", "tap " + InteriorRow + "1", "tap OnClickBuy", "tap OnClickBuy", "tap OnClickSupplyCoin");
			Assert.Contains("selectItemDetail: 赤い椅子", run.Output);
			Assert.Contains("DiamondShortage: 20", run.Output);
			Assert.DoesNotContain("POST /shop/buy", run.Output);
			Assert.Contains("== dialog: ShopCoin(Clone)", run.Screen);
		}

		[Fact]
		public void PecoShortIsCoveredWithDiamondsAndTheBuyGoesOn()
		{
			// Tab 2, row 1 costs more peco than held: the check reports 500 short, so from 1000
			// held the item costs 1500. Applying diamonds covers the gap and the buy of item 3003
			// goes on, leaving 0 peco; diamonds fall from 30 to 25, so the 500 peco cost 5
			// diamonds.
			var run = new PlayerRun().Run("ShopInterior", "tap OnClickTabIconToChangePanel 2", "tap " + InteriorRow + "1", "tap OnClickBuy",
				"tap OnClickBuy", "tap OnClickApplyCoin");
			Assert.Contains("GET /shortpeco/check?peco=500", run.Output);
			Assert.Contains("GET /shortpeco/apply_diamond?peco=500&type=shop", run.Output);
			Assert.Contains("form: type=interior category=302 ids=3003 quantity=1", run.Output);
			Assert.Contains("peco: 0", run.Screen);
			Assert.Contains("diamond: 25", run.Screen);
		}

		[Fact]
		public void TheCartBuysTheCheckedAvatarItemsAndTheOutfitIsSaved()
		{
			var run = new PlayerRun().Run("ShopAvatar", "tap SceneShopAvatar/draggablePanel/page_0000/offset/1",
				"tap SceneShopAvatar/draggablePanel/page_0000/offset/0", "tap OnClickBuy", "tap OnClickCheckBox 21", "tap OnClickBuy", "tap OnClickOk", "close");
			// Both rows are in the cart at 600; unchecking item 21 brings the total to 400, so
			// item 21 is priced at 200.
			Assert.Contains("labelTotalPeco: 600", run.Output);
			Assert.Contains("labelTotalPeco: 400", run.Output);
			// The newline after 631 makes sure 631 is the only id in the form, so the unchecked
			// item 21 is not bought; carriage returns are stripped so the check holds on any line
			// ending.
			Assert.Contains("form: type=avatar category=103 ids=631\n", run.Output.Replace("\r", ""));
			Assert.Contains("POST /avatar/save?format=json&_pf=android&_ss=s-0001 form: avatar={\"hair\":\"20\"", run.Output);
			Assert.Contains("\"tops\":\"631\"", run.Output);
			Assert.Contains("GET /avatar/load", run.Output);
			Assert.Contains("peco: 400", run.Screen);
			Assert.Contains("selectNumText: 0", run.Screen);
		}

		[Fact]
		public void TheCartsPecoShortIsCoveredWithDiamondsAndTheCartBuys()
		{
			// Changed cuts the canned user's peco from 1000 to 100; against the cart's 600 for
			// both rows that leaves the 500 shortage checked below.
			var run = new PlayerRun().Changed("user/get", "\"peco\": 1000,", "\"peco\": 100,");
			run.Run("ShopAvatar", "tap SceneShopAvatar/draggablePanel/page_0000/offset/1", "tap SceneShopAvatar/draggablePanel/page_0000/offset/0",
				"tap OnClickBuy", "tap OnClickBuy", "tap OnClickApplyCoin");
			Assert.Contains("== dialog: shortPecoDialogPrefab(Clone)\n  ShortPeco: 500", run.Output.Replace("\r", ""));
			Assert.Contains("GET /shortpeco/apply_diamond?peco=500&type=shop", run.Output);
			// Once diamonds cover the shortage, the cart buys both items, 631 and 21, in one form.
			Assert.Contains("form: type=avatar category=103 ids=631,21", run.Output);
		}

		[Fact]
		public void APecoPackIsPaidInDiamondsAndItsPecoDropsIntoTheHeader()
		{
			// A peco pack is bought with diamonds: from the canned 30 diamonds and 1000 peco, the
			// header ends at 20 and 2000, so this pack costs 10 diamonds and gives 1000 peco.
			var run = new PlayerRun().Run("ShopPeco", "tap SceneShopPeco/draggablePanel/page_0000/offset/0", "tap OnClickBuy", "tap OnClickBuy");
			Assert.Contains("GET /shop/list?type=peco", run.Output);
			Assert.Contains("GET /avatar/npc?id=1", run.Output);
			Assert.Contains("form: type=peco category=100 ids=1 quantity=1", run.Output);
			Assert.Contains("diamond: 20", run.Screen);
			Assert.Contains("peco: 2000", run.Screen);
		}

		[Fact]
		public void AMachineDrawsByDiamondsThroughTheAnimationAndDrawsAgain()
		{
			var run = new PlayerRun().Run("Top", Home("scene Gacha", "tap SceneGacha/GachaListsView/gachaListItemPrefab(Clone)",
				"tap OnClickBuyButtonByDia", "tap " + LotAnimation, "tap OnClickRetryButton"));
			Assert.Contains("resultMessage: 赤い椅子", run.Output);
			// Splitting on the request gives one more piece than it has matches, hence the minus
			// one; exactly two diamond draws must be sent, the first from the buy button and the
			// second from retry.
			Assert.Equal(2, run.Output.Split("GET /gacha/buy?gacha_id=1&buy_type=diamond").Length - 1);
			Assert.Contains("== dialog: gachaLotAnimationController", run.Screen);
			Assert.Contains("diamond: 5", run.Screen);
		}

		[Fact]
		public void ATicketDrawTakesATicketAndTheCollectionOpensAPrizesDetail()
		{
			// The first prize is a dish, which the detail names as food.
			var run = new PlayerRun().Changed("gacha/contents", "\"contentId\": 3002, \"rarity\": \"rare\", \"contentType\": \"interior\", \"name\": \"赤い椅子\"",
				"\"contentId\": 101, \"rarity\": \"rare\", \"contentType\": \"food\", \"name\": \"オムライス\"").Run("Top", Home("scene Gacha",
				"tap SceneGacha/GachaListsView/gachaListItemPrefab(Clone)", "tap OnClickBuyButtonByTicket", "tap " + LotAnimation, "tap OnClickCollectionButton",
				"tap gachaCollectionController(Clone)/GachaCollectionListsView/gachaCollectionListItemPrefab(Clone) OnClickItem"));
			// The ticket draw must spend a ticket. The collection then loads the machine's two
			// prizes, and the first prize's detail opens.
			Assert.Contains("ticket: 2", run.Screen);
			Assert.Contains("GET /gacha/contents?gacha_id=1", run.Output);
			Assert.Contains("GachaCollectionList: 2 items", run.Output);
			Assert.Contains("== dialog: collectionDetailDialog(Clone)", run.Screen);
			// The type name must follow the name on the very next line; carriage returns are
			// stripped so the check holds on any line ending.
			Assert.Contains("textView: オムライス\ntypeNameView: Food", run.Screen.Replace("\r", ""));
		}

		[Fact]
		public void AGachaDrawnWithTooFewDiamondsShowsTheShortageAndDrawsNothing()
		{
			// Machine 2 asks 220 more diamonds than the 30 held, so each buy by diamonds stops at
			// the shortage dialog. The commands try twice, closing the coin shop in between.
			var run = new PlayerRun().Run("Top", Home("scene Gacha GachaId \"2\"", "tap OnClickSelect OnClickBuyButtonByDia", "tap OnClickSupplyCoin",
				"close", "tap OnClickSelect OnClickBuyButtonByDia", "tap OnClickSupplyCoin"));
			Assert.Contains("Shortage: type coin, num 220", run.Output);
			Assert.DoesNotContain("gachaLotAnimationController", run.Output);
			Assert.Contains("== dialog: ShopCoin(Clone)", run.Screen);
			// With no draw made, the diamond count stays at the canned 30.
			Assert.Contains("diamond: 30", run.Screen);
			// Back from the coin shop, the machine takes the next draw.
			Assert.Equal(2, run.Output.Split("Shortage: type coin, num 220").Length - 1);
		}

		[Fact]
		public void ACoinShopPurchaseTheBillingRefusesShowsItsMessageAndAddsNoDiamond()
		{
			// A 1990 birth month opens the product list after the confirm. The billing refuses the
			// diamond_10 purchase, so its alert shows, diamonds stay at 30 and no coin log is
			// posted.
			var run = new PlayerRun().Run("Shop", "dialog ShopCoinController", "set ShopCoinController(Clone)/yearTextView 1990",
				"set ShopCoinController(Clone)/monthTextView 4", "tap OnClickConfirm", "tap TriggerPurchase diamond_10");
			Assert.Contains("GET /v1/products", run.Output);
			Assert.Contains("ProductList: 2 items", run.Screen);
			Assert.Contains("AlertText: 購入できませんでした。", run.Screen);
			Assert.Contains("diamond: 30", run.Screen);
			Assert.DoesNotContain("POST /shop/coinlog", run.Output);
		}

		[Fact]
		public void UnderTwentyTheProductsWaitForTheParentsConsentAndTheLawPagesOpen()
		{
			// A 2015 birth month counts as under twenty, so an age verification registration runs.
			// The index comparison requires the law dialog to open before the product request; the
			// list still loads once OK is tapped.
			var run = new PlayerRun().Run("Shop", "dialog ShopCoinController", "set ShopCoinController(Clone)/yearTextView 2015",
				"set ShopCoinController(Clone)/monthTextView 4", "tap OnClickConfirm", "tap LoadShopLawDialog payment", "close", "tap OnClickOk");
			Assert.Contains("Sollevik AgeVerificationMockService.Register", run.Output);
			Assert.True(run.Output.IndexOf("== dialog: shopLawDialog", StringComparison.Ordinal)
				< run.Output.IndexOf("GET /v1/products", StringComparison.Ordinal));
			Assert.Contains("ProductList: 2 items", run.Screen);
		}

		[Fact]
		public void PointsAreExchangedForACoinAfterTheConfirmAndTooFewPointsAreRefused()
		{
			// Row 2 asks for more points than held and is refused, so id 2 is never exchanged. Row
			// 1, the bronze coin, is confirmed and exchanged, leaving 3 bronze and 200 points.
			var run = new PlayerRun().Run("StarCoin", "tap SceneStarCoin/BindListView/List00000000002", "close",
				"tap SceneStarCoin/BindListView/List00000000001", "tap Ok");
			Assert.Contains("AlertText: not enough point", run.Output);
			Assert.Contains("confirmText: ブロンズコイン buy?", run.Output);
			Assert.Contains("GET /starcoin/exchange?id=1&", run.Output);
			Assert.DoesNotContain("GET /starcoin/exchange?id=2", run.Output);
			Assert.Contains("bronze: 3", run.Screen);
			Assert.Contains("point: 200", run.Screen);
		}

		[Fact]
		public void TheStarShopSellsTheSelectedAvatarItemForCoinsAndSavesTheOutfit()
		{
			// The avatar tab is tapped, then row 1 is chosen; buying it fails for lack of coins
			// and its alert is closed. Row 0 is then bought with content_index 0, and the outfit
			// is saved.
			var run = new PlayerRun().Run("Shop", "scene StarShopAvatar StarShopId 1", "tap SceneStarShopAvatar/AvatarMenuTabButtonView",
				"tap SceneStarShopAvatar/draggablePanel/page_0000/offset/1", "tap OnPurchase", "close",
				"tap SceneStarShopAvatar/draggablePanel/page_0000/offset/0", "tap OnPurchase", "tap Ok");
			Assert.Contains("GET /starshop/list?star_shop_id=1&shop_type=avatar", run.Output);
			Assert.Contains("AlertText: Coin is not enough!", run.Output);
			Assert.Contains("GET /starshop/purchase?star_shop_id=1&content_index=0&", run.Output);
			Assert.DoesNotContain("content_index=1", run.Output);
			Assert.Contains("POST /avatar/save", run.Output);
			// The blouse tried on first and not bought is taken off again.
			Assert.Contains("\"top\":\"630\"", run.Output);
			Assert.Contains("AlertText: success purchase!!", run.Screen);
			Assert.Contains("bronze: 1", run.Screen);
		}

		[Fact]
		public void TheRecipeStarShopPagesItsRecipesAndSellsOneForCoinsInItsDetail()
		{
			// Star shop 2 lists recipes; the first recipe's event opens its detail with a cook
			// time of 1分30秒. Buying it for coins fetches the recipe, opens the learn dialog and
			// leaves 1 bronze.
			var run = new PlayerRun().Run("Shop", "scene StarShopRecipe StarShopId 2", "tap recipeViews[0] OnClickEvent", "tap OnPurchaseCoin");
			Assert.Contains("GET /starshop/list?star_shop_id=2&shop_type=recipe", run.Output);
			Assert.Contains("cookTime: 1分30秒", run.Output);
			Assert.Contains("POST /recipe/get", run.Output);
			Assert.Contains("GET /starshop/purchase?star_shop_id=2&content_index=0&", run.Output);
			Assert.Contains("== dialog: recipeLearnDialog(Clone)", run.Screen);
			Assert.Contains("bronze: 1", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Fact]
		public void TheServersRefundSettingShowsTheNoticeWithTheDiamondsOnTheTitle()
		{
			var run = new PlayerRun();
			// The canned sync answer is read from the data directory so only the refund flag is
			// edited, and the rest of the settings stay as shipped.
			string sync = System.IO.File.ReadAllText(System.IO.Path.Combine(run.DataDir, "data", "sync", "index.json"));
			// The flag is turned on and a message added, and Answer serves this edited body for
			// sync/index before the title runs.
			run.Answer("sync/index", sync.Replace("\"rakuten_coin_refund_dialog\": \"false\",",
				"\"rakuten_coin_refund_dialog\": \"true\", \"rakuten_coin_refund_dialog_message\": \"払い戻します\","));
			// Starting at Top alone is enough; the title fetches the diamond currencies and shows
			// the refund dialog with the paid diamonds and the server's message.
			run.Run("Top");
			Assert.Contains("GET /user/getDiamondCurrencies", run.Output);
			Assert.Contains("== dialog: refundDialog(Clone)", run.Screen);
			Assert.Contains("paidDia: 100", run.Screen);
			Assert.Contains("message: 払い戻します", run.Screen);
		}

		[Theory]
		[InlineData(50, 0, true, 20, 0)]
		[InlineData(30, 0, false, 0, 0)]
		[InlineData(0, 1500, true, 0, 500)]
		[InlineData(0, 1000, false, 0, 0)]
		public void TheLocalCheckFindsWhatIsShort(int diamondFee, int pecoFee, bool isShort, int diamondShortage, int pecoShortage)
		{
			// The player holds 30 diamonds and 1000 peco. A 50 diamond fee is 20 short; a 30 fee
			// is not short, since an equal amount is enough. A 1500 peco fee is 500 short; a 1000
			// fee is not short.
			var check = ShopBuy.createInstanceForCheck(new User { diamond = 30, peco = 1000 }, diamondFee, pecoFee);
			Assert.Equal(isShort, check.isShort);
			Assert.Equal(diamondShortage, check.diamond.shortage);
			Assert.Equal(pecoShortage, check.peco.shortage);
		}

		[Fact]
		public void UncheckingACartItemTakesItsPriceOffItsCurrency()
		{
			// Item 21 costs 200 peco and item 631 costs 5 diamonds; both start selected.
			var items = new System.Collections.Generic.List<ShopItem> {
				new ShopItem { itemId = 21, peco = 200 }, new ShopItem { itemId = 631, diamond = 5 } };
			var cart = ShopCart.createInstanceFromShopItems(items);
			// updateSelect toggles: this first call unchecks 631, dropping its 5 from the diamond
			// total, which the cart calls totalCoin; the second call checks it again.
			cart.updateSelect(631);
			Assert.Equal(200, cart.totalPeco);
			Assert.Equal(0, cart.totalCoin);
			cart.updateSelect(631);
			Assert.Equal(5, cart.totalCoin);
		}

		[Theory]
		[InlineData(false, "", true)]
		[InlineData(true, "2000-01-01 00:00:00", false)]
		[InlineData(true, "2999-01-01 00:00:00", true)]
		[InlineData(true, "soon", false)]
		public void OnlyALimitedItemPastItsCloseDateIsOutOfSale(bool limited, string closeDate, bool inSession)
		{
			// An item that is not limited is in sale whatever its date. A limited item is out of
			// sale past its close date and in sale before it, and a limited item whose date reads
			// "soon" counts as out of sale.
			Assert.Equal(inSession, new ShopItem { isLimited = limited, closeDate = closeDate }.IsInSession());
		}

		[Theory]
		[InlineData(2, 1, 0, true)]
		[InlineData(2, 2, 0, false)]
		[InlineData(0, 0, 1, false)]
		public void AStarShopItemNeedsEachCoinItCosts(int bronze, int silver, int gold, bool canPurchase)
		{
			// The holder has 2 bronze, 1 silver and 0 gold, and each coin kind must cover its own
			// cost. 2/1/0 passes; 2 silver is more than the 1 held, and 1 gold is more than none.
			var coins = new App.Model.StarCoin.StarCoin { bronze = 2, silver = 1, gold = 0 };
			Assert.Equal(canPurchase, coins.CanPurchase(new StarShopContentAvatar { bronze = bronze, silver = silver, gold = gold }));
		}
	}
}
