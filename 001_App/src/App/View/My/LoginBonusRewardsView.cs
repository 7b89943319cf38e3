/*
 * Builds the login bonus calendar once. It reads the rewards dictionary and the login index from
 * bound data, instantiates one LoginBonusRewardView per day key, and lays the days out with the
 * attached UIGrid. isLoaded turns later calls into no-ops after a build. A null dictionary returns
 * before isLoaded is set, so a later call can still build.
 */
using UnityEngine;
using App.Model.Users;

namespace App.View.My {
  public class LoginBonusRewardsView : ViewBase {
    [SerializeField] protected GameObject loginBonusRewardItemPrefab;

    private bool isLoaded = false;

    /// <summary>
    /// 報酬の一覧を表示する
    /// </summary>
    public override void UpdateView() {

      var loginBonusRewards = this.Get("LoginBonusRewards") as System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, LoginBonusReward>>;

      if (isLoaded || loginBonusRewards == null) {
        return;
      }

      // LoginIndex must convert to an int. Convert.ToInt32 treats null as 0.
      var loginIndex = System.Convert.ToInt32(this.Get("LoginIndex"));
      this.ClearChild();

      foreach (string bonusDay in loginBonusRewards.Keys) {
        // 生成
        GameObject loginBonusObject = UIButton.Instantiate(loginBonusRewardItemPrefab, Vector3.zero, Quaternion.Euler(0, 0, 0)) as GameObject;
        LoginBonusRewardView loginBonusView = loginBonusObject.GetComponent<LoginBonusRewardView>();
        // Each day's inner dictionary must contain the key "1". Only that reward is passed to the
        // day view.
        loginBonusView.UpdateWidget(loginIndex, bonusDay, loginBonusRewards[bonusDay]["1"]);
        // Positions are zeroed because UIGrid.Reposition below places every child.
        loginBonusObject.transform.parent = this.transform;
        loginBonusObject.transform.localPosition = Vector3.zero;
        loginBonusObject.transform.localScale = Vector3.one;

      }

      UIGrid grid = this.GetComponent<UIGrid>();
      grid.Reposition();

      this.isLoaded = true;
    }
  }
}
