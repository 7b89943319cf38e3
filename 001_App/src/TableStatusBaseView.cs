/*
 * Shared base for the per-status table views. It holds the Table model and answers StatusBase's
 * unlock, food, tutorial and touch questions from it. Initialize stores the model and sets the
 * sprite. Subclasses draw, handle clicks and completions, and call ReloadTables and
 * ReplaceTableModel to push changes. The serving and eating callbacks toggle the collider and the
 * isServing flag that blocks touch, and isDestroy stops them from touching the collider after
 * destruction.
 */
using UnityEngine;
using App.Model;
using App.Model.Floor;
using App.View.Common;
using App.View.Floor;
using Sy.Util;

public abstract class TableStatusBaseView : StatusBase
{
	protected string atlas_name = "Table";

	[SerializeField] public UISprite spriteImage;

	public Table table;
	protected bool isDestroy;
	protected bool isServing = false;

	protected TableStatusBaseView()
	{
	}

	public override void Initialize(App.Model.ModelBase model)
	{
		// A non-Table model leaves table null.
		this.table = (model as Table);

		if(spriteImage != null)
		{
			spriteImage.spriteName = _getSpriteName(table);
		}

		ActiveUnlockAnimations(true);
	}

	protected override bool CanUnlock()
	{
		return table.isCanUpgrade();
	}

	protected override bool HasFood()
	{
		return table.IsServe();
	}

	protected override bool IsFirstLevelupEnable()
	{
		// Only table 1 at level 1 qualifies for the first-level-up guide.
		return CanUnlock() && table.table_id == 1 && table.level == 1;
	}

	protected override bool IsFirstExpandEnable()
	{
		return table.table_id == 2 && table.isCanExpand();
	}

	private string _getSpriteName(Table table)
	{
		// The sprite name is the level as two digits, so level 3 gives "03".
		string level = string.Format("{0:00}", table.level);

		return level;
	}

	protected void LoadUnlockPopup(Table table)
	{
		table.unlock.id = table.table_id;

		// True when the table is empty or at level 1 or below.
		if (table.IsEmpty() || (!table.IsEmpty() && table.level <= 1))
		{
			TryShowDirectiveTutorial();
		}

		LoadUnlockPopup(table.unlock);
	}

	protected Table ReplaceTableModel(App.Model.ModelBase model, string status = null)
	{
		if(!(model is Table))
		{
			return null;
		}

		Table new_model = (Table)model;

		table.Replace(new_model);
		// An explicit status overrides the one in the new model.
		table.status = status == null ? new_model.status : status;

		return table;
	}

	protected override bool IsTouchEnabled()
	{
		return isTouchEnabled && !isServing;
	}

	protected void ReloadTables(bool isFlash)
	{
		// Reaches the controller by message name, passing the flash flag.
		GetController().SendMessage("OnLoadTables", isFlash);
	}
	
	public virtual void OnServeStart()
	{
		isServing = true;
	}

	public virtual void OnEatStart()
	{
		if (!isDestroy && collider != null)
		{
			collider.enabled = false;
		}
	}

	public virtual void OnEatEnd()
	{
		if (!isDestroy)
		{
			collider.enabled	= true;
			isServing			= false;
		}
	}

	public virtual void OnCloseClosh()
	{
		if (!isDestroy)
		{
			collider.enabled = false;
		}
	}

	public virtual bool TryTableSoldout() { return false; }

	public override void OnDestroy()
	{
		isDestroy = true;
		base.OnDestroy();
	}
}
