/*
 * Turns the room decoration editor into a debug tool that loads, creates, saves and deletes rooms
 * through a DebugRoomService. OnLoad fetches the service's rooms, runs the base editor load, then
 * shows the selected room. The list dialog supplies ticked room ids through OnCheck and
 * RemoveCheck, and the save setting dialog supplies the profile and from-date. The id field
 * decides on save whether a new room is created or an existing one updated; the create button
 * resets it and each room load sets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.Controller.DebugTool;
using App.Model.Common;
using App.Model.Interior;
using App.Service;
using App.View.Common;
using App.View.Interior;

namespace App.Controller.DecoRoomEdit
{
	public class MioDecoRoomEditController : DecoRoomEditController {

		public const int NEW_CREATION_ID = -1;
		public const int DEFAULT_ROOM_ID = 1;
		public MioRoomListDialogController ListDialogController;
		public SaveSettingDialogController SaveSettingDialogController;
		public TextView ID;
		public TextView roomUpdate;

		private DebugRoomService _debugService = new DebugRoomService();
		private string _SAVE_CONFIRM_TEXT;
		private string _SAVE_DONE_TEXT;
		private string _DELETE_DONE_TEXT;
		private string _CANT_DELETE_TEXT;
		private string _CANT_LOAD_TEXT;
		private string profile;
		private System.DateTime from_date;


		/// <summary>
		/// Starts as NEW_CREATION_ID, so a save before _loadRoom succeeds creates a new room
		/// instead of updating one.
		/// </summary>
		private int id = NEW_CREATION_ID;

		/// <summary>
		/// Room ids ticked in the list dialog, kept free of duplicates by OnCheck; loading needs
		/// exactly one id, deleting at least one.
		/// </summary>
		private List<int> _checkList = new List<int>();


		public override IEnumerator OnLoad (ControllerRequest request)
		{
			// Fetched first so that _loadRoom below has the service's rooms to read.
			yield return StartCoroutine( _debugService.RequestLoad() );
			yield return StartCoroutine( base.OnLoad( request ) );
			yield return StartCoroutine( _loadRoom() );	//ルームをロード
		}

		private IEnumerator _loadRoom()
		{
			// Replaces the inherited rooms with the service's data; when that is null, the labels
			// and id keep their previous values.
			rooms = _debugService.Rooms;
			if( rooms == null )
			{
				Debug.LogWarning("rooms data is null");
				yield break;
			}

			selectedId = rooms.selected_id;
			ID.text = "ID " + selectedId.ToString();
			roomUpdate.text = "更新 " + rooms.GetRoom(selectedId).GetRoomUpdate().ToString();
			yield return StartCoroutine( roomInitializer.UpdateViewSync( rooms.GetMainRoom() ) );
			// id is set only after the view update has finished, so a later save updates this room
			// rather than creating a new one.
			id = rooms.selected_id;
		}

		/// <summary>
		/// Clears the interiors, loads the default room data, and pushes its main room to the view
		/// through the dispatcher. It then marks the state as new so the next save goes to
		/// RequestCreate; the save dialog's date is reset with null.
		/// </summary>
		public IEnumerator OnClickCreateButton()
		{
			RemoveAllInteriors();
			yield return StartCoroutine( _debugService.RequestLoadDefault() );
			rooms = _debugService.Rooms;
			dispatcher.Set( "Room", rooms.GetMainRoom() );
			dispatcher.Notify();
			id = NEW_CREATION_ID;
			// selectedId points at DEFAULT_ROOM_ID while id stays NEW_CREATION_ID; only id chooses
			// between create and update.
			selectedId = DEFAULT_ROOM_ID;
			ID.text = "ID NEW #";
			SaveSettingDialogController.SetUpDate ( null );
			yield break;
		}

		public IEnumerator OnClickUpdateButton()
		{
			ControllerRequest req = new ControllerRequest();
			yield return StartCoroutine( Global.SceneManager.LoadDialogModel( ListDialogController, req ) );
		}

		public IEnumerator OnClickSaveSettingButton()
		{
			ControllerRequest req = new ControllerRequest();
			yield return StartCoroutine( Global.SceneManager.LoadDialogModel( SaveSettingDialogController, req ) );
		}

		public void RemoveAllInteriors()
		{
			RemoveEditingInterior();
		}

		public override IEnumerator OnClickSaveButton()
		{
			yield return StartCoroutine( SaveRoomRoutine() );
		}

		/// <summary>
		/// Reads profile and from-date from the save setting dialog first, so a date that cannot be
		/// parsed throws before any dialog opens. Editing is off while the confirm dialog is shown,
		/// and its callback sets isOk.
		/// </summary>
		protected override IEnumerator SaveRoomRoutine()
		{
			SetSaveParamaters();
			EditMode = false;
			bool isOk = false;

			var reqConfirm = ControllerRequest.Create( new object[]{"Text", _SAVE_CONFIRM_TEXT} );
			yield return StartCoroutine( Global.SceneManager.InstantiateDialogModal
			                            ( confirmDialogPrefab.gameObject, reqConfirm, Root2D, (DialogController dialog) =>{
				isOk = ( dialog as ConfirmDialogController ).IsOk();
			}, null ) );

			if( isOk )
			{
				UpdateRoomsData();

				// NEW_CREATION_ID (-1) sends a create request; any other id sends an update for
				// that id.
				if( id == NEW_CREATION_ID ) yield return StartCoroutine( _debugService.RequestCreate( rooms, profile, from_date ) );
				else			            yield return StartCoroutine( _debugService.RequestUpdate( id, rooms, profile, from_date ) );


				Global.UserService.OwnUser.rooms = rooms;

				// The item paginator reloads from page 1 only when items were added or removed in
				// this edit; both id lists are then cleared for the next edit.
				if( selectedItemIds.Count > 0 || removedItemIds.Count > 0 )
				{
					yield return StartCoroutine( LoadPaginator( 1, paginatorView.maxListNum ) );
					dispatcher.Notify();
				}
				selectedItemIds.Clear();
				removedItemIds.Clear();
				
				var reqDone = ControllerRequest.Create( new object[]{"Text", _SAVE_DONE_TEXT} );
				yield return StartCoroutine( Global.SceneManager.InstantiateDialogModal
				                            ( alertDialogPrefab, reqDone, Root2D, null, null ) );
				isChanged = false;
				saveButtonToggle.Switch( false );
			}

			// Runs whether or not the save was confirmed, so a cancel also resumes editing and
			// closes the save setting dialog.
			EditMode = true;
			Global.SceneManager.CloseDialog( SaveSettingDialogController );		//Close window
		}
		
		protected override void SetLocarizeStrings()
		{
			base.SetLocarizeStrings();
			_SAVE_CONFIRM_TEXT      = Localization.instance.Get( "Common_Dialog_Confirm_Save" );
			_SAVE_DONE_TEXT         = Localization.instance.Get( "Common_Dialog_Alert_SaveDone" );
			_DELETE_DONE_TEXT       = Localization.instance.Get( "Common_Dialog_Alert_DeleteDone" );
			_CANT_DELETE_TEXT       = "You should leave 1 data at least.";
			_CANT_LOAD_TEXT         = "You should check only 1 data.";
		}

		private void SetSaveParamaters()
		{
			profile = SaveSettingDialogController.Profile.text;

			// Joins the six fields as year/month/day hour:minute:second for DateTime.Parse, which
			// reads it with the current culture. An empty or non-numeric field makes Parse throw
			// FormatException.
			string _fromDate =  SaveSettingDialogController.Year.text  + "/"
							  + SaveSettingDialogController.Month.text + "/"
							  + SaveSettingDialogController.Day.text   + " "
							  + SaveSettingDialogController.Hour.text  + ":"
							  + SaveSettingDialogController.Minute.text+ ":"
							  + SaveSettingDialogController.Second.text;

			from_date =  System.DateTime.Parse( _fromDate );
		}

		public IEnumerator OnLoadMioRoom()
		{
			// Exactly one ticked room is required; zero or several show the cannot-load alert and
			// stop here.
			if( _checkList.Count != 1 )
			{
				var reqDone = ControllerRequest.Create( new object[]{"Text", _CANT_LOAD_TEXT} );
				yield return StartCoroutine( Global.SceneManager.InstantiateDialogModal
				                            ( alertDialogPrefab, reqDone, Root2D, null, null ) );
				yield break;
			}
			RemoveAllInteriors();
			// A new service instance makes the by-id request, and _loadRoom then reads that
			// instance's rooms.
			_debugService = new DebugRoomService();
			yield return StartCoroutine( _debugService.RequestLoadById( _checkList[0] ) );
			yield return StartCoroutine( _loadRoom() );									//Loaded Room
			// The date comes from the list dialog's cache, filled when the list loaded and keyed
			// by the same room id.
			string _fromDate = ListDialogController.GetFromDateById( _checkList[0] );
			SaveSettingDialogController.SetUpDate ( _fromDate );
			
			Global.SceneManager.CloseDialog( ListDialogController );					//Close list window
		}

		public IEnumerator OnDeleteMioRoom()
		{
			// Deleting needs at least one ticked id; all ticked ids go out in one request.
			if( _checkList.Count == 0 )
			{
				var req = ControllerRequest.Create( new object[]{"Text", _CANT_DELETE_TEXT} );
				yield return StartCoroutine( Global.SceneManager.InstantiateDialogModal
				                            ( alertDialogPrefab, req, Root2D, null, null ) );
				yield break;
			}
			yield return StartCoroutine( _debugService.RequestRemove( _checkList ) );

			//Create Finish Dialog
			var reqDone = ControllerRequest.Create( new object[]{"Text", _SAVE_DONE_TEXT} );
			yield return StartCoroutine( Global.SceneManager.InstantiateDialogModal
			                            ( alertDialogPrefab, reqDone, Root2D, null, null ) );
			// Loading the scene again rebuilds the editor and the list from scratch after the
			// removal.
			Global.SceneManager.LoadScene( "DebugMioRoom" );
		}

		/// <summary>
		/// Adds a ticked room id once; ticking an id already in the list changes nothing.
		/// </summary>
		public void OnCheck( int room_id )
		{
			if( _checkList.Contains( room_id ) ) return;
			_checkList.Add( room_id );
		}

		public void RemoveCheck( int room_id )
		{
			if( _checkList.Contains( room_id ) ){
				_checkList.Remove( room_id );
			}
		}

		public string GetDeleteText()
		{
			return _DELETE_DONE_TEXT;
		}
	}

}
