/*
 * Builds a grid of reward items from bound data. UpdateView reads the "Clear" value and either
 * destroys the child items or, when the array at BindPath is a different instance, creates one
 * rewardPrefab per reward and repositions the grid.
 */
using UnityEngine;
using App.Model;
using App.View;

public class RewardListView : App.View.ViewBase
{
	public string BindPath;

	public GameObject rewardPrefab;
	public UIGrid grid;

	App.Model.Quest.Reward[] rewardList;

	public GameObject titleObject;

	/// <summary>
	/// ビューの更新
	/// </summary>
	public override void UpdateView()
	{
		// With no Clear value bound, the view is left unchanged.
		if (Get("Clear") == null){
			return;
		}
		if((bool)Get("Clear")){
			Clear();
		}else{
			App.Model.Quest.Reward[] list = GetByPath(BindPath) as App.Model.Quest.Reward[];
			// Compared by reference, so binding the same array again does not rebuild the items.
			if (rewardList != list) {
				rewardList = list;
				if(rewardList != null && rewardList.Length > 0){
					CreateList();
				}
			}
		}
	}

	/// <summary>
	/// 報酬一覧の生成
	/// </summary>
	public void CreateList()
	{
		App.Model.Quest.Quest q = Get("Quest") as App.Model.Quest.Quest;
		// Items are unlocked only when a Quest is bound and its isCanRecive is true.
		bool isUnlock = q != null && q.isCanRecive;
		foreach (App.Model.Quest.Reward reward in rewardList) {
			GameObject messageUIObject = Instantiate (rewardPrefab) as GameObject;
			// The prefab's scale is saved before reparenting and reapplied afterwards.
			Vector3 scale = messageUIObject.transform.localScale;
			messageUIObject.transform.parent = this.transform;
			messageUIObject.transform.localPosition = Vector3.zero;
			messageUIObject.transform.localScale = scale;
			RewardView rv = messageUIObject.GetComponent<RewardView>();
			rv.UpdateWiget(reward, isUnlock);
		}
		grid.Reposition();
	}

	public void Clear()
	{
		rewardList = null;
		for (int i = 0; i < this.transform.childCount; i++) {
			GameObject.Destroy (this.transform.GetChild(i).gameObject);
		}
		// Destroy takes effect later, so detaching empties the child list at once.
		this.transform.DetachChildren ();
	}
}
