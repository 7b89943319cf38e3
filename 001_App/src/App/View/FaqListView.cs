#region

using System.Collections.Generic;
using App.Model;
using App.View;
using UnityEngine;

#endregion

namespace App.View
{
	/// <summary>
	/// Builds one FaqView child per Faq in the bound "FaqList", then lays out the grid and resets
	/// the parent scroll panel.
	/// </summary>
	public class FaqListView : ViewBase
	{
		[SerializeField]
		protected GameObject faqItemPrefab;

		protected List<Faq> renderedList;

		public override void UpdateView()
		{
			List<Faq> list = Get("FaqList") as List<Faq>;

			// A reference comparison, so the children are rebuilt only when a different list
			// object is bound, not when the same list is changed in place.
			if (list == renderedList)
			{
				return;
			}

			ClearChild();

			if (list == null)
			{
				// A null list clears the children and is remembered, so later null bindings return
				// early.
				renderedList = list;
				return;
			}

			foreach (Faq faq in list)
			{
				GameObject itemGo = NGUITools.AddChild(this.gameObject, faqItemPrefab);
				FaqView itemView = itemGo.GetComponent<FaqView>();
				itemView.Faq = faq;
			}

			base.GetComponent<UIGrid>().Reposition();
			// The parent must carry a UIDraggablePanel, or this throws.
			this.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
			renderedList = list;
		}
	}
}
