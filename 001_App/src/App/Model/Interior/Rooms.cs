/*
 * Keeps the user's room list with the chosen and shown room ids, and splits the list into menu
 * pages whose size comes from server config. Page numbers count from 1 throughout.
 */
using System.Collections.Generic;

namespace App.Model.Interior
{
	/// <summary>
	/// ユーザーの部屋一覧。selected_id はマイルームに設定した部屋、show_id は表示中の部屋
	/// </summary>
	public class Rooms : ModelBase
	{
		public List<Room> rooms = new List<Room>();
		public int selected_id;
		public int show_id;
		public int page_number = 1;		// 表示中のページ（1から）

		// 部屋選択メニューの1ページの部屋数（DecoRoomEditController がメニューのページに読む数）
		static int PerPage
		{
			get { return Sy.SyServerConfig.listNumRoomSelect; }
		}

		public Room GetRoom(int id)
		{
			return rooms.Find(room => room.id == id);
		}

		public Room GetMainRoom()
		{
			return GetRoom(selected_id);
		}

		public void SetRoomData(int id, RoomItem[] data)
		{
			GetRoom(id).data = data;
		}

		public int GetPageNum()
		{
			// Ceiling division: 7 rooms at 3 per page gives (7+2)/3 = 3 pages.
			return (rooms.Count + PerPage - 1) / PerPage;
		}

		public int GetPageIndex()
		{
			return page_number;
		}

		// 部屋が入っているページ
		public int GetPageIndex(int id)
		{
			int index = rooms.FindIndex(room => room.id == id);
			// An unknown id falls back to page 1, and index 4 at 3 per page lands on page 2.
			return index < 0 ? 1 : index / PerPage + 1;
		}

		// page が 0 以下なら表示中のページ
		public List<Room> GetPageRooms(int page)
		{
			if (page <= 0)
			{
				page = page_number;
			}
			int start = (page - 1) * PerPage;
			// Past-the-end pages give an empty list, and page 3 of 7 rooms at 3 per page returns
			// only the seventh room.
			if (start < 0 || start >= rooms.Count)
			{
				return new List<Room>();
			}
			return rooms.GetRange(start, System.Math.Min(PerPage, rooms.Count - start));
		}
	}
}
