/*
 * Fills a lucky-box reward panel from the model stored under the "LuckyBox" key. UpdateView
 * fetches that model and calls SetLocarizeStrings, which writes the detail and location strings
 * into fields. UpdateView then copies those strings to the labels and switches the peco and
 * diamond textures, the item image and the single or multi button depending on whether the reward
 * is an item. luckyBox must be set before SetLocarizeStrings runs, because that method reads it.
 */
using UnityEngine;
using App.Model;
using App.View.Common;

namespace App.View.My.Other
{
	public class LuckyBoxRewardView : ViewBase
	{
		protected Model.Myrstn.LuckyBox luckyBox;


		//--------------------------------
		// コンポーネント
		//--------------------------------

		public GameObject TexturePeco;

		public GameObject TextureDiamond;

		public GameObject ButtonSingle;

		public GameObject ButtonMulti;

		[SerializeField]
		protected WebImageView itemImage = null;

		[SerializeField]
		protected TextView numText = null;

		[SerializeField]
		protected TextView detailText = null;

		[SerializeField]
		protected TextView locationText = null;

		protected string detailTextStr = string.Empty;
		protected string locationTextStr = string.Empty;


		//--------------------------------
		// 更新処理
		//--------------------------------

		public override void UpdateView()
		{
			luckyBox = Get("LuckyBox") as Model.Myrstn.LuckyBox;

			// Without a model the method returns early, so every label and object keeps what it
			// showed last.
			if(luckyBox == null) {
				return;
			}

			SetLocarizeStrings();

			TexturePeco.SetActive(luckyBox.isPeco());
			TextureDiamond.SetActive(luckyBox.isDiamond());

			itemImage.gameObject.SetActive(luckyBox.isItem());
			if (luckyBox.isItem()){
				itemImage.ImageUrl = luckyBox.image_url;
				itemImage.Repaint();
			}

			detailText.text = detailTextStr;
			// An amount of 0 or 1 leaves the label empty; an amount of 3 shows "×3".
			numText.text =  luckyBox.num <= 1 ? string.Empty : "×" + luckyBox.num;

			// The two buttons are mutually exclusive: single for peco or diamond, multi for items.
			ButtonSingle.SetActive(!luckyBox.isItem());
			ButtonMulti.SetActive(luckyBox.isItem());

			if(luckyBox.isItem())
			{
				// Location text is written only for items; for other rewards the label keeps its
				// previous text.
				locationText.text =locationTextStr;
			}
		}


		//--------------------------------
		// 更新処理
		//--------------------------------

		protected void SetLocarizeStrings()
		{
			var memoFormat = Localization.instance.Get("LuckyBoxDialog_Alert_GetItem");

			string target = string.Empty;
			if (luckyBox.isItem()){
				target = luckyBox.commnet;
			}
			else {
				// Any reward that is not an item and not diamond is named with the peco term.
				var key = luckyBox.isDiamond() ? "Common_Term_Diamond" : "Common_Term_Peco";
				target = Localization.instance.Get(key);
			}

			// The localized format receives target as argument {0}, either the item's comment or
			// the currency term.
			detailTextStr = string.Format(memoFormat, target);

			if(luckyBox.isItem())
			{
				string key = string.Empty;

				// Avatar items point to the closet scene; every other item points to the deco room
				// editor.
				if(luckyBox.isAvatar()) {
					key = "Common_Scene_Closet";
				}
				else if(luckyBox.isItem()) {
					key = "Common_Scene_DecoRoomEdit";
				}

				if(!string.IsNullOrEmpty(key)) {
					locationTextStr = Localization.instance.Get(key);
				}
			}
		}
	}
}
