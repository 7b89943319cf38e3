/*
 * Shows one table's debug details and forwards add-count and reset requests for it to the raid
 * debug controller. UpdateData keeps the model it is given, and TableId reads from that model. The
 * two button handlers pass this view along, so the controller can read TableId back from it.
 */
#region

using App.Model;
using App.Model.Floor;
using App.View;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Controller.DebugTool
{
	public class DebugTableView : ViewBase {
		[SerializeField]
		public Text statusLabel;
		[SerializeField]
		public Text levelLabel;
		[SerializeField]
		public Text numLabel;
		[SerializeField]
		public Text foodNameLabel;
		[SerializeField]
		public GameObject[] panels;

		protected DebugRaidController ctr;

		protected Table table;

		public override void Awake() {
			base.Awake();
			// The `as` cast leaves ctr null when the view's controller is not a
			// DebugRaidController, and both button handlers would then throw.
			ctr = GetController() as DebugRaidController;

		}

		/// <summary>
		/// 詳細ウィンドウに反映
		/// </summary>
		/// <param name="tableModel"></param>
		public void UpdateData(Table tableModel) {

			table = tableModel;
			// A nonzero food_id means a visitor is seated, so only then is the food name looked up
			// in the master data.
			bool isVisitor = (tableModel.food_id != 0);

			statusLabel.text = table.status;
			levelLabel.text = table.level.ToString();
			numLabel.text = table.num.ToString();
			foodNameLabel.text = (isVisitor) ? Global.FoodMasterService.getFoodData(table.food_id).name : string.Empty;
		}

		/// <summary>
		/// 全てのパネルを閉じる
		/// </summary>
		public void PanelClose() {
			// Closes panels only, never opens them; the array is assigned in the inspector.
			foreach (GameObject obj in panels) {
				obj.gameObject.SetActive(false);
			}
		}
		public int TableId
		{
			// Valid only after UpdateData has run, because table stays null until then.
			get { return table.table_id; }
		}

		public void TableAddNum()
		{
			ctr.TableAddNum(this);
		}

		public void TableReset()
		{
			ctr.TableReset(this);
		}
	}
}
