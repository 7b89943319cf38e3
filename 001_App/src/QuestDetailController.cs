/*
 * Quest detail dialog. On load it first checks whether the tutorial opening movie has been
 * watched; if not, it plays it, refetches the tutorial quest and shows that. Otherwise it uses the
 * quest from the request or from the service, loads table and stove food ids, and binds the quest
 * and story data to the dispatcher. A receivable quest whose clear animation MyController has not
 * marked plays the story ending movie. After the load animation the character slides in, then its
 * name, message and animation sequence start. Accepting claims the reward, waits for a
 * confirmation alert to close, then closes and loads the "My" scene.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using App.Model;
using App.Service;
using App.Model.Quest;
using App.Controller;
using App.Controller.My;
using App.Controller.StoryCinema;
using static App.Global;
using App.View.Common.Bind;
using EaseType = Holoville.HOTween.EaseType;

public class QuestDetailController : App.Controller.DialogController
{
    public CharaAvatarView Character;
    public GameObject Message, Name;
    public QuestClearDialogController ClearAnimation;
    public GameObject Content, AlertDialogPrefab;
    private QuestService service;
    private Quest questModel = null;
    private List<int> tableIds;
    private List<int> stoveIds;

    protected CharacterAnimationControll charaControll;
    private bool characterInitialized;

    private StoryCinemaService cinema_service = new StoryCinemaService();
    public GameObject StoryCinema;
    private float cinema_time_scale = 1.3f;

    protected Quest quest;

    protected GameObject _root_3d;
    protected GameObject _quest_content;

    protected bool      stopAnime = false;
    protected string    questType;
    protected bool isClickedAcceptButton;
    [SerializeField] protected GameObject clearNavigation;
    [SerializeField] protected BoxCollider[] closeButtonColliders;

    protected string PRESENT_ACCEPT_CONFIRM_TEXT = string.Empty;

    protected bool m_IsDialogOpenCancel;

    private MyController myController;

    /// <summary>
    /// Resets the accept guard and MyController's dialog flag, and unloads unused assets, before
    /// the base unload handling runs.
    /// </summary>
    protected override IEnumerator OnUnloadAnimationCompleted()
    {
        isClickedAcceptButton = false;

        MyController.setIsShowDialogFalse();
        Resources.UnloadUnusedAssets();

        yield return StartCoroutine(base.OnUnloadAnimationCompleted());
    }

    /// <summary>
    /// The tutorial quest the first time (its opening cinema, then the quest it hands back), else the quest the
    /// opener passes (IconManager.CallQuestDialog) or the current one; a receivable story first plays its ending.
    /// </summary>
    public override IEnumerator OnLoad(ControllerRequest request)
    {
        yield return StartCoroutine(Init());
        SetLocarizeStrings();
        questType = request.Get<string>("Type");
        // The callback marks questType "Tutorial" once the tutorial path has finished; that path
        // has already bound its own data, so OnLoad stops here, as it does when the player backed
        // out of the movie.
        yield return StartCoroutine(TryShowTutorialQuest(() => questType = "Tutorial"));
        if (questType == "Tutorial" || m_IsDialogOpenCancel)
        {
            yield break;
        }

        service = new QuestService();
        quest = questModel = request.Get<Quest>("Quest");
        // With no quest in the request, the current quest is fetched from the service.
        if (quest == null)
        {
            yield return StartCoroutine(service.RequestQuest());
            quest = questModel = service.quest;
        }
        // Table and stove food ids are loaded before the quest data is bound.
        yield return StartCoroutine(LoadSceneManagePanel());

        Story story = quest.chapter.story;
        dispatcher.Set("isShowCloseDate", false);
        dispatcher.Set("Clear", false);
        dispatcher.Set("Message", story.clear_message);
        dispatcher.Set("Quest", quest);
        dispatcher.Set("Chapter", quest.chapter);
        dispatcher.Set("Title", quest.chapter.chapter_title);
        dispatcher.Set("Status", story.Status);
        dispatcher.Set("Avatar", story.character);
        dispatcher.Set("CaracterName", story.character.name);
        dispatcher.Set("Steps", story.steps);
        dispatcher.Set("Rewards", story.rewards);
        dispatcher.Set("CanReceive", quest.isCanRecive);
        dispatcher.Notify();

        // Registers the character entry as the load-animation callback.
        loadAnimationCompleted = startCharacterAnime;
        // The ending plays at most once per mark: after it, MyController's flag is set so a reopen
        // skips it; without a MyController, IsClearAnimeChecked is false every time, but
        // PlayCinemaEnding still skips an ending already watched.
        if (quest.isCanRecive && !IsClearAnimeChecked())
        {
            yield return StartCoroutine(ClearAnime());
            if (HasMyController())
            {
                GetMyController().IsQuestClearAnimationChecked = true;
            }
        }
        // Restores the dialog camera and 3D root that cinema playback hides, and shows
        // clearNavigation when the quest is receivable.
        _activeGameObjectForCinema(_root_3d, _quest_content, quest.isCanRecive);
    }

    public override IEnumerator OnUnload()
    {
        CharacterOnUnload();

        yield return StartCoroutine(base.OnUnload());
    }

    /// <summary>
    /// Resets every per-open flag and the cinema service, re-enables the close buttons and puts the
    /// character back in its hidden start pose before OnLoad reads any of them.
    /// </summary>
    public IEnumerator Init()
    {
        m_IsDialogOpenCancel = false;

        characterInitialized = false;
        stopAnime = false;
        cinema_time_scale = 1.3f;
        isClickedAcceptButton = false;
        cinema_service = new StoryCinemaService();
        questModel = null;

        EnableCloseButtons();

        CharacterInitialize();
        // The handler is added with +=; CharacterOnUnload sets the delegate to null, which drops
        // it again on unload.
        Character._onDressUpDone += (view) =>
        {
            view.renderer.enabled = true;
            characterInitialized = true;
        };

        charaControll = Character.gameObject.GetComponent<CharacterAnimationControll>();

        // _root_3d may be null; the activation helpers and GetMyController check it before use.
        _root_3d = MyController.getRoot3DMyRstrn();
        _quest_content = transform.FindChild("Camera").gameObject;

        // The own user is only requested when it is not already loaded.
        if (App.Global.UserService.OwnUser == null)
        {
            yield return StartCoroutine(App.Global.UserService.RequestOwnUser());
        }
    }

    /// <summary>
    /// クエスト開始時のムービーを再生。必要があればクエストの取得、表示を行う。
    /// </summary>
    /// <param name="onShown">表示できた場合に呼ばれる。必要がなければnull。</param>
    protected IEnumerator TryShowTutorialQuest(System.Action onShown)
    {
        // Fetches the tutorial movie library for chapter 1 before checking whether its opening was
        // watched.
        yield return StartCoroutine(cinema_service.RequestLibrary("tutorial", 1));

        if (SceneManager.IsErrorChangeScene)
        {
            yield break;
        }

        // Already watched: returns without calling onShown, so OnLoad goes on with the normal
        // quest path.
        if (cinema_service.isWatchMovie(1, 1, "STORY_OP", "tutorial"))
        {
            yield break;
        }

        // The character stays hidden during the movie; startCharacterAnime shows it again.
        Character.renderer.enabled = false;

        _inactiveGameObjectForCinema(_root_3d, _quest_content);
        yield return StartCoroutine(PlayCinemaMovie("tutorial", 1, 1, "STORY_OP"));

        // m_IsDialogOpenCancel is set by PlayCinemaMovie when the player backed out of the cinema.
        if (m_IsDialogOpenCancel)
        {
            SceneManager.CloseDialog(this);
            Destroy(gameObject);
        }

        // ストーリー、チュートリアルクエストのデータを取得し直す
        QuestService service = new QuestService();
        // Refetches the story and tutorial quest after the opening movie.
        yield return StartCoroutine(service.RequestTutoriaDone());
        if (SceneManager.IsErrorChangeScene)
        {
            yield break;
        }

        quest = questModel = service.quest;
        Chapter chapter = quest.chapter;
        Story story = chapter.story;

        dispatcher.Set("isShowCloseDate", false);
        dispatcher.Set("Clear", false);
        dispatcher.Set("Message", story.clear_message);
        dispatcher.Set("Quest", quest);
        dispatcher.Set("Chapter", chapter);
        dispatcher.Set("Title", chapter.chapter_title);
        dispatcher.Set("Status", story.Status);
        dispatcher.Set("Avatar", story.character);
        dispatcher.Set("CaracterName", story.character.name);
        dispatcher.Set("Steps", story.steps);
        dispatcher.Set("Rewards", story.rewards);
        // CanReceive is forced true for the tutorial quest rather than read from the quest.
        dispatcher.Set("CanReceive", true);
        dispatcher.Notify();

        loadAnimationCompleted = startCharacterAnime;

        // Passing true also shows clearNavigation.
        _activeGameObjectForCinema(_root_3d, _quest_content, true);

        // Waits 0.1 s before asking MyController to refresh its present list.
        yield return new WaitForSeconds(0.1f);

        if (HasMyController())
        {
            GetMyController().UpdatePresentList();
        }

        if (onShown != null)
        {
            onShown();
        }
    }

    protected void SetLocarizeStrings()
    {
        PRESENT_ACCEPT_CONFIRM_TEXT = Localization.instance.Get("QuestDetailDialog_Alert_PresentToBox");
    }

    private void _inactiveGameObjectForCinema(GameObject _root_3d, GameObject _quest_content)
    {
        _quest_content.SetActive(false);
        if(_root_3d != null)
        {
            _root_3d.SetActive(false);
        }
    }

    /// <summary>
    /// The 3D root is reactivated, and its avatar animation restarted, only when it is currently
    /// inactive; clearNavigation is only switched on here, never off.
    /// </summary>
    private void _activeGameObjectForCinema(GameObject _root_3d, GameObject _quest_content, bool isClear = false)
    {
        _quest_content.SetActive(true);
        if (_root_3d != null && !_root_3d.activeSelf)
        {
            _root_3d.SetActive(true);

            if (HasMyController())
            {
                GetMyController().RestartAvatarAnimation();
            }
        }

        if (isClear)
        {
            clearNavigation.SetActive(true);
        }
    }

    /// <summary>
    /// Looks up MyController on the parent of _root_3d on first use and caches it; it returns null
    /// while _root_3d or its parent is missing.
    /// </summary>
    private MyController GetMyController()
    {
        if ((myController == null) && (_root_3d != null) && (_root_3d.transform.parent != null))
        {
            myController = _root_3d.transform.parent.gameObject.GetComponent<MyController>();
        }
        return myController;
    }

    private bool HasMyController()
    {
        return GetMyController() != null;
    }

    /// <summary>
    /// Chara animation call back
    /// </summary>
    public IEnumerator startCharacterAnime()
    {
        // Starts the character at x -140 and tweens it over 0.4 s, with cubic ease-out, to (0, 0,
        // -0.01). On completion it shows the name and message and switches to STAND; the coroutine
        // itself returns after half the tween, 0.2 s.
        Character.TurnRight();
        HOTween.Init(true, true, true);
        float animeTime = 0.4f;
        Character.transform.localPosition = new Vector3(-140f, 0f, 0f);
        Character.gameObject.SetActive(true);
        Character.renderer.enabled = true;

        Character.PlayAnimation(AvatarAnimation.JUMP);
        HOTween.To(Character.transform, animeTime,
            new TweenParms().Prop("localPosition", Vector3.back * 0.01f).Ease(EaseType.EaseOutCubic).OnComplete(delegate() { startMessage(); Character.PlayAnimation(AvatarAnimation.STAND); }));

        yield return new WaitForSeconds(animeTime / 2f);
    }

    /// <summary>
    /// Animation call back
    /// </summary>
    public void startMessage()
    {
        Name.SetActive(true);
        Message.SetActive(true);
        LabelOrderUpdate[] list = Message.GetComponentsInChildren<LabelOrderUpdate>();
        // Sequence 1 is played for a cleared story, 0 otherwise.
        int sequenceIndex = (questModel.chapter.story.isClear) ? 1 : 0;
        charaControll.Play(sequenceIndex);
        foreach (LabelOrderUpdate label in list)
        {
            label.Play();
        }
    }

    public IEnumerator ClearAnime()
    {
        yield return StartCoroutine(PlayCinemaEnding());
    }

    /// <summary>
    /// Requests floor then kitchen data; if either response is missing, neither id list is set or
    /// published. Each table and stove adds its food_id, so duplicates stay in the lists.
    /// </summary>
    public IEnumerator LoadSceneManagePanel()
    {
        var kitchenService = new KitchenService();
        var floorService = new FloorService();
        yield return StartCoroutine(floorService.RequestLoad(null));
        yield return StartCoroutine(kitchenService.RequestLoad(0));
        if (floorService.loadResponse == null || kitchenService.Stoves == null)
        {
            yield break;
        }

        var tables = floorService.loadResponse.tables;
        tableIds = new List<int>();
        stoveIds = new List<int>();
        var stoves = kitchenService.Stoves;

        foreach (var table in tables.tables)
        {
            tableIds.Add(table.food_id);
        }

        if (stoves != null)
        {
            foreach (var stove in stoves.stove)
            {
                stoveIds.Add(stove.food_id);
            }
        }

        Dispatcher.Set("TableIds", tableIds);
        Dispatcher.Set("StoveIds", stoveIds);
    }

    private void EnableCloseButtons()
    {
        foreach (BoxCollider col in closeButtonColliders)
        {
            if (col != null)
            {
                col.enabled = true;
            }
        }
    }

    /// <summary>
    /// Flow: block close buttons, claim the reward (unless tutorial), show the present-box alert,
    /// wait for it to close, then close this dialog and load the "My" scene.
    /// </summary>
    public IEnumerator OnClickAcceptButton()
    {
        // Guards against double taps; the flag is cleared when the dialog unloads or the request fails.
        if (isClickedAcceptButton) {
            yield break;
        }

        isClickedAcceptButton = true;

        if (closeButtonColliders.Length > 0)
        {
            foreach (BoxCollider col in closeButtonColliders)
            {
                if (col != null)
                {
                    col.enabled = false;
                }
            }
        }

        // Chapter and story ids are read from questModel, the quest the dialog is showing.
        int ch_id = questModel.chapter.story.chapter_id;
        int st_id = questModel.chapter.story.story_id;

        // Tutorial quests skip the reward request; a failed request re-enables the close buttons
        // and clears the flag.
        if (questType != "Tutorial")
        {
            QuestService service = new QuestService();
            yield return StartCoroutine(service.rewardGetRequest(ch_id, st_id, questModel.isDaily));
            if (!service.rewardGetResult)
            {
                EnableCloseButtons();
                isClickedAcceptButton = false;
                yield break;
            }
        }

        ControllerRequest reqAlert = ControllerRequest.Create(
            "Text", PRESENT_ACCEPT_CONFIRM_TEXT
        );

        bool isAlertClose = false;

        // Presentboxに一時退避するダイアログを表示
        yield return StartCoroutine(SceneManager.InstantiateDialogModal(AlertDialogPrefab.gameObject, reqAlert, null, (dialog) => {
            isAlertClose = true;
        }, null));

        // Clears the clear-animation mark so the next receivable quest plays its ending movie
        // again.
        if (HasMyController())
        {
            GetMyController().IsQuestClearAnimationChecked = false;
        }

        while (true)
        {
            if (isAlertClose) break;
            yield return 0;
        }

        SceneManager.CloseDialog(this);
        {
            SceneManager.LoadScene("My");
        }
    }

    public void DialogClose()
    {
        SceneManager.CloseDialog(this);
    }

    /// <summary>
    /// Closes this dialog, then loads the step's action scene with the step's request.
    /// </summary>
    public IEnumerator LoadScene(Step stepData)
    {
        DialogClose();
        SceneManager.LoadScene(stepData.actionScene, stepData.actionRequest);
        yield return 0;
    }

    /// <summary>
    /// Plays the "story" ending only if it has not been watched; OnLoad restores the hidden objects
    /// afterwards.
    /// </summary>
    public IEnumerator PlayCinemaEnding()
    {
        Story story = quest.chapter.story;
        if (!cinema_service.isWatchMovie(story.chapter_id, quest.chapter.story.story_id, "STORY_ED", "story"))
        {
            _inactiveGameObjectForCinema(_root_3d, _quest_content);
            yield return StartCoroutine(PlayCinemaMovie(story.chapter_id, story.story_id, "STORY_ED"));
        }
    }

    /// <summary>
    /// Takes effect on the next movie, which receives it as a string; Init resets it to 1.3.
    /// </summary>
    public void SetCinemaTimeScale(float _time_scale)
    {
        cinema_time_scale = _time_scale;
    }

    public IEnumerator PlayCinemaMovie(int chapter_id, int story_id, string movie_type)
    {
        yield return StartCoroutine( PlayCinemaMovie("story", chapter_id, story_id, movie_type) );
    }

    /// <summary>
    /// Creates the cinema prefab under the "CinemaPlace" object, runs it as a modal dialog with the
    /// quest ids and time scale, records whether the player backed out, and destroys the cinema
    /// object when playback ends. If the prefab copy or its CinemaDialogController is missing, it
    /// returns without playing.
    /// </summary>
    public IEnumerator PlayCinemaMovie(string cinemaType, int chapter_id, int story_id, string movie_type)
    {
        CinemaDialogController cinema_controller = null;
        GameObject root = GameObject.Find("CinemaPlace");

        GameObject story_cinema = NGUITools.AddChild( root, StoryCinema); 
        if (story_cinema == null) { yield break; }

        cinema_controller = story_cinema.GetComponent<DialogController>() as CinemaDialogController;
        if (cinema_controller == null) { yield break; }

        ControllerRequest req = new ControllerRequest();
        req.Set("cinema_type", cinemaType);
        req.Set("chapter_id", chapter_id);
        req.Set("story_id", story_id);
        req.Set("movie_type", movie_type);
        req.Set("time_scale", cinema_time_scale.ToString());

        // チュートリアルの場合はキャンセル不可
        bool canReturn = cinemaType != "tutorial";
        req.Set("can_return", canReturn);

        yield return StartCoroutine(SceneManager.LoadDialogModel(cinema_controller, req));

        if( cinema_controller.m_IsBack )
        {
            m_IsDialogOpenCancel = true;
        }

        Destroy(story_cinema);
    }

    /// <summary>
    /// int.Parse throws FormatException when either id string is not a whole number.
    /// </summary>
    public IEnumerator PlayCinemaMovie(string chapter_id, string story_id, string movie_type)
    {
        yield return StartCoroutine( PlayCinemaMovie(int.Parse(chapter_id), int.Parse(story_id), movie_type) );
    }

    /// <summary>
    /// characterを初期状態に戻す。
    /// </summary>
    protected void CharacterInitialize()
    {
        // Moves the character to x -235; startCharacterAnime later moves it to -140 before sliding
        // it in.
        characterInitialized = false;
        Character.transform.localPosition = new Vector3(-235f, 0f, 0f);
        Message.SetActive(false);
        Name.SetActive(false);
        Character.renderer.enabled = false;
    }

    /// <summary>
    /// キャラクターが再生中のアニメーションを止めて初期状態に戻した上でコールバックを削除。
    /// </summary>
    protected void CharacterOnUnload()
    {
        charaControll.Stop();
        CharacterInitialize();
        Character._onDressUpDone = null;
    }

    /// <summary>
    /// Returns false when no MyController is found.
    /// </summary>
    protected bool IsClearAnimeChecked()
    {
        return HasMyController() ? GetMyController().IsQuestClearAnimationChecked : false;
    }
}
