//AppPrefab_Quest
using UnityEngine;
using App.Model;
using App.View.Common;
using App.View;
using App.View.Audio;
using App.Questboard;

namespace App.Questboard
{
	/// <summary>
	/// A list row that shows one quest's progress, reward and clear state, and routes taps to the
	/// parent QuestboardDialogController.
	/// </summary>
	public class QuestboardItemView : ListViewBase
	{
		// タイトル
		[SerializeField] protected TextView		title;
		// 目標達成個数
		[SerializeField] protected TextView		count;
		// ごほうび
		[SerializeField] protected RewardImageView		reward;
		// ゲージ
		[SerializeField] protected UISlider		indicater;
		// チェック
		[SerializeField] protected UIToggle		toggle;

		protected App.View.Common.Button.ControllerEventButton btn;

		protected Quest							quest;
		public Quest QuestData
		{
			get { return quest; }
			protected set { quest = value; }
		}
	
		private QuestboardDialogController parentController = null;

		public override void Start()
		{
			base.Start ();
			// parentController stays null when the assigned controller is not a
			// QuestboardDialogController, and both click handlers then return without acting.
			parentController = this.controller as QuestboardDialogController;
		}

		public override void UpdateWidget(ModelBase model)
		{
			base.UpdateWidget(model);
			Quest q = model as Quest;
			// Example: count 3 and target_num 5 show "3/5".
			count.text = q.count.ToString()+"/"+q.target_num.ToString();

			title.text = q.title;

			// Float division fills the gauge proportionally, so 3 of 5 gives 0.6.
			indicater.value = (float)q.count/(float)q.target_num;

			quest = q;

			reward.UpdateView(quest.reward);
			// The toggle is on while the quest is still uncleared.
			toggle.value = !quest.isClear;
		}

		/// <summary>
		/// クエストをクリックしたとき:
		/// </summary>
		public void OnClick()
		{
			if(parentController == null || quest == null){
				return;
			}
			// OnClick and OnClickFinish are split by isClear: uncleared quests run the shortcut,
			// and cleared ones are finished.
			if (quest.isClear) {
				//done後はボタン処理しない
				return;
			}
			// The sound plays only after both guards pass, so ignored taps stay silent.
			PlaySubmitSE.Play();

			// ショートカットを処理した後モーダルを閉じる
			StartCoroutine(parentController.OnClickShortcut(quest,this.gameObject));
		}

		/// <summary>
		/// クエストを完了しごほうびを受け取る
		/// </summary>
		public void OnClickFinish()
		{
			if(parentController == null || quest == null){
				return;
			}
			if (!quest.isClear) {
				//未doneはボタン処理しない
				return;
			}
			// Only the quest id is handed on to finish the quest and grant its reward.
			parentController.FinishQuest(quest.id);
		}
	}
}
