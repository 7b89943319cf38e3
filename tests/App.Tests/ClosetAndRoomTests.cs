/*
 * These tests drive the closet and room-editing scenes from the home screen and check what the
 * player sees and what gets posted. They check the avatar and room save forms, the room master and
 * unlock calls, and a thumbnail file written under the run's data folder. The Run helper adds the
 * same four-step lead-in before each test's own commands.
 */
using System.IO;
using Xunit;

namespace App.Tests
{
	public class ClosetAndRoomTests
	{
		/// <summary>
		/// Tests append a row index, so "0" taps the first item on the first page of the list.
		/// </summary>
		const string ClosetRow = "tap SceneCloset/draggablePanel/page_0000/offset/";
		// The furniture by date, newest first: wood floor, flower wallpaper, round table, table, chair.
		const string FurnitureRow = "tap SceneDecoRoomEdit/draggablePanel/page_0000/offset/";
		// The save's data: the wall and the floor first, then the room's chair.
		const string SavedRoom = "data=[{\"item_id\":9,\"pos_x\":0,\"pos_y\":0,\"pos_z\":0,\"rotation\":30101,\"type\":30101,\"child_roomItems\":null},"
			+ "{\"item_id\":10,\"pos_x\":0,\"pos_y\":0,\"pos_z\":0,\"rotation\":30102,\"type\":30102,\"child_roomItems\":null}";

		// Home, then the scene with its first-visit hint dismissed.
		static PlayerRun Run(string scene, params string[] commands)
		{
			// The four lead-in commands take slots 0 to 3, so the test's own commands start at
			// index 4. For example, two commands give an array of 6 with them at 4 and 5.
			var all = new string[commands.Length + 4];
			all[0] = "tap Go";
			all[1] = "tap AgreeTerm";
			all[2] = "scene " + scene;
			all[3] = "tap OnNextStep";
			commands.CopyTo(all, 4);
			return new PlayerRun().Run("Top", all);
		}

		[Fact]
		public void AChosenItemDressesTheAvatarAndIsSaved()
		{
			// Category 201 is opened before row 0 is tapped. The posted form expects hair "21",
			// where the unchanged outfit in the Reset test posts "20".
			var run = Run("Closet", "tap OnTabClick type 201", ClosetRow + "0", "tap OnNextStep", "tap ConfirmSaveAvatar", "tap Ok");
			Assert.Contains("avatarFukidashi: Long hair for a long day.", run.Output);
			Assert.Contains("POST /avatar/save?format=json&_pf=android&_ss=s-0001 form: avatar={\"hair\":\"21\",\"eyebrow\":\"132\"", run.Output);
			Assert.Contains("GET /avatar/load", run.Output);
			Assert.Contains("== dialog: changeDoneDialog", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("0", "ClosetItems: 8 items")]
		[InlineData("201", "ClosetItems: 6 items")]
		public void ATabListsItsCategoryAndZeroAll(string type, string shown)
		{
			var run = Run("Closet", "tap OnTabClick type 201", "tap OnTabClick type " + type);
			Assert.Contains(shown, run.Screen);
		}

		[Fact]
		public void ResetGoesBackToTheSavedOutfit()
		{
			// Reset comes after an item is chosen but before the save, so the post must carry the
			// earlier hair "20" and the speech bubble must be gone.
			var run = Run("Closet", ClosetRow + "0", "tap OnNextStep", "tap Reset", "tap ConfirmSaveAvatar", "tap Ok");
			Assert.Contains("form: avatar={\"hair\":\"20\",", run.Output);
			Assert.DoesNotContain("avatarFukidashi", run.Screen);
		}

		[Theory]
		[InlineData(true, "== scene: Closet")]
		[InlineData(false, "== scene: My")]
		public void BackAsksFirstOnlyWhenSomethingIsUnsaved(bool changed, string shown)
		{
			// Only the run that tapped an item should stay in the Closet with the back
			// confirmation open. The untouched run goes straight home.
			var run = changed ? Run("Closet", ClosetRow + "0", "tap OnNextStep", "tap OnClickBackButton") : Run("Closet", "tap OnClickBackButton");
			Assert.StartsWith(shown, run.Screen);
			Assert.Equal(changed, run.Screen.Contains("== dialog: backConfirmDialog"));
		}

		[Fact]
		public void PlacedFurnitureIsSavedAndCounted()
		{
			// Row 3 is the fourth newest, the table. The expected form lists wall, floor, item
			// 3002 of type 30302 at (3,3), then item 3001 at (6,6) with rotation 1.
			var run = Run("DecoRoomEdit", "tap OnClickListButton", FurnitureRow + "3", "tap OnClickFixButton", "tap OnClickListButton",
				"tap OnClickListButton", "tap OnClickSaveButton", "tap Ok");
			// Carriage returns are stripped so the two-line match holds whatever line endings the
			// output uses.
			Assert.Contains("textInteriorName: Table\ntextStockNum: 0 / 1", run.Output.Replace("\r", ""));
			Assert.Contains("GET /input/checkString?string=Room&", run.Output);
			Assert.Contains("POST /room/save?format=json&_pf=android&_ss=s-0001 form: id=1 name=Room " + SavedRoom
				+ ",{\"item_id\":3002,\"pos_x\":3,\"pos_y\":3,\"pos_z\":0,\"rotation\":0,\"type\":30302,\"child_roomItems\":null}"
				+ ",{\"item_id\":3001,\"pos_x\":6,\"pos_y\":6,\"pos_z\":0,\"rotation\":1,\"type\":30201,\"child_roomItems\":null}]", run.Output);
			Assert.Contains("AlertText: Common_Dialog_Alert_SaveDone", run.Screen);
			Assert.DoesNotContain("Exception", run.Output);
		}

		[Theory]
		[InlineData("OnClickFlipButton", ",{\"item_id\":3001,\"pos_x\":6,\"pos_y\":6,\"pos_z\":0,\"rotation\":0,")]
		[InlineData("OnClickRemoveButton", ",\"type\":30302,\"child_roomItems\":null}]")]
		public void TheEditButtonsActOnThePlacedItem(string button, string saved)
		{
			var run = Run("DecoRoomEdit", "tap OnClickListButton", FurnitureRow + "3", "tap " + button, "tap OnClickFixButton", "tap OnClickSaveButton", "tap Ok");
			Assert.Contains(saved, run.Output);
		}

		[Theory]
		[InlineData("2", "InteriorItems: 2 items")]
		[InlineData("0", "InteriorItems: 5 items")]
		public void AFilterPanelListsItsFurniture(string tab, string shown)
		{
			var run = Run("DecoRoomEdit", "tap ChangeFilterButtonPanel 2", "tap ChangeFilterButtonPanel " + tab);
			Assert.Contains(shown, run.Screen);
		}

		[Fact]
		public void AllClearEmptiesTheRoomButWallAndFloor()
		{
			// A table is placed first, so the test proves that AllClear removes placed furniture
			// and keeps only the wall and floor entries.
			var run = Run("DecoRoomEdit", "tap OnClickListButton", FurnitureRow + "3", "tap OnClickFixButton", "tap OnClickAllClearButton", "tap Ok",
				"tap OnClickSaveButton", "tap Ok");
			Assert.Contains("form: id=1 name=Room " + SavedRoom + "]", run.Output);
		}

		[Fact]
		public void WallpaperReplacesTheWallAndIsSavedFirst()
		{
			// Row 1, the flower wallpaper, replaces item 9 in the first slot with item 3101 of the
			// same type 30101.
			var run = Run("DecoRoomEdit", "tap OnClickListButton", FurnitureRow + "1", "tap OnClickSaveButton", "tap Ok");
			Assert.Contains("form: id=1 name=Room data=[{\"item_id\":3101,\"pos_x\":0,\"pos_y\":0,\"pos_z\":0,\"rotation\":30101,\"type\":30101,", run.Output);
		}

		[Fact]
		public void TheRoomMenuSwitchesRoomsAndSetsTheMainOneWithThumbnails()
		{
			var run = Run("DecoRoomEdit", "tap OnClickRoomSelectMenuButton", "tap OnClickRoomChange 2", "tap OnClickMySetRoom 2", "tap Ok");
			Assert.Contains("GET /room/getMaster", run.Output);
			Assert.Contains("confirmText: Room 2 \U0001F338", run.Output);
			Assert.Contains("GET /room/select?id=2&", run.Output);
			Assert.Contains("inputRoomTitle: Room 2 \U0001F338", run.Screen);
			// The menu's first opening finds no thumbnail to read and writes each room's.
			Assert.True(File.Exists(Path.Combine(run.DataDir, "app", "Thumbnail", "Thumbnail_Room", "2.png")));
		}

		[Fact]
		public void TheEditedRoomIsSavedAfterTheMainRoomIsSet()
		{
			var run = new PlayerRun();
			// This canned reply lets the emoji name pass the string check. Without it the save is
			// refused, as in the last test, and no id=2 form would be posted.
			run.Answer("input/checkString.string=Room 2 \U0001F338", "{\"error_id\": 0}");
			run.Run("Top", "tap Go", "tap AgreeTerm", "scene DecoRoomEdit", "tap OnNextStep", "tap OnClickRoomChange 2", "tap OnClickMySetRoom 2", "tap Ok",
				"tap OnClickSaveButton", "tap Ok");
			Assert.Contains("POST /room/save?format=json&_pf=android&_ss=s-0001 form: id=2 ", run.Output);
		}

		[Fact]
		public void UnlockingARoomShowsItOnTheNextPage()
		{
			var run = Run("DecoRoomEdit", "tap OnClickRoomSelectMenuButton", "tap OnClickRoomExpansionButton", "tap Ok");
			// The unlock costs 500, taking the starting 1000 peco down to the 500 checked below.
			Assert.Contains("consumptionNumText:  x 500", run.Output);
			Assert.Contains("GET /room/unlock", run.Output);
			Assert.Contains("AlertText: Room_Unlock_Complete_Message", run.Screen);
			Assert.Contains("SelectRooms: 1 items", run.Screen);
			Assert.Contains("inputRoomTitle: Room 3", run.Screen);
			Assert.Contains("peco: 500", run.Screen);
		}

		[Fact]
		public void ARoomTheMasterDoesNotAllowIsNotUnlocked()
		{
			var run = new PlayerRun();
			// This master makes room 3 need user level 5, so the alert shows that level and no
			// unlock request is sent.
			run.Answer("room/getMaster", "{\"rooms\": {\"unlocks\": [{\"number\": 3, \"needPeco\": 500, \"unlockUserLevel\": 5}, {\"number\": 4}]}}");
			run.Run("Top", "tap Go", "tap AgreeTerm", "scene DecoRoomEdit", "tap OnNextStep", "tap OnClickRoomExpansionButton");
			Assert.Contains("AlertText: 5", run.Screen);
			Assert.DoesNotContain("/room/unlock", run.Output);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void LeavingAsksFirstOnlyWhenSomethingIsUnsaved(bool changed)
		{
			// Only the run with a placed table must stay in DecoRoomEdit with the leave
			// confirmation showing. The other run goes straight to My.
			var run = changed ? Run("DecoRoomEdit", "tap OnClickListButton", FurnitureRow + "3", "tap OnClickFixButton", "tap OnClickRestaurantButton", "tap OnNextStep")
				: Run("DecoRoomEdit", "tap OnClickRestaurantButton");
			Assert.Equal(changed, run.Screen.Contains("confirmText: Common_Scene_My"));
			Assert.StartsWith(changed ? "== scene: DecoRoomEdit" : "== scene: My", run.Screen);
		}

		[Fact]
		public void ARoomNameWithAnEmojiIsRefusedAndNothingIsSaved()
		{
			// Switching to room 2 brings in its emoji name, which the default string check
			// refuses, so no room save request is made.
			var run = Run("DecoRoomEdit", "tap OnClickRoomChange 2", "tap OnClickSaveButton");
			Assert.Contains("AlertText: Room_NameSave_MatchError_Message", run.Screen);
			Assert.DoesNotContain("/room/save", run.Output);
		}
	}
}
