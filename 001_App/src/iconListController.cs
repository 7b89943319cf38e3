/*
 * Builds the icon list for a dialog from quest data. OnLoad asks the quest service to judge the
 * quest and then fetch it. If a quest comes back, it is stored on the own user, and a QUEST icon
 * carrying the quest is added when its story is a challenge or can be received. The list, empty
 * otherwise, is published as "IconList". isLoaded becomes true only after publishing, and
 * CheckReload reloads only after that. IconClick forwards a click to imageButton's object when
 * imageButton is set.
 */
using System.Collections;
using App.Controller;
using App.Model.Quest;
using App.View.Common;
using UnityEngine;
using System.Collections.Generic;

public class IconListController : DialogController {
  public enum ICON_TYPE {
    /// <summary>
    /// QUEST is 0, and the others follow as 1, 2 and 3; the value is passed to MyIcon as an int.
    /// </summary>
    QUEST = 0,
    RECOMMEND,
    BBS,
    NOTICE
  }

  [SerializeField] public App.Model.Quest.Quest quest;
  public bool isLoaded = false;
  public GameObject questDialogPrefab;
  public UIPlayAnimation imageButton = null;

  [SerializeField] protected GainPeco gainPecoPrefab;
  [SerializeField] protected GainChefExp gainChefExpPrefab;

  [SerializeField] public GameObject dropTarget;
  [SerializeField] protected TweenScale iconEffectQuest;
  [SerializeField] protected TweenScale iconEffectRecommend;
  [SerializeField] protected TweenScale iconEffectBbs;
  [SerializeField] protected TweenScale iconEffectLetter;

  public override IEnumerator OnLoad(ControllerRequest request) {
    gameObject.SetActive(true);

    var iconList = new List<MyIcon>();
    QuestService questService = new QuestService();
    yield return StartCoroutine(questService.RequestJudgeQuest());
    yield return StartCoroutine(questService.RequestQuest());
    if (questService.quest != null) {
      App.Global.UserService.OwnUser.updateCurrentQuest(questService.quest);
      Story questStory = questService.quest.chapter.story;
      if (questStory.isChallenge || questStory.isCanRecive) {
        MyIcon questIcon = new MyIcon((int)IconListController.ICON_TYPE.QUEST);
        questIcon.param = questService.quest;
        iconList.Add(questIcon);
      }
    }

    Dispatcher.Set("IconList", iconList);

    Dispatcher.Notify();
    isLoaded = true;
    yield return 0;
  }

  public void CheckReload() {
    if (isLoaded) {
      Reload(null, true);
    }
  }

  public void OnReciveQuestClear(ArrayList args) {
    CreateQuestDialog("story");
  }

  public void CreateQuestDialog(string type) {
  }

  public void IconClick() {
    if (imageButton != null) {
      imageButton.gameObject.SendMessage("OnClick");
    }
  }
}
