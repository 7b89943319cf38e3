/*
 * Stores a shown flag per key as the string "1" or "0" under the DirectiveTutorial prefix.
 */
namespace App.Prefs
{
	public class DirectiveTutorial : Abstract<DirectiveTutorial>
	{
		private const string VALUE_SHOWN = "1";
		private const string VALUE_NOT_SHOW = "0";


		
		public DirectiveTutorial() : base() {
		}


		#region パブリック メソッド

		public bool Get(string key) {
			// A missing key gives null, so it reads as not shown.
			return ( this.GetString( key ) == VALUE_SHOWN ) ? true : false;
		}


		public void Set(string key, bool value) {
			this.SetString( key, value ? VALUE_SHOWN : VALUE_NOT_SHOW );
		}
		

		public void Delete(string key) {
			// The removal is not saved here; it is written by the next save.
			this.Delete( key, false );
		}
		#endregion


		protected override string GetNs() {
			return "DirectiveTutorial";
		}
	}
}
