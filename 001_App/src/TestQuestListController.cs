/*
 * Debug scene for quest data. On load it fetches the debug quest and story lists and publishes
 * them through the dispatcher. The checkbox actions gather the checked rows from the list
 * children, send one debug request per checked row in turn, and then reload. Each reload clears
 * the pooled list view and its checkbox list before fetching again.
 */
using System.Collections;
using System.Collections.Generic;
using App.Controller;
using App.View.Common.Bind;

public class TestQuestListController : SceneController
{
    public App.Controller.DialogController questDialog;
    public QuestService.UserQuest[] questList = null;
    public App.Model.Quest.Story[] storyList = null;
    private QuestService service;
	public BindPoolListView list = null;
    public BindPoolListView createList = null;
    protected List<TestStepView> checkboxList;
    protected List<TestStoryView> storyCheckboxList;

    public override IEnumerator OnLoad(ControllerRequest request)
    {
        // The base load runs as a nested coroutine before the service and checkbox lists are
        // created.
        yield return base.OnLoad(request);
        service = new QuestService();
        checkboxList = new List<TestStepView>();
        storyCheckboxList = new List<TestStoryView>();
        yield return StartCoroutine(LoadQuest());
        yield return StartCoroutine(LoadStory());
    }

    public IEnumerator ReloadQuest ()
    {
        list.Clear();
        checkboxList.Clear();
        yield return StartCoroutine(LoadQuest());
    }

    public IEnumerator ReloadStory ()
    {
        createList.Clear();
        storyCheckboxList.Clear();
        yield return StartCoroutine(LoadStory());
    }

    public IEnumerator LoadQuest()
    {
        // questList is only replaced when the service calls the callback; otherwise the previous
        // array is published again.
        yield return StartCoroutine (service.RequestDebugQuestList((QuestService.UserQuest [] quest)=>{ questList = quest; }));
        dispatcher.Set("QuestList", questList);
        dispatcher.Notify();
        // The checkbox list is emptied after every quest load so the next delete or clear pass
        // rebuilds it from the current rows.
        checkboxList.Clear();
    }

    public IEnumerator LoadStory() {
        yield return StartCoroutine (service.RequestDebugStoryList((App.Model.Quest.Story [] story)=>{ storyList = story;}));
        dispatcher.Set("StoryList", storyList);
        dispatcher.Notify();
    }

    public IEnumerator Judge()
    {
        // Asks the server to judge the quests, then reloads the quest list.
        yield return StartCoroutine (service.RequestJudgeQuest());
        yield return StartCoroutine (ReloadQuest());
    }

    public IEnumerator DeleteToCheck()
    {
        List<TestStepView> deleteStep = new List<TestStepView>();

        // Collects the TestStepView of each child row; children without one add null, which the
        // check below skips.
        for (int i = 0; i < list.transform.childCount; i++) {
            checkboxList.Add (list.transform.GetChild(i).GetComponent<TestStepView>());
        }

        foreach (TestStepView step in checkboxList)
        {
            if (step != null && step.getCheckActive ())
            {
                deleteStep.Add(step);
            }
        }

        // Requests run one at a time, each awaited, followed by a single reload; for example, two
        // checked rows out of three give two delete requests and one ReloadQuest.
        foreach (TestStepView stepView in deleteStep)
        {
            var quest = stepView.model;
            yield return StartCoroutine(service.RequestDebugDeleteStep(quest.chapter_id, quest.story_id, quest.step_id));
        }

        yield return StartCoroutine (ReloadQuest());
    }

    public IEnumerator ClearToCheck()
    {
        List<TestStepView> compStep = new List<TestStepView>();

        for (int i = 0; i < list.transform.childCount; i++) {
            checkboxList.Add (list.transform.GetChild(i).GetComponent<TestStepView>());
        }

        // Unlike DeleteToCheck, this loop calls getCheckActive on each entry without a null check.
        foreach (TestStepView step in checkboxList)
        {
            if (step.getCheckActive())
            {
                compStep.Add(step);
            }
        }

        // Each checked step is cleared with its own awaited request before the single reload.
        foreach (TestStepView stepView in compStep)
        {
            var quest = stepView.model;
            yield return StartCoroutine(service.RequestDebugStepClear(quest.chapter_id, quest.story_id, quest.step_id));
        }

        yield return StartCoroutine (ReloadQuest());
    }

    public IEnumerator DeleteAll ()
    {
        // Deletes all quests on the server, then reloads the quest list.
        yield return StartCoroutine (service.RequestDeleteAllQuest ());
        yield return StartCoroutine (ReloadQuest ());
    }

    public IEnumerator MakeStoryToCheck ()
    {
        List<TestStoryView> createStory = new List<TestStoryView>();

        // storyCheckboxList is rebuilt from the story rows; ReloadStory at the end empties it
        // again.
        for (int i = 0; i < createList.transform.childCount; i++) {
            storyCheckboxList.Add (createList.transform.GetChild(i).GetComponent<TestStoryView>());
        }

        foreach (TestStoryView story in storyCheckboxList)
        {
            if (story.getCheckActive())
            {
                createStory.Add(story);
            }
        }

        foreach (TestStoryView stepView in createStory)
        {
            var quest = stepView.model;
            // Creates one story per checked row from its chapter_id and story_id, each request
            // awaited in turn.
            yield return StartCoroutine(service.RequestDebugCreateStory(quest.chapter_id, quest.story_id));
        }

        // Both lists are reloaded, quests first, because creating stories can change either one.
        yield return StartCoroutine (ReloadQuest ());
        yield return StartCoroutine (ReloadStory ());
    }
}
