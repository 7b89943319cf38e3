/*
 * Stores a room id under the Tutorial prefix; it reads 0 when absent, and setting it does not
 * save.
 */
namespace App.Prefs
{
	public class Tutorial : Abstract<Tutorial>
	{
		public Tutorial() : base() {
		}


		protected override string GetNs() {
			return "Tutorial";
		}


		public int roomId {
			get {
				return this.GetInt( "RoomId" );
			}
			set {
				this.SetInt( "RoomId", value );
			}
		}
	}
}
