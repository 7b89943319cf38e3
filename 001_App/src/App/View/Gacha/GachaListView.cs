/*
 * Shows one gacha in the gacha list and forwards a tap on it to the GachaController.
 */
using UnityEngine;
using System.Collections;
using App.Model.Gacha;
using App.Controller.Gacha;

namespace App.View.Gacha
{
  public class GachaListView : ViewBase
  {
    protected GachaDetail gachaDetail;
    protected GachaController gachaController;
    [SerializeField]
    protected Common.TextView gachaName;
    [SerializeField]
    protected Common.WebImageView thumbnailImage;
    [SerializeField]
    protected GameObject firstFreeMartk;
    [SerializeField]
    public GameObject feverView;

    public void UpdateWidget(GachaDetail gachaDetail)
    {
      if ( gachaDetail == null )
      {
        return;
      }

      this.gachaDetail = gachaDetail;

      this.gachaName.text = this.gachaDetail.title;
      // The first-free mark needs both flags to be true.
      this.firstFreeMartk.SetActive(
          this.gachaDetail.isFirst && this.gachaDetail.isFirstFree());

      if ( this.gachaDetail.hasThumbnailImage() )
      {
        thumbnailImage.ImageUrl = this.gachaDetail.thumbnailImage;
        thumbnailImage.Repaint();
      }

      // Cleared first so the fever badge stays off when there is no fever info.
      feverView.SetActive(false);
      if ( Global.GachaFeverService.FeverInfo != null )
      {
        feverView.SetActive(
            Global.GachaFeverService.FeverInfo.FeverCheck(gachaDetail.id));
      }
    }

    public IEnumerator OnClick()
    {
      // A tap does nothing until UpdateWidget has stored a non-null detail.
      if ( gachaDetail == null )
      {
        yield break;
      }

      // The controller is looked up on the first tap and cached for later taps.
      if ( gachaController == null )
      {
        gachaController = GetController() as GachaController;
      }
      yield return StartCoroutine(
          gachaController.OnClickGachaIcon(gachaDetail));
    }
  }
}
