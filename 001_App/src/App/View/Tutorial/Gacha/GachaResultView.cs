/*
 * Shows the tutorial gacha result for the bound GachaCollection. Start loads the reward thumbnail
 * and writes the localized result message. It then turns on the rare, super and ssuper badges by
 * rarity and shows the closet, room edit, recipe or present button that matches the content kind.
 * Avatar and interior rewards also get a navigation message. Both helpers read the collection
 * field, so it must be taken from the binding before they run.
 */
using UnityEngine;
using Sy.Util;

using App.View.Common;
using App.Model.Gacha;
using App.Model.Common;
using App.View.Common.Bind;

namespace App.View.Tutorial.Gacha
{
    public class GachaResultView : BindSingleView
    {
        [SerializeField] private UILabel resultMessage;
		[SerializeField] private BindZippedTextureView rewardTexture;
		[SerializeField] private GameObject rare;
        [SerializeField] private GameObject super;
        [SerializeField] private GameObject ssuper;
		[SerializeField] private GameObject buttonCloset;
		[SerializeField] private GameObject buttonPresent;
		[SerializeField] private GameObject buttonRecipe;
		[SerializeField] private GameObject buttonRoomEdit;
		[SerializeField] private UILabel naviMessage;
        
		private GachaCollection collection;
		
        public override void Start()
        {
            base.Start();
            
			collection = Get(BindPath) as GachaCollection;

			UpdateRewardTexture();
			
			DrawResultMessage();

            // Each badge follows its own predicate, so a normal result leaves all three hidden.
            rare.SetActive(collection.isRare());
            super.SetActive(collection.isSuper());
            ssuper.SetActive( collection.isSsuper());
			
			// Food rewards show the present button, not the recipe button.
			buttonCloset.SetActive(collection.isAvatar());
			buttonRoomEdit.SetActive(collection.isInterior());
			buttonRecipe.SetActive(collection.isRecipe());
			buttonPresent.SetActive(collection.isFood());
			
			// Recipe and food results leave naviMessage with whatever text it already holds.
			if (collection.isAvatar())
			{
				naviMessage.text = Localization.instance.Get("Tutorial_Gacha_Message7_Avatar");
			}
			else if (collection.isInterior())
			{
				naviMessage.text = Localization.instance.Get("Tutorial_Gacha_Message7_Interior");
			}
        }

		private void UpdateRewardTexture()
		{
			// The path is chosen the same way as in the gacha animation view, so the result shows
			// the same thumbnail that was revealed there.
			string retinaEtcImagePath = null;

			if (collection.isAvatar())
			{
				retinaEtcImagePath = "Avatar_Thumb_512";
			}
			else if (collection.isInterior())
			{
				retinaEtcImagePath = "Interior_Thumb_512";
			}
			else if (collection.isRecipe() || collection.isFood())
			{
				retinaEtcImagePath = "Recipe_Thumb_512";
			}
			
			rewardTexture.UpdateView(retinaEtcImagePath, collection.contentId.ToString());
		}
		
		/// <summary>
		/// 結果メッセージを表示
		/// </summary>
		private void DrawResultMessage()
		{
			// Recipe names get a localized suffix before formatting. Food passes collection.amount
			// as a second format argument. Every other kind uses the plain message with the name
			// alone.
			string name = collection.name;
			
			if (collection.isRecipe())
			{
				name += Localization.instance.Get("GachaTop_Result_Message_Recipe_Name");
				
				// メッセージ　※○○のレシピを%s枚手に入れた
				resultMessage.text = string.Format(Localization.instance.Get("GachaTop_Result_Message"), name);
			}
			else if (collection.isFood())
			{
				// メッセージ　※メロンを%s個手に入れた
				resultMessage.text = string.Format(Localization.instance.Get("GachaTop_Result_Message_Food"), name, collection.amount);
			}
			else
			{
				// メッセージ　※ドレッサーを%s個手に入れた
				resultMessage.text = string.Format(Localization.instance.Get("GachaTop_Result_Message"), name);
			}
		}
    }
}
