/*
 * Lists a feature quest's recipe rewards by category tab and by received state. Rewards are
 * fetched from the service only when the held list has none for the selected quest. OnLoad picks
 * the category, LoadRewardList fetches, InitTab selects the tabs, and Filter works out the open
 * step and the thumbnails and then binds the matching rewards. Every tab, receive and thumbnail
 * handler ends in Filter. Opening a thumbnail closes this dialog and opens the other-reward
 * dialog, and the next load returns to the same category.
 */
namespace App.Controller.Feature
{
    using App.Model.Feature.Recipe;
    using App.Service;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using App.View.Common;

    public class FeatureRecipeRewardDialog : DialogController
    {
        /// <summary>
        /// Number of thumbnail slots. thumbIndex and rewardImage are indexed 0..3, so rewardImage
        /// needs at least this many entries.
        /// </summary>
        private const int THUMB_MAX = 4;

        [SerializeField]
        private AlertDialogController alertDialog;
        [SerializeField]
        private UIPanel panel;
        [SerializeField]
        private UIDraggablePanel draggablePanel;
        [SerializeField]
        private List<TabButton> categoryTabList;
        [SerializeField]

        private List<TabButton> compTabList;
        [SerializeField]
        private RewardImageView[] rewardImage;
        [SerializeField]
        private FeatureRecipeOtherRewardDialogController otherRewardDialog;

        private FeatureService service = new FeatureService();
        private bool isTeaser;
        private FeatureRecipeQuest featureQuest;
        /// <summary>
        /// Rewards from the last service fetch. Null makes the next LoadRewardList fetch.
        /// </summary>
        private List<FeatureRecipeReward> rewardList = null;
        private int selectedQuestId;
        private Vector3 defaultPanelPos;
        private Vector4 defaultPanelClipRange;
        private int currentCategoryTab;
        /// <summary>
        /// For each category, whether the received (true) or unreceived (false) tab is chosen. It
        /// is static, so it is shared across instances and is rebuilt only when the quest count
        /// changes.
        /// </summary>
        private static bool[] compTabState = null;
        /// <summary>
        /// Lowest step with an unreceived reward of the selected quest, capped at 3. FindRewardList
        /// hides rewards of any higher step.
        /// </summary>
        private int currentStep = 0;
        /// <summary>
        /// Indices into rewardList of up to four thumbnail rewards, in descending required_ep. -1
        /// marks an empty slot.
        /// </summary>
        private int[] thumbIndex;
        protected ControllerRequest otherRewardRequest = null;
        /// <summary>
        /// Set when closing to show another reward, so the next OnLoad and InitTab restore
        /// currentCategoryTab instead of the first tab.
        /// </summary>
        protected bool returnDispFlag = false;

        public override IEnumerator Start()
        {
            returnDispFlag = false;
            yield return base.Start();
        }

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            isBack = true;
            defaultPanelPos = panel.transform.localPosition;
            defaultPanelClipRange = panel.clipRange;
            thumbIndex = new int[THUMB_MAX];
            featureQuest = request.Get<FeatureRecipeQuest>("FeatureQuest");
            bool isTeaser = request.Get<bool>("IsTeaser");
            // Switching between teaser and normal mode drops the held list, so the next load
            // fetches again.
            if (this.isTeaser != isTeaser)
            {
                rewardList = null;
            }
            this.isTeaser = isTeaser;
            Dispatcher.Set("IsTeaser", isTeaser);
            // Rebuilt when the quest count differs. For example, a stored length of 2 with 3
            // quests now gives three false entries, so every category starts on the unreceived
            // tab.
            if (compTabState == null || compTabState.Length != featureQuest.list.Count)
            {
                compTabState = new bool[featureQuest.list.Count];
                for (int i = 0; i < compTabState.Length; ++i)
                {
                    compTabState[i] = false;
                }
            }
            // The range check keeps the index inside compTabState; otherwise loading starts from
            // category 0.
            if (returnDispFlag && (currentCategoryTab >= 0) && (currentCategoryTab < compTabState.Length))
            {
                yield return StartCoroutine(LoadRewardList(currentCategoryTab));
            }
            else
            {
                yield return StartCoroutine(LoadRewardList(0));
            }
            // InitTab needs the selectedQuestId and rewardList set by the load, and Filter needs
            // the category chosen by InitTab.
            InitTab();
            Filter();
            returnDispFlag = false;
        }

        private IEnumerator LoadRewardList(int index)
        {
            SetQuestId(index);
            // The fetch is skipped when the held list already has any reward of the selected
            // quest.
            if (rewardList == null || !rewardList.Exists((FeatureRecipeReward reward) => reward.quest_id == selectedQuestId))
            {
                yield return StartCoroutine(service.RequestRecipeReward(selectedQuestId));
                rewardList = service.recipeRewardList;
                CreateDispData();
            }
        }

        private void CreateDispData()
        {
            // Starting at 3 means that if no unreceived reward sits below step 3, steps up to 3
            // stay visible. For example, unreceived rewards at steps 1 and 2 give currentStep 1.
            currentStep = 3;
            thumbIndex[0] = thumbIndex[1] = thumbIndex[2] = thumbIndex[3] = -1;
            if (rewardList.Count > 0)
            {
                for (int i = 0; i < rewardList.Count; ++i)
                {
                    if (rewardList[i].quest_id == selectedQuestId)
                    {
                        if (!rewardList[i].is_received && (rewardList[i].step < currentStep))
                        {
                            currentStep = (int)rewardList[i].step;
                        }
                        // Only step 1 and 2 rewards that pass IsDispRewardThumbnail compete. Each
                        // is placed into the four slots in descending required_ep and shifts the
                        // lower ones down. For example, 10, 30, 20 gives slots [30, 20, 10, -1].
                        // Equal values go after earlier ones, and a candidate lower than four
                        // filled slots is dropped.
                        if ((rewardList[i].step == 1) || (rewardList[i].step == 2))
                        {
                            if (rewardList[i].IsDispRewardThumbnail())
                            {
                                if ((thumbIndex[0] < 0) || (rewardList[i].required_ep > rewardList[thumbIndex[0]].required_ep))
                                {
                                    thumbIndex[3] = thumbIndex[2];
                                    thumbIndex[2] = thumbIndex[1];
                                    thumbIndex[1] = thumbIndex[0];
                                    thumbIndex[0] = i;
                                }
                                else if ((thumbIndex[1] < 0) || (rewardList[i].required_ep > rewardList[thumbIndex[1]].required_ep))
                                {
                                    thumbIndex[3] = thumbIndex[2];
                                    thumbIndex[2] = thumbIndex[1];
                                    thumbIndex[1] = i;
                                }
                                else if ((thumbIndex[2] < 0) || (rewardList[i].required_ep > rewardList[thumbIndex[2]].required_ep))
                                {
                                    thumbIndex[3] = thumbIndex[2];
                                    thumbIndex[2] = i;
                                }
                                else if ((thumbIndex[3] < 0) || (rewardList[i].required_ep > rewardList[thumbIndex[3]].required_ep))
                                {
                                    thumbIndex[3] = i;
                                }
                            } // if(reward.IsDispRewardThumbnail())
                        } // if((reward.step == 1)||(reward.step == 2))
                    } // if(reward.quest_id == selectedQuestId)
                } // for
            }
        }

        private void InitTab()
        {
            // Uses the same range rule as OnLoad, so the selected tab matches the category that
            // was loaded.
            if (returnDispFlag && (currentCategoryTab >= 0) && (currentCategoryTab < compTabState.Length))
            {
                ChangeCategoryTab(currentCategoryTab);
            }
            else
            {
                ChangeCategoryTab(0);
            }
            // Runs after ChangeCategoryTab has set currentCategoryTab, so it reads that category's
            // state.
            ChangeCompTab(compTabState[currentCategoryTab]);
            for (int i = 0; i < featureQuest.list.Count; ++i)
            {
                // Labels are bound as TabName1, TabName2 and so on, one per quest.
                Dispatcher.Set(string.Format("TabName{0}", (i + 1)), featureQuest.list[i].tab_name);
            }
        }

        private void SetQuestId(int index)
        {
            // An index past the quest list leaves selectedQuestId unchanged.
            if (featureQuest.list.Count > index)
            {
                selectedQuestId = featureQuest.list[index].quest_id;
            }
        }

        private void Filter()
        {
            // The current step is worked out first, so a reward received since the last filter opens
            // the next step.
            CreateDispData();
            var isCompleted = compTabState[currentCategoryTab];

            var filterRewards = FindRewardList(selectedQuestId, isCompleted);
            var anotherRewardCount = FindRewardList(selectedQuestId, !isCompleted).Count;

            // When neither state has a reward, the earlier bindings stay and Notify is not called.
            if (filterRewards.Count == 0 && anotherRewardCount == 0)
            {
                 // 表示するものがない
                return;
            }
            // The chosen state is empty but the other is not, so the state flips and Filter runs
            // again. The recursion stops because the flipped state now has rewards.
            if (filterRewards.Count == 0)
            {
                // 表示がない場合の切り替え
                isCompleted = !isCompleted;
                compTabState[currentCategoryTab] = isCompleted;
                ChangeCompTab(isCompleted);
                Filter();
                return;
            }
            ChangeThumbnail();
            // Tells the view whether the opposite state holds any reward.
            Dispatcher.Set("EnableCompTabOff", anotherRewardCount > 0);
            Dispatcher.Set("RewardList", filterRewards);
            // Panel position and clip go back to the values captured in OnLoad, so each new list
            // starts from the same place.
            panel.transform.localPosition = defaultPanelPos;
            panel.clipRange = defaultPanelClipRange;
            if (draggablePanel != null)
            {
                draggablePanel.ResetPosition();
            }
            Dispatcher.Notify();
        }

        private List<FeatureRecipeReward> FindRewardList(int questId, bool isReceived)
        {
            // Keeps rewards of the quest that are in the given received state and whose step is
            // not above currentStep.
            return rewardList.FindAll((FeatureRecipeReward reward) => (reward.quest_id == questId) && (reward.is_received == isReceived) && !(reward.step > currentStep));
        }

        private void ChangeCategoryTab(int index)
        {
            currentCategoryTab = index;
            ChangeTab(categoryTabList[index]);
        }

        private void ChangeCompTab(int index)
        {
            ChangeTab(compTabList[index]);
        }

        private void ChangeCompTab(bool isReceived)
        {
            ChangeCompTab(isReceived == false ? 0 : 1);
        }

        private void ChangeTab(TabButton button)
        {
            // Clicks the button only when its object is inactive in the hierarchy; an active
            // button is left alone.
            if (!button.gameObject.activeInHierarchy)
            {
                button.OnClick();
            }
        }

        private void ChangeThumbnail()
        {
            for (int i = 0; i < THUMB_MAX; ++i)
            {
                // Filled slots show that reward's image; empty slots are hidden.
                if (thumbIndex[i] >= 0)
                {
                    if (!rewardImage[i].gameObject.activeSelf)
                    {
                        rewardImage[i].gameObject.SetActive(true);
                    }
                    rewardImage[i].UpdateView(rewardList[thumbIndex[i]].GetReward());
                }
                else
                {
                    rewardImage[i].gameObject.SetActive(false);
                }
            }
        }

        private IEnumerator OnReceiveReward(FeatureRecipeReward reward)
        {
            yield return StartCoroutine(service.RequestReceivereward(reward.quest_id, reward.required_ep));
	
            Global.SceneManager.InstantiateDialog(alertDialog.gameObject, ControllerRequest.Create("Text", Localization.instance.Get("FeatureQuestClearDialog_Alert_PresentBox")));
            // Marked received only after the service call, so the following Filter moves the
            // reward to the received list and may raise currentStep.
            reward.is_received = true;

            Filter();
        }

        private IEnumerator OnCategoryTab(string index)
        {
            // The index arrives as a string; int.Parse throws on text that is not a number.
            int tabIndex = int.Parse(index);
            yield return StartCoroutine(LoadRewardList(tabIndex));
            // Set after loading, because LoadRewardList takes the index directly rather than
            // reading the field.
            currentCategoryTab = tabIndex;
            ChangeCompTab(compTabState[tabIndex]);
            Filter();
        }

        private void OnComplete()
        {
            compTabState[currentCategoryTab] = true;
            Filter();
        }

        private void OnUncomplete()
        {
            compTabState[currentCategoryTab] = false;
            Filter();
        }

        private IEnumerator OnUnloadAnimationCompletedLoadNextRewardDialog()
        {
            Global.SceneManager.InstantiateDialog(otherRewardDialog.gameObject, otherRewardRequest);
            yield break;
        }

        private void OnDispOtherReward(string arg)
        {
            int otherRewardIndex = int.Parse(arg);
            // Indices outside 0..3 are ignored.
            if ((otherRewardIndex < 0 ) || (otherRewardIndex >= THUMB_MAX ) )
            {
                return;
            }

            FeatureRecipeReward otherReward = rewardList[thumbIndex[otherRewardIndex]];
            otherRewardRequest = ControllerRequest.Create(
                "FeatureRecipeReward", otherReward
                );

            // The next dialog opens only after this one's close animation completes.
            unloadAnimationCompleted = OnUnloadAnimationCompletedLoadNextRewardDialog;
            returnDispFlag = true;
            Global.SceneManager.CloseDialog(this);
        }
    }
}
