/*
 * List row for a recipe EP reward. It shows the name and count, EP against the required EP in a
 * color chosen by completion, the reward image, a category icon, received marks and a receive
 * button. Tapping receive disables and fades out the button before notifying the controller, so
 * the button takes no second tap.
 */
using App.Model.Feature.Recipe;
using App.View.Common;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Feature.Recipe
{
	public class RecipeRewardView : ListViewBase, IListView
    {
        /// <summary>
        /// NGUI color markup colors the current EP; the two formats differ only in that color.
        /// </summary>
        private const string COMP_FORMAT = "[488c47]{0}[-]/{1}";
        private const string UNCOMP_FORMAT = "[d11823]{0}[-]/{1}";

        /// <summary>
        /// Sprite names for the content type icon.
        /// </summary>
        private const string ICON_AVATAR = "gacha_coll_cate_01";
        private const string ICON_INTERIOR = "gacha_coll_cate_02";
        private const string ICON_RECIPE = "gacha_coll_cate_03";
        private const string ICON_NONE = "";
        
        [UnityEngine.SerializeField]
        private TextView name;
        [UnityEngine.SerializeField]
        private TextView ep;
        [UnityEngine.SerializeField]
        private RewardImageView rewardImage;
        [UnityEngine.SerializeField]
        private GameObject receiveButton;
        [UnityEngine.SerializeField]
        private List<GameObject> receivedIcons;
        [UnityEngine.SerializeField]
        private UISprite typeIcon;

        private FeatureRecipeReward recipeReward;

        public override void UpdateWidget(Model.ModelBase model)
        {
            base.UpdateWidget(model);
            recipeReward = model as FeatureRecipeReward;

            // ティザー
            var isTeaser = (bool)Get("IsTeaser");

            // 表示用のパターン取得
            var prefix = recipeReward.IsComplete() ? COMP_FORMAT : UNCOMP_FORMAT;

            // EPと必要EPの文字列化
            var _ep_str = isTeaser == false ? recipeReward.ep.ToString() : "-";
            // Example: EP 120, required 300 and not complete give "[d11823]120[-]/300"; unshown
            // requirements read "?????".
            var _required_ep_str = recipeReward.is_show == false ? "?????" : recipeReward.required_ep.ToString();

            // 数量
            name.text = recipeReward.num > 1 ? string.Format("{0}x{1}", recipeReward.name, recipeReward.num) : recipeReward.name;
            // ep x / y
            ep.text = string.Format(prefix, _ep_str, _required_ep_str);
            // 画像
            rewardImage.UpdateView(recipeReward.GetReward(), false);
            // 取得した場合はアイコンの表示をチェックの物に変更する
            foreach (var icon in receivedIcons)
            {
                // Every received icon follows is_received.
                icon.SetActive((recipeReward.is_received == true));
            }

            // アイコン表示
            var rewardType = recipeReward.GetContentType();
            // Re-enabled on each update, since the default case hides it.
            typeIcon.enabled = true;
            switch (rewardType)
            {
                case FeatureRecipeReward.ContentType.Avatar:
                    {
                        typeIcon.spriteName = ICON_AVATAR;
                    }
                    break;
                case FeatureRecipeReward.ContentType.Interior:
                    {
                        typeIcon.spriteName = ICON_INTERIOR;
                    }
                    break;
                case FeatureRecipeReward.ContentType.Recipe:
                    {
                        typeIcon.spriteName = ICON_RECIPE;
                    }
                    break;
                default:
                    {
                        typeIcon.enabled = false;
                    }
                    break;
            }

            // Shown only for a completed reward that has not been received.
            receiveButton.SetActive(!recipeReward.is_received && recipeReward.IsComplete());
        }

        private void DeactivateButton()
        {
            // The collider goes off first so no second tap lands during the fade.
            var box = receiveButton.GetComponent<UnityEngine.BoxCollider>();
            box.enabled = false;

            var fade = receiveButton.GetComponent<FadeAnimation>();
            if (fade != null)
            {
                // Hidden after the fade if the button has one, otherwise at once.
                fade.PlayCallback(() => {
                    receiveButton.SetActive(false);
                });
            }
            else
            {
                receiveButton.SetActive(false);
            }
        }

        private void OnReceive()
        {
            // The button is shut before the controller is told.
            DeactivateButton();
            GetController().SendMessage("OnReceiveReward", recipeReward);
        }
    }
}
