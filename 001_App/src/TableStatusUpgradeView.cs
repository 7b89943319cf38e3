/*
 * Status view for a table under upgrade. It draws a countdown from the upgrade times and opens the
 * time-shortening popup on click. When the upgrade is shortened or finishes, it sets the status to
 * serve if a dish is assigned and to free otherwise, then reloads the tables.
 */
using UnityEngine;
using App.Model;
using App.Model.Floor;
using App.View.Common.Button;
using App.View.Floor;

public class TableStatusUpgradeView : TableStatusBaseView
{
	public TableStatusUpgradeView()
	{
	}

	public override void Draw()
	{
		int upgrage_sub = table.GetUpgrageTimeSub();

		// Remaining time is reduced by GetUpgrageTimeSub before the timer starts.
		StartTimer(table.time_for_upgrade * 60, table.upgrade_remain_time - upgrage_sub);
	}

	public void OnClickEvent()
	{
		LoadTimeShortPopup(table.table_id);
	}

	protected override void OnTimeShortCompleted(App.Model.ModelBase model)
	{
		base.OnTimeShortCompleted(model);
		GetController().SendMessage("UpdateHeader");
		ReloadTables(false);
		// Whether a dish is assigned decides the status the replaced model receives.
		string status = table.food_id != 0 ? "serve" : "free";
		ReplaceTableModel(model, status);
	}

	protected override void OnTimerCompleted()
	{
		table.status = table.food_id != 0 ? "serve" : "free";
		ReloadTables(false);
	}
}
