using UnityEngine;

namespace App.View.FloorTable {
	/// <summary>
	/// Table status expand.
	/// </summary>
	public class TableStatusExpand : TableStatus {

		public TableStatusExpand () {
			
		}
		/// <summary>
		/// Init this instance.
		/// </summary>
		protected override void InitStatus(){
			// Requires a child named "Expand" under the table object.
			statusObject = gameObject.transform.FindChild("Expand").gameObject;
			statusObject.SetActive(true);
		}
		
		/// <summary>
		/// Click this instance.
		/// </summary>
		public override void Click(){
			// Clicking a locked slot does nothing; the expand dialog opens only when expansion is
			// allowed.
			if( table.can_expand ) {
				controller.SendMessage("LoadExpandDialog", table );	
			}
		}
		
		/// <summary>
		/// Draw this instance.
		/// </summary>
		public override void Draw(){
			// The condition text is only written while locked; the lock overlay follows the same
			// flag.
			if( !table.can_expand ) {
				statusObject.transform.FindChild("Info/Text").GetComponent<UILabel>().text = table.expand_cond;
			}
			statusObject.transform.FindChild("Lock").gameObject.SetActive(!table.can_expand);
		}
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		/// <returns>if result is <c>true</c> for redraw, otherwise <c>false</c> to ignore redraw.</returns>
		public override bool Update(){
			// Asks for a redraw once the slot has become a real table.
			return table.has_table;
		}
		
	}
}
