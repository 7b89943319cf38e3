/*
 * Upgrade view for a table that still holds a dish. Besides the countdown, it shows the dish
 * thumbnail while portions remain. Drawing runs as a coroutine that sets up the food display and
 * the timer in its first step.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.Model.Floor;
using App.View.Common;
using App.View.Common.Bind;

public class TableStatusUpgradeserveView : TableStatusUpgradeView
{
	[SerializeField] protected GameObject Food;
	
	[SerializeField] private BindZippedTextureView _textureView;

	public TableStatusUpgradeserveView()
	{
	}
	
	public IEnumerator DrawSync()
	{
		// The dish is hidden when no portions are left or no dish is assigned.
		if (table.num > 0 && table.food_id != 0)
		{
			_textureView.UpdateView("Recipe_Thumb_256", table.food_id.ToString());
			Food.SetActive(true);
		}
		else
		{
			Food.SetActive(false);
		}

		int sub = table.GetUpgrageTimeSub();
		StartTimer(table.time_for_upgrade * 60, table.upgrade_remain_time - sub);

		// The timer is already running when the coroutine waits its single frame.
		yield return 0;
	}

	public override void Draw()
	{
		StartCoroutine(DrawSync());
	}

	protected override void OnTimeShortCompleted(App.Model.ModelBase model)
	{
		base.OnTimeShortCompleted(model);
		GetController().SendMessage("UpdateHeader");
		ReloadTables(false);
		string status = table.food_id != 0 ? "serve" : "free"; ;
		ReplaceTableModel(model, status);
	}

	protected override void OnTimerCompleted()
	{
		// Returns to serve if a dish is assigned, otherwise to free.
		table.status = table.food_id != 0 ? "serve" : "free"; ;
		ReloadTables(false);
	}
}
