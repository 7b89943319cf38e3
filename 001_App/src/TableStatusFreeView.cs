/*
 * Status view for an idle table. It shows the level, opens the unlock popup on the delayed event,
 * and after unlocking marks the local model as upgrading.
 */
using UnityEngine;
using App.View.Common;

public class TableStatusFreeView : TableStatusBaseView
{
	public TextView LvLabel;

	public string levelFormat = "LV {0}";

	public TableStatusFreeView()
	{
	}

	public override void Draw()
	{
		if (LvLabel == null)
		{
			return;
		}
		// A missing model or a level of 0 or less shows 1, so the default format gives "LV 1".
		string level = (table == null || table.level <= 0) ? "1" : table.level.ToString();
		LvLabel.text = string.Format(levelFormat, level);
	}

	public override void OnServeStart()
	{
		base.OnServeStart();
		// Hides the level-up alert once serving begins.
		ActiveKfLevelupAlert(false);
	}

	protected override void DelayEvent()
	{
		if (table == null)
		{
			return;
		}
		
		LoadUnlockPopup(table);
	}

	protected override void OnUnlockCompleted(App.Model.ModelBase model)
	{
		base.OnUnlockCompleted(model);
		GetController().SendMessage("UpdateHeader");
		ReloadTables(false);
		ReplaceTableModel(model, "upgrading");
	}
}
