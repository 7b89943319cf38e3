/*
 * Lists a quest's steps as StepView rows under the List object. UpdateView clears the rows when
 * the bound Clear flag is true, or, when the Step array at BindPath is a new instance, creates one
 * row per step and repositions the grid. Uncleared steps use stepPrefab and cleared ones
 * stepNoButtonPrefab, and the last row's divider line is hidden.
 */
using UnityEngine;
using App.View;
using App.View.Common;

public class StepListView : App.View.ViewBase
{
	/// <summary>
	/// バインドパス
	/// </summary>
	public string BindPath;

	/// <summary>
	/// 「とくいさきのさらいち」とかのわく
	/// </summary>
	public GameObject stepPrefab;
	/// <summary>
	/// ボタンなし版
	/// </summary>
	public GameObject stepNoButtonPrefab;

	/// <summary>
	/// 「とくいさきのさらいち」とかの列
	/// </summary>
	public GameObject List;

	/// <summary>
	/// 「とくいさきのさらいち」のGrid。
	/// </summary>
	public UIGrid grid;

	public UISprite background;

	App.Model.Quest.Step[] stepList;


	public override void Start ()
	{
		// アサイン忘れっぽいのでとりあえずコードで拾えるようにしよう。
		if (List == null) {
			// Falls back to the child named "List"; Clear and createStepList both depend on List
			// being set here.
			this.List = transform.FindChild ("List").gameObject;
		}
		if (grid == null) {
			grid = List.GetComponent<UIGrid> ();
		}
	}

	/// <summary>
	/// StepListViewに出力されているStepListのクリア処理
	/// </summary>
	public void Clear()
	{
		stepList = null;
		for (int i = 0; i < List.transform.childCount; i++) {
			Destroy (List.transform.GetChild (i).gameObject);
		}
		List.transform.DetachChildren ();

		// When List is that same child, the first loop has already detached every row, so this
		// pass finds none.
		Transform listTransform = this.transform.FindChild ("List");
		for (int i = 0; i < listTransform.childCount; i++) {
			Destroy (listTransform.GetChild (i).gameObject);
		}
		listTransform.DetachChildren ();

	}

	/// <summary>
	/// ビューの更新
	/// </summary>
	public override void UpdateView()
	{
		if((bool)Get("Clear")){
			Clear();
			return;
		}
		App.Model.Quest.Step[] list = GetByPath(BindPath) as App.Model.Quest.Step[];
		// Compared by reference, so the same array bound again does not rebuild.
		if (stepList != list) {
			stepList = list;
			createStepList();
		}
	}

	/// <summary>
	/// Steps:とくいさきのさらいち等出力処理
	/// </summary>
	public void createStepList(){
		StepView stepView = null;
		foreach (App.Model.Quest.Step step in stepList){
			// はこの生成
			GameObject messageUIObject = null;
			if(!step.isClear){
				// 未クリア
				messageUIObject = Instantiate (stepPrefab) as GameObject;
			}else{
				messageUIObject = Instantiate (stepNoButtonPrefab) as GameObject;
			}

			// 生成したのを初期化とかして配置しておく
			messageUIObject.name = "Step_"+ step.step_id;
			messageUIObject.transform.parent = List.transform;
			messageUIObject.transform.localPosition = Vector3.zero;
			messageUIObject.transform.localScale = Vector3.one;
			stepView = messageUIObject.GetComponent<StepView>();
			// The bound value at the time of creation is used for each row.
			stepView.UpdateWiget(step);
		}
		//最後に見えなくする
		if (stepView != null) {
			// stepView holds the last row created, and it stays null for an empty list, so no line
			// is hidden then.
			stepView.line.SetActive (false);
		}
		grid.Reposition ();
	}
}
