/*
 * Shows the daily login bonus dialog. OnLoad stores the IsNews flag and the message text, hides
 * the message, runs the base load, then rebuilds the list with one item per daily bonus sheet
 * entry. The seal is shown on every day up to the current target day. When the open animation
 * finishes and IsNews was set, the target day's seal animation plays and the message fades in
 * after 1.5 seconds.
 */
using App.View.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.Controller.My {
  public class LoginDailyBonusDialogController : DialogController {
    [SerializeField] protected ListView listView;
    [SerializeField] protected LoginDailyBonusListItemView listItemViewPrefab;
    [SerializeField] private GameObject message;
    [SerializeField] private TextView messageText;
    [SerializeField] private List<TweenColor> messageTweenColors;
    private bool isNews;

    public override IEnumerator OnLoad(ControllerRequest request) {
      // Kept in a field because LoadAnimationCompleted reads it after OnLoad has returned.
      isNews = request.Get<bool>("IsNews");
      messageText.text = request.Get<string>("MessageText");
      message.gameObject.SetActive(false);
      yield return StartCoroutine(base.OnLoad(request));
      yield return StartCoroutine(UpdateLoginBonus());
      yield break;
    }

    protected override void LoadAnimationCompleted() {
      base.LoadAnimationCompleted();
      if (isNews) {
        SealAnimation();
        StartCoroutine(ShowMessage());
      }
    }

    public IEnumerator UpdateLoginBonus() {
      // The list is cleaned first, so calling UpdateLoginBonus again replaces the items instead of
      // adding to them.
      listView.Clean();
      foreach (var item in Global.LoginBonusService.loginBonusModel.GetSheetDailyBonus().Values) {
        var itemView = Instantiate(listItemViewPrefab.gameObject) as GameObject;
        var LoginDailyBonusListItemView = itemView.GetComponent<LoginDailyBonusListItemView>();
        LoginDailyBonusListItemView.data = item;
        // The index is the entry's day, so it can be compared directly with dailyBonus.targetDay.
        LoginDailyBonusListItemView.index = item.day;
        LoginDailyBonusListItemView.listView = listView;
        listView.SetItem(itemView.GetComponent<ListItemView>());
      }
      UpdateListView();
      yield break;
    }

    public void UpdateListView() {
      listView.RePosition();
      foreach (LoginDailyBonusListItemView item in listView.GetItems<LoginDailyBonusListItemView>()) {
        item.ChangeIcon();
        item.StopSealAnimation();
        // Example: with targetDay 3, the items for days 1, 2 and 3 show the seal and day 4 onward
        // do not.
        item.seal.SetActive(item.index <= Global.LoginBonusService.loginBonusModel.dailyBonus.targetDay);
      }
    }

    public void SealAnimation() {
      foreach (LoginDailyBonusListItemView item in listView.GetItems<LoginDailyBonusListItemView>()) {
        if (item.index == Global.LoginBonusService.loginBonusModel.dailyBonus.targetDay) {
          item.PlaySealAnimation();
        }
      }
    }

    public IEnumerator ShowMessage() {
      yield return new WaitForSeconds(1.5f);
      message.gameObject.SetActive(true);
      foreach (var tweenColor in messageTweenColors) {
        // Each tween is reset before it plays, so it starts from the beginning every time the
        // message is shown.
        tweenColor.Reset();
        tweenColor.Play();
      }
    }
  }
}
