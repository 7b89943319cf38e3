using UnityEngine;
using App.Model.Common;

public class RewardView : MonoBehaviour
{
	/// <summary>
	/// ロックパネル
	/// </summary>
	public GameObject lockPanel;

	/// <summary>
	/// 報酬のすがた
	/// </summary>
	public RewardImageView rewardImage;

	protected App.Model.Common.Reward reward;

	[SerializeField] protected BoxCollider collider = null;
	[SerializeField] protected TweenScale effect = null;

	public void Awake ()
	{
		// Falls back to a child named "lockPanel" and the own BoxCollider when nothing is
		// assigned.
		if (lockPanel == null) {
			this.lockPanel = transform.FindChild ("lockPanel").gameObject;
		}
		if (collider == null) {
			this.collider = GetComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// 報酬の追加(問題集用)
	/// </summary>
	/// <param name="reward">Reward.</param>
	/// <param name="isUnlock">If set to <c>true</c> is unlock.</param>
	public void UpdateWiget(App.Model.Quest.Reward reward,bool isUnlock=false) {
		this.reward = new App.Model.Common.Reward(){
			id = reward.reward_id.ToString(),
			num = reward.reward_num,
			type = reward.reward_type,
		};
		rewardImage.UpdateView(this.reward);
		lockPanel.SetActive (!isUnlock);

		this.collider.enabled = isUnlock;
		this.effect.enabled = isUnlock;
	}

	/// <summary>
	/// 報酬の描画(問題用)
	/// </summary>
	/// <param name="isUnlock">If set to <c>true</c> is unlock.</param>
	public void UpdateWiget(bool isUnlock=false) {
		lockPanel.SetActive (!isUnlock);
		
		this.collider.enabled = isUnlock;
		this.effect.enabled = isUnlock;
	}
}
