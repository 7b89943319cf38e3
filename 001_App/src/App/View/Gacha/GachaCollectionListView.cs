/*
 * Shows one entry of the gacha collection list. UpdateWidget sets the got and rarity markers, a
 * thumbnail and a category icon for the entry, then hides the loading icon. A tap closes the
 * collection dialog and, once the close animation has finished, asks a parent object to show the
 * detail dialog for this entry.
 */
using UnityEngine;
using System.Collections;
using App.Model.Gacha;
using App.Controller.Gacha;

namespace App.View.Gacha
{
  public class GachaCollectionListView : ViewBase
  {
    [SerializeField]
    protected Common.Bind.BindZippedTextureView _textureView;
    [SerializeField]
    protected UISprite _loadIcon;
    [SerializeField]
    protected UISprite _typeIcon;
    private GachaCollection collection;

    public void UpdateWidget(GachaCollection gachaCollection)
    {
      collection = gachaCollection;
      transform.FindChild("CheckIcon").gameObject.SetActive(
          gachaCollection.isGot);
      transform.FindChild("GetIcon").gameObject.SetActive(
          gachaCollection.isGot);
      // Rarity badges and the frame are changed only for rare-or-above entries; other entries keep
      // whatever state the prefab or an earlier update left.
      if ( gachaCollection.isRareAbove() )
      {
        transform.FindChild("Rarity/Rar").gameObject.SetActive(
            gachaCollection.isRare());
        transform.FindChild("Rarity/SuperRar").gameObject.SetActive(
            gachaCollection.isSuper());
        transform.FindChild("Rarity/SSuperRar").gameObject.SetActive(
            gachaCollection.isSsuper());
        transform.FindChild("RarityFrame").gameObject.SetActive(true);
      }

      // Entries of none of these three kinds get no thumbnail and keep their previous type icon.
      if ( gachaCollection.isAvatar() )
      {
        _textureView.UpdateView(
            "Avatar_Thumb_128",
            gachaCollection.contentId.ToString());
        _typeIcon.spriteName = "gacha_coll_cate_01";
      }
      else if ( gachaCollection.isInterior() )
      {
        _textureView.UpdateView(
            "Interior_Thumb_128",
            gachaCollection.contentId.ToString());
        _typeIcon.spriteName = "gacha_coll_cate_02";
      }
      else if ( gachaCollection.isRecipe() )
      {
        _textureView.UpdateView(
            "Recipe_Thumb_256",
            gachaCollection.contentId.ToString());
        _typeIcon.spriteName = "gacha_coll_cate_03";
      }

      UnactiveLoadIcon();
    }

    protected void UnactiveLoadIcon()
    {
      if ( _loadIcon != null && _loadIcon.gameObject != null )
      {
        _loadIcon.gameObject.SetActive(false);
      }
    }

    private void OnClickItem()
    {
      // The callback is set before the dialog is closed, so the detail request runs after the
      // unload animation has finished.
      GetController().unloadAnimationCompleted = OnUnloadToShowDetail;
      Global.SceneManager.CloseDialog(
          GetController().GetComponent<App.Controller.Gacha.
          GachaCollectionController>());
    }

    private IEnumerator OnUnloadToShowDetail()
    {
      SendMessageUpwards("ShowGachaCollectionDetailDialog", collection);
      // Cleared after it runs, so later closes of the same controller do not open the detail
      // dialog again.
      GetController().unloadAnimationCompleted = null;
      yield break;
    }
  }
}
