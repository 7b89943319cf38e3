/*
 * Rebuilds the floor's table objects from the array bound under "Tables". When a different array
 * arrives, the existing children are cleared and one table prefab is created per entry, then
 * scaled and placed by a TransformMapTable sized to the entry count. Each new TableView gets its
 * index and EmptyTable model before it is activated.
 */
using UnityEngine;
using App.Model.Floor;
using App.View.Common;

namespace App.View.FloorTable {
	/// <summary>
	/// Tables view.
	/// </summary>
	public class TablesView : ViewBase {
		
		#region Assets
		/// <summary>
		/// The table prefab.
		/// </summary>
		[SerializeField]
		protected GameObject	tablePrefab;
		/// <summary>
		/// The transform prefab.
		/// </summary>
		[SerializeField]
		protected GameObject	transformMapPrefab;
		#endregion
		
		#region Propaty
		/// <summary>
		/// The current tables.
		/// </summary>
		protected EmptyTable[] currentTables;
		#endregion
		
		
		protected TransformMap transformMap;
		
		public TablesView () {}
		
		#region Overwrite
		
		/// <summary>
		/// Update this instance.
		/// </summary>
		public override void UpdateView () {
			
			EmptyTable[] tables = Get("Tables") as EmptyTable[];
			// This is a reference comparison: the same array instance skips the rebuild even if
			// its contents changed.
			if( tables == currentTables ) {
				return;
			}
			
			ClearChild();
			
			int tableCount = tables.Length;

			// The map is rebuilt only when the table count differs from its Index.
			if(transformMap == null || transformMap.Index != tableCount) {
				transformMap = new TransformMapTable(transformMapPrefab, tableCount);
			}
			
			for( int i = 0; i < tableCount; i++) {
				
				GameObject tableObject = NGUITools.AddChild(gameObject, tablePrefab);
				// Map slots are 1-based, so table 0 uses slot 1.
				tableObject.transform.localScale		= transformMap.LocalScale(i+1);
				tableObject.transform.localPosition		= transformMap.LocalPosition(i+1);
				
				TableView tableView = tableObject.GetComponent<TableView>();
				tableView.TableIndex = i;
				tableView.Table		 = tables[i];
				tableObject.SetActive(true);
			}
			
			currentTables = tables;
		}
		#endregion
	}
	
}
