/*
 * Hosts a child view built from GetPrefab and swaps it when a subclass asks. Each fixed update
 * checks IsChangeStatus; when it is true, the current status's optional change animation is added
 * as a child. That status is then disabled, and ReplaceContent adds a new child whose StatusBase
 * becomes status. OnReplace gives subclasses the new object.
 */
using UnityEngine;
using App.Model;

namespace App.View.Common {
public abstract class ContainerViewBase : ViewBase
{
	public StatusBase status { get; protected set; }

	
	protected ContainerViewBase(){}

	public override void UpdateView() {}

	public abstract void UpdateWidget(ModelBase model);
	
	virtual protected GameObject GetPrefab() { return new GameObject(); }

	virtual protected bool IsChangeStatus() { return false; }
	virtual protected void OnReplace(GameObject obj) { }

	/// <summary>
	/// A null prefab stops the swap. With changed false, existing children are cleared before
	/// adding. With changed true they are left in place, and the new status is switched on with
	/// ChangeEnable.
	/// </summary>
	protected void ReplaceContent(bool changed = false)
	{
		var prefab = GetPrefab();
		if (prefab == null) return;

		if (!changed && transform.childCount > 0) { ClearChild(); }

		var viewObj = NGUITools.AddChild(gameObject, prefab);
		viewObj.SetActive(true);

		status = viewObj.GetComponent<StatusBase>();

		OnReplace(viewObj);

		if (changed) {
			status.ChangeEnable();
		}
	}

	void FixedUpdate()
	{
		if (IsChangeStatus()) {
			ReplaceRoutine();
		}
	}

	void ReplaceRoutine()
	{
		var rtObj = status.changeStatusAnimation;

		if (rtObj != null) {
			NGUITools.AddChild(gameObject, rtObj);
		}

		status.ChangeDisable();

		ReplaceContent(true);
	}
	
}
}//end namespace
