using UnityEngine;

namespace App.View.History
{
	/// <summary>
	/// A history item that also shows a reward image.
	/// </summary>
	public class HistoryPresentAcceptView : HistoryView
	{	
		[SerializeField] protected RewardImageView rewardImage;

		App.Model.History 		history;
		
		public override void UpdateView ()
		{	
		}
		
		public override void UpdateWidget (App.Model.ModelBase model)
		{
			// The base call already fills the labels with null checks; they are then set again
			// here without checks.
			base.UpdateWidget (model);
			history = model as App.Model.History;
			nickname.text = history.nickname;
			datetime.text = history.ins_date.ToString("yyyy/MM/dd HH:mm:ss");
			title.text = history.title;
			description.text = history.description;
			rewardImage.UpdateView (history.reward, false);
		}

		private void OnLoadStatusDialog()
		{
			// Forwards the entry's target user id to the controller by message name.
			GetController().SendMessage("OnLoadStatusDialog", history.target_uid);
		}

	}
}
