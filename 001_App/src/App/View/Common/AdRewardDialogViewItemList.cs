/*
 * List item view that shows one login bonus reward icon. ChangeIcon picks the icon by item type.
 * Peco, exp and diamond use fixed sprite names from iconName, and consume maps its id through
 * ConsumeMaster to a sprite name. Avatar, interior and recipe load a thumbnail texture by id. The
 * two IconChange overloads each enable one of the sprite and the texture and disable the other.
 */
using App.Model.Master;
using App.View.Common.Bind;
using UnityEngine;
using System.Collections.Generic;

namespace App.View.Common {
  public class AdRewardDialogViewItemList : ListItemView {
    [SerializeField] public UISprite iconSprite;
    [SerializeField] public BindZippedTextureView iconTexture;
    [SerializeField] public GameObject seal;
    public Dictionary<string, string> iconName = new Dictionary<string, string>() {
      { "peco", "03" },
      { "exp", "02" },
      { "diamond", "00" },
    };

    public LoginBonusModel.Item data {
      get;
      set;
    }

    public void ChangeIcon() {
      switch (data.itemType) {
      case "peco":
      case "exp":
      case "diamond":
        IconChange(iconName[data.itemType]);
        break;
      case "consume":
        // The item id is first mapped to a consume type string, and the icon name is taken from
        // that type.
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
      // Any other type leaves the current icon unchanged.
      default:
        break;
      }
    }

    void IconChange(string iconName) {
      iconSprite.enabled = true;
      iconTexture.enabled = false;
      iconSprite.spriteName = iconName;
    }

    void IconChange(string path, int id) {
      iconSprite.enabled = false;
      iconTexture.enabled = true;
      iconTexture.UpdateView(path, id.ToString());
    }
  }
}
