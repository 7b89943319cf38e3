/*
 * Stores a room data string under the Room prefix; it reads as empty when absent and is saved on
 * every write.
 */
namespace App.Prefs
{
	public class Room : Abstract<Room>
	{
		public const string KEY_MY_ROOM_DATA = "MyRoomData";


		public Room() : base() {
		}


		protected override string GetNs() {
			return "Room";
		}


		public string myRoomData {
			get {
				return this.GetString( KEY_MY_ROOM_DATA, string.Empty );
			}
			set {
				this.SetString( KEY_MY_ROOM_DATA, value );
			}
		}
	}
}
