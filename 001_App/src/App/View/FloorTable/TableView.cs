using UnityEngine;
using App.Controller;
using App.Model.Floor;
using App.View.Common.Bind;
using App.View.FloorTable;

namespace App.View.FloorTable {
	/// <summary>
	/// One table slot; picks the level-up state for owned tables and the expand state otherwise.
	/// </summary>
	public class TableView : ViewBase {
		
		/// <summary>
		/// The table index.
		/// </summary>
		protected int	tableIndex;
		
		/// <summary>
		/// The table.
		/// </summary>
		protected EmptyTable table;
		/// <summary>
		/// The status.
		/// </summary>
		protected TableStatus status;
		
		
		public TableView() {
			
		}
		
		
		#region Accessor
		
		/// <summary>
		/// Gets or sets the index of the table.
		/// </summary>
		/// <value>The index of the table.</value>
		public int TableIndex 
		{
			get {return tableIndex;}
			set {tableIndex = value;}
		}
		
		public EmptyTable Table
		{
			get {return table; }
			set {table = value;}
		}
		
		#endregion
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		public override void UpdateView () {
			
			if( table == null)
				return;
			
			// A new status object is built on each update, so state lives in the model and not in
			// the status.
			if( table.has_table ) {
				status = new TableStatusLevelup();
			} else {
				status = new TableStatusExpand();
			}
			// Init must run before Draw because it sets the table, controller and status object.
			status.Init(this, table, GetController());
			status.Draw();
		}
		
		/// <summary>
		/// Call from NGUI-UIEventlistener.
		/// </summary>
		public void OnClick() {
			if( status != null ) {
				status.Click();
			}
		}
	}
	
}
