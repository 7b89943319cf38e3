/*
 * Fills one item-box list row from a model with its name, comment, count and type icon, plus an
 * optional button that loads a scene chosen by the item's type. UpdateWidget is the only entry
 * point, and the two type-keyed maps decide whether the button shows and where it leads.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using App.View.Common.Button;

namespace App.View.Shop
{
	public class ItemboxItemView : ListViewBase
	{
		[SerializeField]
		protected UISprite icon;

		[SerializeField]
		protected App.View.Common.TextView title;

		[SerializeField]
		protected App.View.Common.TextView description;

		[SerializeField]
		protected App.View.Common.TextView quantity;

		[SerializeField]
		protected App.View.Common.TextView buttonTitle;

		[SerializeField]
		protected LoadSceneButton loadSceneButton;

		protected App.Model.ItemBox.IBoxItem consumeItem;

		/// <summary>
		/// Maps an item type to the scene the row button loads; it shares its keys with the label
		/// map below, so any type that gets a label also gets a scene.
		/// </summary>
		protected Dictionary<string, string> typeSceneNameMap = new Dictionary<string, string>() {
			{"vc", "Floor"},
			{"tsc", "Kitchen"},
			{"gt", "Gacha"}
		};

		protected Dictionary<string, string> typeButtonLocalizeKeyMap = new Dictionary<string, string>() {
			{"vc", "MyScene_ItemboxDialog_Button_Text_Floor"},
			{"tsc", "MyScene_ItemboxDialog_Button_Text_Kitchen"},
			{"gt", "MyScene_ItemboxDialog_Button_Text_Gacha"}
		};

		public override void UpdateWidget(ModelBase model)
		{
			// A model that is not a box item returns early and leaves the row showing its previous
			// contents.
			this.consumeItem = model as App.Model.ItemBox.IBoxItem;
			if (this.consumeItem == null) {
				return;
			}

			this.title.text = this.consumeItem.name;
			this.description.text = this.consumeItem.comment;
			this.quantity.text = this.consumeItem.num.ToString();

			this.icon.spriteName = App.Model.Master.ConsumeMaster.GetIconNameByType(this.consumeItem.type);

			string sceneName = string.Empty;
			string sceneButtonTitle = string.Empty;
			// Only items with a count above zero get a button. For example, type "tsc" with num 3
			// yields scene "Kitchen" and its localized label, while num 0 leaves both empty and
			// hides the button.
			if (this.consumeItem.num > 0) {
				if (typeSceneNameMap.ContainsKey(this.consumeItem.type)) {
					sceneName = typeSceneNameMap[this.consumeItem.type];
				}
				if (typeButtonLocalizeKeyMap.ContainsKey(this.consumeItem.type)) {
					sceneButtonTitle = Localization.instance.Get(typeButtonLocalizeKeyMap[this.consumeItem.type]);
				}
			}

			if (sceneButtonTitle != string.Empty) {
				this.loadSceneButton.gameObject.SetActive(true);
				this.buttonTitle.text = sceneButtonTitle;
				// Falls back to "My" when a label was found but the type has no scene entry.
				this.loadSceneButton.sceneName = (sceneName != string.Empty) ? sceneName : "My";
			}
			else {
				// The button is hidden here and shown again when a reused row gets a usable item.
				this.loadSceneButton.gameObject.SetActive(false);
			}
		}
	}
}
