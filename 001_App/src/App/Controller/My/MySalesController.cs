/*
 * Shows the sales summary dialog, using MySales from the request or else fetching it through
 * MySalesService. If there is no usable data it asks to close, but it still binds totals, foods,
 * visitors and the table, then waits one frame before repositioning the table.
 */
namespace App.Controller.My
{
	using System.Collections;
	using UnityEngine;
	using App.Service;
	using App.Model.Myrstn;
	
	public class MySalesController : DialogController
	{
		public GameObject scrollTable;
		protected MySales mySales;
		
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			this.mySales = request.Get<MySales>("MySales");
			if(mySales == null) {
				MySalesService mySalesService = new MySalesService();
				yield return StartCoroutine(mySalesService.RequestMySales());
				mySales = mySalesService.MySales;
				
				// A failed fetch leaves the dialog with nothing bound.
				if(mySales == null) {
					yield break;
				}
			}
			
			if (!mySales.hasEnableData()) {
				// The close is requested, but the bindings below are still set.
				Global.SceneManager.CloseDialog(this);
			}
			
			dispatcher.Set("TotalPeco", mySales.totalPeco);
			dispatcher.Set("Foods", mySales.foods);
			dispatcher.Set("Visitors", mySales.visitors);
			
			dispatcher.Set("ScrollTable", scrollTable);
			dispatcher.Notify ();
			
			// Waiting one frame lets the bound rows exist before UITable repositions them.
			yield return 0;
			scrollTable.gameObject.GetComponent<UITable>().Reposition();
		}
	}
}
