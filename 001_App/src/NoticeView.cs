/*
 * NoticeListView rebuilds its rows when the list bound at BindPath changes. It creates one
 * listPrefab child per model, passes each model to that row's ListViewBase, and then repositions
 * the grid. NoticeView is the row for a MyNotice: it fills the icon, date, title and summary, and
 * on click passes its notice to the NoticeDialogController.
 */
using App.Model;
using App.Controller.Common;

public class NoticeListView : App.View.Common.Bind.BindSingleView
{
  [UnityEngine.SerializeField] protected UnityEngine.GameObject listPrefab;
  protected System.Collections.IList cacheModels;

  public NoticeListView() : base() { }

  public override void UpdateView()
  {
    System.Collections.IList models = this.Get(this.BindPath) as System.Collections.IList;
    // This is a reference comparison, so the same list instance skips the rebuild even if its
    // contents changed. A null list after a non-null one clears the children.
    if ( models == this.cacheModels )
    {
      return;
    }

    this.ClearChild();
    // A null list skips the loop and leaves the view empty.
    for (int cnt = 0; models != null && cnt < models.Count; cnt++)
    {
      // ListPrefab
      UnityEngine.GameObject listObject = NGUITools.AddChild(base.gameObject, listPrefab);
			App.View.ListViewBase listView = listObject.GetComponentInChildren(typeof(App.View.ListViewBase)) as App.View.ListViewBase;

      // UpdateWidget
      listView.UpdateWidget(models[cnt] as ModelBase);
    }

    base.GetComponent<UIGrid>().Reposition();
    // The list is cached only after the rebuild completes.
    this.cacheModels = models;
  }
}

/// <summary>
/// ありがとうの手紙詳細仕様 View
/// </summary>
public class NoticeView : App.View.ListViewBase, App.View.IListView
{
  protected App.Model.MyNotice notice;
  protected NoticeDialogController noticeDialogController;
  [UnityEngine.SerializeField] protected UISprite iconSprite;
  [UnityEngine.SerializeField] protected App.View.Common.TextView dateText;
  [UnityEngine.SerializeField] protected App.View.Common.TextView titleText;
  [UnityEngine.SerializeField] protected App.View.Common.TextView summaryText;

  public override void UpdateWidget(App.Model.ModelBase model)
  {
    base.UpdateWidget(model);

    // modelをUpdateWidget(view)
    this.notice = model as App.Model.MyNotice;
    this.iconSprite.spriteName = this.notice.IconSprite();
    this.dateText.text = Util.StringHelper.Date2FormatString(this.notice.ins_date, 0);
    this.titleText.text = this.notice.message;
    this.summaryText.text = this.notice.sub_message;
  }

  private void OnClick()
  {
    if (this.noticeDialogController == null)
    {
      // The controller is looked up on the first click and reused after that.
      this.noticeDialogController = this.GetController() as NoticeDialogController;
    }

    this.noticeDialogController.OnClickInfoDetail(this.notice);
  }
}
