/*
 * Runs the friend-list tutorial, whose completion key is Friend. InitRoutine reads the list, the
 * three tabs and the scroll panel from the request. Each OnFocus method sizes the cutoutMask
 * template and then clones it over its target. OnFocusRequestButton switches the list to the
 * request tab and highlights the highest recommended item. Finish switches back to the friend tab
 * before the base Finish runs.
 */
using System.Collections;
using System;
using App.Controller.FriendList;
using App.View.Common;
using App.View.Common.Button;
using App.View.FriendList;
using UnityEngine;

namespace App.Controller.DirectiveTutorial
{
    public class FriendDirectiveTutorialController : DirectiveTutorialController
    {
        private GameObject friendList;
        private GameObject requestTab;
        private GameObject serachTab;
        private GameObject friendTab;
        private GameObject scrollPanel;
    

        protected override IEnumerator InitRoutine(ControllerRequest request)
        {
            friendList = request.Get<GameObject>("FriendList");
            friendTab = request.Get<GameObject>("FriendTab");
            requestTab = request.Get<GameObject>("RequestTab");
            // serachTab is filled from the "SearchTab" key.
            serachTab = request.Get<GameObject>("SearchTab");
            scrollPanel = request.Get<GameObject>("ScrollPanel");

            yield break;
        }

        protected override string GetTutorial()
        {
            return App.Util.DirectiveTutorialManager.Type.Friend.ToString();
        }

        protected override IEnumerator Finish()
        {
            if(friendTab != null)
            {
                //roll back to friend tab
                ControllerEventButton button = friendTab.GetComponent<ControllerEventButton>();
                if (button != null)
                {
                    // SendMessage reaches every component on the tab's GameObject that has an
                    // Execute method.
                    button.SendMessage("Execute");
                }
            }
            yield return StartCoroutine(base.Finish());
        }

        private void OnFocusFriendTab()
        {
            if (friendTab == null)
            {
                return;
            }

            // The size is set on the template before AddCutoutMask clones it, so the clone gets
            // these dimensions.
            cutoutMask.width = 180;
            cutoutMask.height = 95;
            AddCutoutMask(friendTab.transform);
        }

        private void OnFocusRequestTab()
        {
            if (requestTab == null)
            {
                return;
            }

            cutoutMask.width = 180;
            cutoutMask.height = 85;
            Transform maskAdjust = AddCutoutMask(requestTab.transform);
            Transform stepAdjust = GetCurrentStep().GetFinger().transform;
            // The finger sits 100 right and 50 down from the mask, in the mask's parent space.
            stepAdjust.localPosition = maskAdjust.localPosition + new Vector3(100, -50, 0);
            AdjustStepCollider(maskAdjust);
        }

        private IEnumerator OnFocusRequestButton(Action callback)
        {
            // If any required object or component is missing, the routine ends without calling
            // callback.
            if (friendList == null || requestTab == null || scrollPanel == null)
            {
                yield break;
            }

            FriendListController friendListController = friendList.GetComponent<FriendListController>();
            TabButton tabButton = requestTab.GetComponent<TabButton>();
            UIDraggablePanel draggablePanel = scrollPanel.GetComponent<UIDraggablePanel>();
            if (friendListController == null || tabButton == null || draggablePanel == null)
            {
                yield break;
            }

            tabButton.OnClick();
            // The panel is reset before and after the tab switch because the list contents change
            // in between.
            draggablePanel.ResetPosition();
            yield return StartCoroutine(friendListController.OnTabSelect("request"));
            draggablePanel.ResetPosition();
          
            FriendItemView[] views = scrollPanel.GetComponentsInChildren<FriendItemView>();
            if (views.Length <= 0)
            {
                yield break;
            }

            // Sorts by world y, highest first: for items at y 1.0 and 0.5, the comparison puts 1.0
            // first.
            Array.Sort(views, (a, b) =>
               {
                   Vector3 test = b.transform.position;
                   return test.y.CompareTo(a.transform.position.y);
               });

            FadeAnimation itemFade = null;
          
            foreach (FriendItemView view in views)
            {
                // Takes the first recommended item from the top that has a FadeAnimation child.
                if (view.gameObject.name == "RecommendItem(Clone)")
                {
                    itemFade = view.gameObject.GetComponentInChildren<FadeAnimation>();
                    if (itemFade != null)
                    {
                        break;
                    }
                }
            }

            if (itemFade == null)
            {
                yield break;
            }

            cutoutMask.width = 150;
            cutoutMask.height = 90;
            AddCutoutMask(itemFade.gameObject.transform);

            // callback runs only when a mask was actually placed.
            if (callback != null)
            {
                callback();
            }
        }

        private void OnFocusSearchTab()
        {
            if (serachTab == null)
            {
                return;
            }

            cutoutMask.width = 180;
            cutoutMask.height = 85;
            AddCutoutMask(serachTab.transform);
        }
    }
}
