/*
 * Shared scene controller that holds the own avatar view, the visitor avatar view and two groups
 * of sliding icons. Init places the own avatar at (360, 0, 288) and the visitor at (288, 0, 360).
 * OnUnload waits on StopAvatarMoving. The static getMyBaseController finds the instance on the
 * object tagged "NGUI_MyRstrn", and SetScreenShotMode plays both icon groups with the same flag.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using App.Service;
using App.View.Common.Animation;
using UnityEngine;

namespace App.Controller.My {
  public class MyBaseController : SceneController {
    [SerializeField] protected AvatarRandomMoveView myAvatarView;
    [SerializeField] protected AvatarRandomMoveView visitorAvatarView;

    [SerializeField] protected ScreenShotTweens leftSlideIcons;
    [SerializeField] protected ScreenShotTweens downSlideIcons;

    public override IEnumerator OnUnload() {
      yield return StartCoroutine(StopAvatarMoving());
    }

    protected virtual void Init() {
      var posX = 360f;
      var posZ = 288f;
      myAvatarView.gameObject.transform.localPosition = new Vector3(posX, 0, posZ);
      visitorAvatarView.gameObject.transform.localPosition = new Vector3(posZ, 0, posX);
    }

    IEnumerator StopAvatarMoving() {
      yield return 0;
    }

    public static MyBaseController getMyBaseController() {
      GameObject myRestaurantController = GameObject.FindGameObjectWithTag("NGUI_MyRstrn");
      // Returns null when no object carries the tag; the result is also null if the tagged object
      // has no MyBaseController.
      if (myRestaurantController == null) {
        return null;
      }
      MyBaseController myBaseController = myRestaurantController.GetComponent<MyBaseController>() as MyBaseController;
      return myBaseController;
    }

    public void SetScreenShotMode(bool isScreenShot) {
      leftSlideIcons.Play(isScreenShot, (() => {
                          // The callback does nothing when entering screenshot mode and resets the
                          // group's position only when leaving it.
                          if (isScreenShot) return;
                          // PC起動時のBBSアイコンズレ対策
                          if (leftSlideIcons != null) leftSlideIcons.ResetPosition();
                          }
                         )
                         );
      downSlideIcons.Play(isScreenShot, (() => {
                          if (isScreenShot) return;
                          // PC起動時のBBSアイコンズレ対策
                          if (downSlideIcons != null) downSlideIcons.ResetPosition();
                          }
                         )
                         );
    }
  }
}
