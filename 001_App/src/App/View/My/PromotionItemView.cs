/*
 * A promotion-list row that shows one promotion's title and, on click, asks MyController to load
 * that promotion's event scene. The title label is looked up once in Awake, and UpdateWidget fills
 * it from the bound Promotion model.
 */
using UnityEngine;
using Util;
using App.Controller.My;

namespace App.View.My
{
	public class PromotionItemView : ListViewBase, IListView
	{
		protected UILabel title;

		protected Model.Promotion.Promotion promotion = null; // プロモーションイベント情報

		//--------------------------------
		// Widget Interface
		//--------------------------------
		public override void Awake()
		{
			base.Awake();

			// The prefab needs a direct child named Title with a UILabel, and Awake must run
			// before UpdateWidget uses title.
			title = transform.FindChild("Title").GetComponent<UILabel>();
		}

		public override void UpdateWidget(Model.ModelBase model)
		{
			base.UpdateWidget(model);

			// このViewに関わるModelを取り出す
			promotion = model as Model.Promotion.Promotion;

			title.text = promotion.title;

		}

		//-------------------------------------------
		// プロモーションイベントリスト項目クリック
		//------------------------------------------
		private void OnClick()
		{
			var controller = GetController() as MyController;
			// Passes the promotion bound by the last UpdateWidget call.
			controller.LoadPromotionEventScene(promotion);
		}


	}
}
