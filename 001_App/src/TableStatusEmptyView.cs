/*
 * Status view for an unbuilt table slot: a click opens the unlock popup, unlocking here depends on
 * whether the table can be expanded, and completion refreshes the header and reloads the tables
 * with a flash.
 */
using UnityEngine;
using App.View.Common.Button;
using App.View.Floor;

public class TableStatusEmptyView : TableStatusBaseView
{
	public TableStatusEmptyView()
	{
	}

	public void OnClickEvent()
	{
		LoadUnlockPopup(table);
	}

	protected override bool CanUnlock()
	{
		return table.isCanExpand();
	}

	protected override void OnUnlockCompleted(App.Model.ModelBase model)
	{
		base.OnUnlockCompleted(model);
		GetController().SendMessage("UpdateHeader");
		ReloadTables(true);
	}

	protected override void OnTimerCompleted()
	{
		ReloadTables(false);
		table.status = "free";
	}
}
