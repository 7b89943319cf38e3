/*
 * Draws one day of the login bonus calendar. It labels the day, marks days before the current
 * login index as checked and greyed out, plays a bounce-in check animation for the current day,
 * and sets the reward image URL. Children are found by fixed paths ("Date",
 * "CheckedPanel/Checked", "CheckedPanel/GreyOut", "RewardImg"), so the prefab must contain them.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using App.Model.Users;
using App.View;
using App.View.Common;

namespace App.View.My {
  public class LoginBonusRewardView : ViewBase {
    public void UpdateWidget(int loginIndex, string bonusDay, LoginBonusReward loginBonusReward) {

      GameObject date = transform.FindChild("Date").gameObject;
      date.GetComponent<UILabel>().text = bonusDay + "日目";

      // bonusDay must be an integer string, because int.Parse throws otherwise. With loginIndex 3,
      // days 1 and 2 are checked and greyed, day 3 animates, and later days keep the prefab's
      // state.
      int convertDayInt = int.Parse(bonusDay);

      GameObject checkedGui = transform.FindChild("CheckedPanel/Checked").gameObject;
      GameObject greyOut = transform.FindChild("CheckedPanel/GreyOut").gameObject;

      // すでに受け取った報酬
      if (convertDayInt < loginIndex) {
        checkedGui.SetActive(true);
        greyOut.SetActive(true);

        // 当日の報酬
      } else if( convertDayInt == loginIndex ){
        playCheckAnimation(checkedGui);
      }

      GameObject bonusImage = transform.FindChild("RewardImg").gameObject;
      bonusImage.GetComponent<WebImageView>().ImageUrl = loginBonusReward.image;
    }

    /// <summary>
    /// 引数のgameObjectをぐははアニメーションで出現させ、チェックが入ったようなアニメーションで当日の報酬ができたことを訴えるアニメーションを再生する。
    /// </summary>
    /// <param name="checkedObj"></param>
    void playCheckAnimation( GameObject checkedObj ){
      // The scale saved here is the target the tween returns to.
      Vector3 currentCheckedScale = checkedObj.transform.localScale;

      int multipleNum = 4;
      // ぐははと出したいので、スケールを4倍ほどにしておこう
      checkedObj.transform.localScale = new Vector3( currentCheckedScale.x * multipleNum, currentCheckedScale.y * multipleNum, currentCheckedScale.z );
      checkedObj.SetActive( true );

      // Shrinks localScale back to the saved scale over 2 seconds with a bounce ease-out.
      HOTween.To(
        checkedObj.transform, 2, new TweenParms().Prop("localScale", currentCheckedScale).Ease(EaseType.EaseOutBounce).OnComplete(()=>{ })
      );
    }
  }
}
