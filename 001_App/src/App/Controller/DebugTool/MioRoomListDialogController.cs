/*
 * Fetches the room list from the debug room service and adds one grid row per room, filling its
 * id, name and from-date labels and linking it to the shared drag panel. Row names and from-dates
 * are kept so a room's date can be looked up by id, and a later load skips rooms already shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.Service;
using App.View.Common;
using App.View.DebugTool;

namespace App.Controller.DebugTool{
	
	public class MioRoomListDialogController : DialogController
	{
		[SerializeField]
		public MioRoomInfoView InfoPrefab;

		[SerializeField]
		public UIGrid grid;

		[SerializeField]
		public UIDraggablePanel dragPanel;

		private DebugRoomService _debugService = new DebugRoomService();
		private List<string> _list = new List<string>();
		/// <summary>
		/// Keyed by room id and filled only in OnLoad, so GetFromDateById throws
		/// KeyNotFoundException for an id that was never listed.
		/// </summary>
		private Dictionary<int, string> _FromDatelist = new Dictionary<int, string>();

		public string GetFromDateById( int _id ){
			return (string)_FromDatelist[_id];
		}

		public List<string> GetList()
		{
			return _list;
		}

		public override IEnumerator OnLoad (ControllerRequest request)
		{
			yield return StartCoroutine( _debugService.RequestList() );
			var rooms = _debugService.Rooms;
			foreach( var room in rooms.rooms )
			{
				// Rows are named "room" plus the id, so this check skips ids already listed and
				// keeps the Add below from failing on a duplicate key.
				if ( _list.Contains( "room"+ room.id ) ){ continue; }

				_FromDatelist.Add( room.id, room.from_date );

				var info = NGUITools.AddChild( grid.gameObject, InfoPrefab.gameObject );
				info.name = "room" + room.id;
				var _drag = info.GetComponent<UIDragPanelContents>();
				_drag.draggablePanel = dragPanel;

				var _view = info.GetComponent< MioRoomInfoView >();
				_view.Room_id.text = room.id.ToString();
				_view.Room_name.text = room.name;
				_view.From_date.text = room.from_date;

				_list.Add( info.name );
			}
			grid.Reposition();
		}
	}

}
