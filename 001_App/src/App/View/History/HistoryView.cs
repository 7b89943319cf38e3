/*
 * Base view for a single history entry. It fills whichever of its labels and web image are
 * assigned from the History model given to UpdateWidget.
 */
using UnityEngine;

using App.Model;
using App.View.Common;

namespace App.View.History
{
	public class HistoryView:ListViewBase
	{	
		[SerializeField] protected UILabel 				nickname;
		[SerializeField] protected UILabel 				datetime;
		[SerializeField] protected UILabel 				title;
		[SerializeField] protected UILabel 				description;
		[SerializeField] protected WebImageView 		image;

		App.Model.History 		history;
		
		/// <summary>
		/// Left empty because the content arrives through UpdateWidget.
		/// </summary>
		public override void UpdateView ()
		{	
		}
		
		public override void UpdateWidget (App.Model.ModelBase model)
		{
			base.UpdateWidget (model);
			history = model as App.Model.History;
			// Each field is optional, and unassigned ones are skipped.
			if(nickname != null){nickname.text = history.nickname;}
			if(datetime != null){datetime.text = history.ins_date.ToString("yyyy/MM/dd HH:mm:ss");}
			if(title != null){title.text = history.title;}
			if(description != null){description.text = history.description;}
			if(image != null){image.ImageUrl = history.thumb_url;}
		}

		private void OnLoadStatusDialog()
		{
			// Uses the history stored by the last UpdateWidget call.
			GetController().SendMessage("OnLoadStatusDialog", history.target_uid);
		}

	}
}
