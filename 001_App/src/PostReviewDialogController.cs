/*
 * Loads the review reward data from ReviewService, sets the label format and publishes the reward
 * name and count through the dispatcher. The post and cancel buttons each send their request and
 * then close the dialog. The buttons rely on OnLoad having created the service and stored the
 * store URL.
 */
using System.Collections;
using UnityEngine;
using App.Controller;
using App.Service;
using App.Controller.Common;
using App.View.Common.Bind;

public class PostReviewDialogController : DialogController
{

  private ReviewService service;

  [SerializeField]
  protected BindMultiTextView LabelReviewReward;

  string storeUrl = string.Empty;


  public override IEnumerator OnLoad(ControllerRequest request)
  {
    this.service = new ReviewService();
    yield return StartCoroutine(service.RequestLoad());

    string rewardName = service.load.reward_name;
    int rewardNum     = service.load.reward_num;
    string inviteName = service.load.invite_reward_name;
    int inviteNum     = service.load.invite_reward_num;
    // The store URL is kept for OnClickPostButton, which sends it with the review request.
    storeUrl          = service.load.store_url;

    string labelReviewReward = Localization.instance.Get("PostReviewDialog_Label_2_ReviewReward");
    // The localized format string is assigned before Notify so that the bound label can format the
    // values set below.
    LabelReviewReward.Format = labelReviewReward;

    dispatcher.Set("PostRewardName", rewardName);
    dispatcher.Set("PostRewardNum", rewardNum);

    dispatcher.Notify();
  }


  public IEnumerator OnClickPostButton()
  {
    yield return StartCoroutine(service.RequestReview(storeUrl));
    // The dialog closes only after the review request coroutine has finished.
    App.Global.SceneManager.CloseDialog(this);
  }

  public IEnumerator OnClickCancelButton()
  {
    yield return StartCoroutine(service.RequestCancel());
    App.Global.SceneManager.CloseDialog(this);
  }

}
