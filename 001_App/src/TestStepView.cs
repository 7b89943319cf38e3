//AppPrefab_TestQuest
using UnityEngine;
using App.Model;
using App.View.Common;
using App.Controller.My;
using App.View;

/// <summary>
/// Test list row for one user quest entry, showing its chapter, story and step ids, its status and
/// its count, with a checkbox read through getCheckActive.
/// </summary>
public class TestStepView : App.View.ListViewBase
{
	public TextView idName;
	public TextView count;
	public TextView status;
	public UIToggle checkbox;

	[HideInInspector]
	public QuestService.UserQuest model;

	/// <summary>
	/// UIを更新
	/// </summary>
	/// <param name="model">Model.ModelBase.</param>
	public override void UpdateWidget(App.Model.ModelBase model)
	{
		this.model = model as QuestService.UserQuest;

		// Example: chapter 1, story 2, step 3 shows "1章2話-3".
		idName.text = string.Format("{0}章{1}話-{2}", this.model.chapter_id, this.model.story_id, this.model.step_id);
		status.text = "[Status] "+this.model.status;
		count.text = string.Format ("[Count] {0}", this.model.count.ToString());
	}
	
	#region プロパティ

	/// <summary>
	/// チェックボックスの有効/無効
	/// </summary>
	/// <returns><c>true</c>, if check active was gotten, <c>false</c> otherwise.</returns>
	public bool getCheckActive(){
		// Returns the checkbox's current on or off value.
		return checkbox.value;
	}
	#endregion
}
