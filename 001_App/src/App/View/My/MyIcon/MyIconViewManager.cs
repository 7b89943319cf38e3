/*
 * Routes one MyIconsStatus snapshot to each wired menu icon, then repositions the grid of other
 * icons. Most icons receive isFirst through the two-argument UpdateWidget. The quest and login
 * daily bonus icons use the one-argument form and keep whatever isFirst they last had. Unassigned
 * icon fields are skipped. A null status does nothing, including the grid reposition.
 */
using App.Model.Myrstn;
using UnityEngine;

using App.View.Common.Button;

namespace App.View.My.MyIcon
{
  public class MyIconViewManager : ViewBase
  {
    protected MyIconsStatus myIconsStatus;
    [SerializeField]
    protected MyIconViewBase totalView;
    [SerializeField]
    protected MyIconQuestView questView;
    [SerializeField]
    protected MyIconBbsView bbsView;
    [SerializeField]
    protected MyIconPresentView presentView;
    [SerializeField]
    protected MyIconThanksLetterView thanksLetterView;
    [SerializeField]
    protected MyIconBannerView bannerView;
    [SerializeField]
    protected MyIconLoginDailyBonusView loginDailyBonusView;
    [SerializeField]
    protected IconMenuButton toggleButton;
    [SerializeField]
    protected UIGrid otherIconGrid;

    private void Awake()
    {
      if (this.totalView != null)
      {
        // Set in Awake so the total icon shows "!" instead of a count before the first
        // UpdateStatus.
        this.totalView.IsExclamationBadge = true;
      }
    }

    public void UpdateStatus(MyIconsStatus myIconsStatus, bool isFirst)
    {
      this.myIconsStatus = myIconsStatus;
      if (this.myIconsStatus != null)
      {
        if (this.totalView != null)
        {
          this.totalView.UpdateWidget(this.myIconsStatus.total, isFirst);
        }
        if (this.questView != null)
        {
          this.questView.UpdateWidget(this.myIconsStatus.quest);
        }
        if (this.bbsView != null)
        {
          this.bbsView.UpdateWidget(this.myIconsStatus.bbs, isFirst);
        }
        if (this.presentView != null)
        {
          this.presentView.UpdateWidget(this.myIconsStatus.present, isFirst);
        }
        if (this.thanksLetterView != null)
        {
          this.thanksLetterView.UpdateWidget(this.myIconsStatus.thanksLetter, isFirst);
        }
        if (this.bannerView != null)
        {
          this.bannerView.UpdateWidget(this.myIconsStatus.banner, isFirst);
        }
        if (this.loginDailyBonusView != null)
        {
          this.loginDailyBonusView.UpdateWidget(this.myIconsStatus.loginDailyBonus);
        }

        // otherIconGrid must be assigned. It is repositioned after every icon has updated, so the
        // layout reflects icons the updates just showed or hid.
        this.otherIconGrid.Reposition();
      }
    }

    public void MinimizeIconList()
    {
      // Collapses the icon list through the toggle button.
      toggleButton.ForceClose();
    }
  }
}
