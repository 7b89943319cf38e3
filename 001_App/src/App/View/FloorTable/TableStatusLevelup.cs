using UnityEngine;

namespace App.View.FloorTable {
	/// <summary>
	/// Table status levelup.
	/// </summary>
	public class TableStatusLevelup : TableStatus {

		public TableStatusLevelup () {
			
		}
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected override void InitStatus(){
			// Requires a child named "Levelup" under the table object.
			statusObject = gameObject.transform.FindChild("Levelup").gameObject;
			statusObject.SetActive(true);
		}
		
		/// <summary>
		/// Click this instance.
		/// </summary>
		public override void Click(){
			if( table.CanLevelup() ) {
				controller.SendMessage("LoadLevelupDialog", table );	
			}
		}
		
		/// <summary>
		/// Draw this instance.
		/// </summary>
		public override void Draw(){
			if( table.CanLevelup() ) {
				// Shows the current level when level-up is possible, otherwise the condition text.
				statusObject.transform.FindChild("Info/Text").GetComponent<UILabel>().text = "レベル"+table.level.ToString();
			}else {
				statusObject.transform.FindChild("Info/Text").GetComponent<UILabel>().text = table.levelup_cond;
			}
			statusObject.transform.FindChild("Lock").gameObject.SetActive(!table.CanLevelup());
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		/// <returns>if result is <c>true</c> for redraw, otherwise <c>false</c> to ignore redraw.</returns>
		public override bool Update(){
			
			// The level-up flag is consumed here, so only the first Update after a level-up
			// returns true.
			if( table.IsLevelup ) {
				table.IsLevelup = false;
				return true;
			}
			return false;
		}
		
	}
}
