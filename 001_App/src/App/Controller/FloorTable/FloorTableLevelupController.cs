/*
 * Dialog for upgrading one floor table. Loading publishes the table to bound views. Purchase asks
 * the floor service to upgrade it by table_id. Only when a result comes back does it copy peco
 * onto the own user, set complete, and replace this dialog with the level-up done dialog.
 */
using System.Collections;
using App.Controller;
using App.Model.Floor;
using App.Service;
using UnityEngine;

namespace App.Controller.FloorTable
{
	public class FloorTableLevelupController : DialogController {
		[HideInInspector]
		public bool complete;

		[SerializeField]
		protected DialogController levelupDoneDialog;

		protected EmptyTable table;

		public FloorTableLevelupController(){
		}

		public override IEnumerator OnLoad ( ControllerRequest request ) {
			this.complete = false;
			this.table = request.Get<EmptyTable> ( "Table" );
			this.dispatcher.Set ( "Table", table );
			this.dispatcher.Notify ();
			yield return 0;
		}

		/// <summary>
		/// 陦ｨ遉ｺ荳ｭ縺ｮ繝代ロ繝ｫ蜩∯ｽ灘ｷｷ蜈･菴撰ｿ｢荳樒ｾｻ隴壼ｩ蜻ｪ騾｡
		/// </summary>
		public IEnumerator Purchase() {
			var floorService = new FloorService();

			yield return StartCoroutine( floorService.RequestUpgrade(table.table_id));
			var result = floorService.LevelupResult;
			// A null result ends the coroutine with the dialog still open and complete still
			// false.
			if ( result == null ) {
				yield break;
			}
			Global.UserService.OwnUser.peco = result.peco;
			complete = true;

			Global.SceneManager.CloseDialog (this);

			Global.SceneManager.LoadDialog( levelupDoneDialog, null, null );
			yield return 0;
		}
	}
}
