using App.Model.Common;
using App.Model.Quest;
//AppPrefab_TestQuest
using UnityEngine;
using App.View.Common;

/// <summary>
/// Debug row for one story, checked through its checkbox by the test quest list.
/// </summary>
public class TestStoryView : App.View.ListViewBase
{
	public TextView idName;
	[HideInInspector]
	public Story model;

	public UIToggle checkbox;

	protected TestQuestListController mController;
	#region UnityAPI

	/// <summary>
	/// コントローラの取得
	/// </summary>
	public override void Awake(){
		// Overrides Awake without calling the base, only caching the test controller.
		mController = GetController() as TestQuestListController;
	}
	#endregion

	/// <summary>
	/// UI取得/更新
	/// </summary>
	/// <param name="model">Model.ModelBase.</param>
	public override void UpdateWidget(App.Model.ModelBase model)
	{
		this.model = model as Story;
		// タイトルを表示
		idName.text = string.Format("[{0}-{1}]{2}", this.model.chapter_id, this.model.story_id, this.model.story_title);
	}

	#region プロパティ
	
	/// <summary>
	/// チェックボックスの有効/無効
	/// </summary>
	/// <returns><c>true</c>, if check active was gotten, <c>false</c> otherwise.</returns>
	public bool getCheckActive(){
		return checkbox.value;
	}
	#endregion
}
