/*
 * Renders one entry of a login daily bonus list. ChangeIcon reads the bound item's type and shows
 * either a named sprite or a zipped texture loaded by path and id. The two IconChange overloads
 * each enable one of iconSprite or iconTexture and disable the other, so the last call decides
 * which one is visible. The seal methods switch the stamp's scale and color tweens on and off
 * together. data must be set before ChangeIcon is called.
 */
using App.Model.Master;
using App.Model.Myrstn;
using App.View.Common.Bind;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common
{
    public class LoginDailyBonusListItemView : ListItemView
    {
        /// <summary>
        /// Maps three item types to sprite names. ChangeIcon looks up only "peco", "exp" and
        /// "diamond" here.
        /// </summary>
        public Dictionary<string, string> iconName = new Dictionary<string, string>()
        {
          { "peco", "03" },
          { "exp", "02" },
          { "diamond", "00" }
        };

        [SerializeField] public TweenScale sealTweenScale;
        [SerializeField] public TweenColor sealTweenColor;
        [SerializeField] public UISprite iconSprite;
        [SerializeField] public BindZippedTextureView iconTexture;
        [SerializeField] public GameObject seal;

        public LoginBonusModel.Item data { get; set; }

        public void ChangeIcon()
        {
          // Types that match no case leave both icon components as they were.
          switch (data.itemType)
          {
            case "peco":
              IconChange(iconName[data.itemType]);
              break;
            case "exp":
              IconChange(iconName[data.itemType]);
              break;
            case "diamond":
              IconChange(iconName[data.itemType]);
              break;
            case "consume":
              // For "consume", itemId is first mapped to a type string and then to that type's
              // icon name. An itemId missing from typeIdToStringMap throws KeyNotFoundException.
              IconChange(ConsumeMaster.GetIconNameByType(ConsumeMaster.typeIdToStringMap[data.itemId]));
              break;
            case "avatar":
              IconChange("Avatar_Thumb_128", data.itemId);
              break;
            case "interior":
              IconChange("Interior_Thumb_128", data.itemId);
              break;
            case "recipe":
              IconChange("Recipe_Thumb_256", data.itemId);
              break;
          }
        }

        private void IconChange(string iconName)
        {
          this.iconSprite.enabled = true;
          this.iconTexture.enabled = false;
          this.iconSprite.spriteName = iconName;
        }

        private void IconChange(string path, int id)
        {
          this.iconSprite.enabled = false;
          this.iconTexture.enabled = true;
          // The id is passed as its decimal string, so item 42 loads "42" under the given path.
          iconTexture.UpdateView(path, id.ToString());
        }

        public void StopSealAnimation()
        {
          this.sealTweenScale.enabled = false;
          this.sealTweenColor.enabled = false;
        }

        public void PlaySealAnimation() {
          this.sealTweenScale.enabled = true;
          this.sealTweenColor.enabled = true;
          // Reset before Play so a replay starts from the tween's first frame rather than from
          // where it last stopped.
          this.sealTweenScale.Reset();
          this.sealTweenColor.Reset();
          this.sealTweenScale.Play();
          this.sealTweenColor.Play();
        }
    }
}
