/*
 * Dialog for buying an extra floor table. Loading publishes the requested table to bound views.
 * Purchase asks the floor service to add a table, copies the returned peco onto the own user, and
 * sets complete. It then closes this dialog and opens the configured done dialog.
 */
using System.Collections;
using App.Controller;
using App.Model.Floor;
using App.Service;
using UnityEngine;

namespace App.Controller.FloorTable
{
	public class FloorTableExpandController : DialogController {
		[HideInInspector]
		public bool complete;

		[SerializeField]
		protected DialogController expandDoneDialog;

		protected EmptyTable table;

		public FloorTableExpandController(){}

		public override IEnumerator OnLoad ( ControllerRequest request ) {
			// Reset on every load, so complete is only true after a purchase during this showing.
			this.complete = false;
			this.table = request.Get<EmptyTable> ( "Table" );
			this.dispatcher.Set ( "Table", table );
			this.dispatcher.Notify ();
			yield return 0;
		}

		/// <summary>
		/// 陦ｨ遉ｺ荳ｭ縺ｮ譌･譛ｬ隱槭ヱ繝・け繧剃ｻ倬∨・育黄哩蜻ｪ逵・
		/// </summary>
		public IEnumerator Purchase() {
			var floorService = new FloorService();

			yield return StartCoroutine( floorService.RequestAddtable());
			var result = floorService.ExpandResult;
			Global.UserService.OwnUser.peco = result.peco;
			complete = true;

			Global.SceneManager.CloseDialog (this);

			Global.SceneManager.LoadDialog( expandDoneDialog, null, null );
			yield return 0;
		}
	}
}
