/*
 * Rebuilds the gacha list from the "GachaList" value, creating one GachaListView under this object
 * for each GachaDetail. It then lays the items out with the UIGrid and calls RefreshWidget 0.05
 * seconds later.
 */
using UnityEngine;
using App.Model.Gacha;
using App.Controller.Gacha;

namespace App.View.Gacha
{
  public class GachaListsView : ViewBase
  {
    [SerializeField]
    protected GameObject gachaListItemPrefab;
    [SerializeField]
    protected App.Controller.Gacha.GachaController gachaController;
    private bool isLoaded;

    public override void UpdateView()
    {
      GachaDetail[] gachaList = Get("GachaList") as GachaDetail[];
      if ( gachaList == null )
      {
        // Without a list the existing children are left untouched.
        return;
      }

      // isLoaded is set only after a full build, so this pass runs only on later rebuilds.
      if ( isLoaded )
      {
        // 既存のダイアログを削除
        foreach (GachaListView bindGachaListView in GetComponentsInChildren<GachaListView>())
        {
          Destroy(bindGachaListView);
        }
      }

      ClearChild();
      foreach ( GachaDetail gachaInfo in gachaList )
      {
        GameObject obj = Instantiate(
            gachaListItemPrefab,
            Vector3.zero,
            Quaternion.Euler(0.0f, 0.0f, 0.0f)) as GameObject;
        GachaListView gachaListView = obj.GetComponent<GachaListView>();
        gachaListView.UpdateWidget(gachaInfo);

        // Local position and scale are reset after parenting so that the grid alone places each
        // item.
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;

        // Items in fever are also handed to the controller through their fever view.
        if ( Global.GachaFeverService.FeverInfo != null )
        {
          if ( Global.GachaFeverService.FeverInfo.FeverCheck(gachaInfo.id) )
          {
            gachaController.SetGachaItemOnFever(gachaListView.feverView);
          }
        }
      }
      UIGrid grid = GetComponent<UIGrid>();
      grid.Reposition();
      // Runs after the grid has repositioned the new items.
      Invoke("RefreshWidget", 0.05f);
      isLoaded = true;
    }

    private void RefreshWidget()
    {
      foreach (GachaListView gachaListView in GetComponentsInChildren<GachaListView>())
      {
        gachaListView.transform.localPosition += Vector3.zero;
      }
    }
  }
}
