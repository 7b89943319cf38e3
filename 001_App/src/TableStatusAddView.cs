/*
 * Status view for a table being expanded: it draws a countdown, opens the time-shortening popup on
 * click, and after shortening or when the timer ends it refreshes the tables.
 */
using UnityEngine;
using App.View.Floor;

public class TableStatusAddView : TableStatusBaseView
{
	public TableStatusAddView()
	{
	}

	public override void Draw()
	{
		// The subtraction from GetExpendTimeSub is applied to the remaining time before the timer
		// starts.
		int expand_sub = table.GetExpendTimeSub();

		StartTimer(table.time_for_expand * 60, table.expand_remain_time - expand_sub);
	}

	protected override void ClickEvent()
	{
		LoadTimeShortPopup(table.table_id);
	}

	protected override void OnTimeShortCompleted(App.Model.ModelBase model)
	{
		base.OnTimeShortCompleted(model);
		GetController().SendMessage("UpdateHeader");
		ReloadTables(false);

		ReplaceTableModel(model);
	}

	protected override void OnTimerCompleted()
	{
		// The local model is marked free before the tables are reloaded.
		table.status = "free";
		ReloadTables(false);
	}
}
