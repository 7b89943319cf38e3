/*
 * Locks a button until the player's level reaches unlockLevel. Below it, the image is tinted with
 * disableColor, the load button is disabled, and a click opens a dialog with the localized text
 * formatted with that level. Init runs on Awake, on OnEnable, after Start waits for OwnUser, and
 * whenever the cached level differs from the user's level.
 */
using UnityEngine;
using System.Collections;

public class LevelUnlockButtonView : App.View.ViewBase
{
    [SerializeField] protected UISprite buttonImage;
    [SerializeField] protected App.View.Common.Button.LoadButtonBase loadButton;

    [SerializeField] protected string localizeKey;

    [SerializeField] protected App.Controller.AlertDialogController levelLockedDialog;

    [SerializeField] protected int unlockLevel = 2;
    [SerializeField] protected Color disableColor = Color.gray;

    protected int cachedLevel = 1;

    protected bool isUnlocked = false;
    protected bool initialized = false;

    public LevelUnlockButtonView()
    {
    }

    public override void Awake()
    {
        base.Awake();
        Init();
    }

    public override void Start()
    {
        this.StartCoroutine(this.InitAndWaitApplicationBoot());
    }

    public IEnumerator InitAndWaitApplicationBoot()
    {
        // Polls once per frame until OwnUser exists, then runs Init.
        while (App.Global.UserService.OwnUser == null)
        {
            yield return 0;
        }
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    void Update()
    {
        if (initialized && cachedLevel != App.Global.UserService.OwnUser.level)
        {
            Init();
        }
    }

    public void Init()
    {
        // Before boot, Init returns at once, leaving initialized false so Update does not read
        // OwnUser.
        if (!App.AppInitialize.Booted)
        {
            return;
        }

        initialized = true;
        cachedLevel = App.Global.UserService.OwnUser.level;
        // With unlockLevel 2, a level-1 user gets the locked mode, and level 2 or more unlocks.
        bool isEnable = App.Global.UserService.OwnUser.level >= unlockLevel;
        SetMode(isEnable);
    }

    public void SetMode(bool isEnable)
    {
        isUnlocked = isEnable;

        if (buttonImage != null)
        {
            buttonImage.color = isUnlocked ? Color.white : disableColor;
        }
        if (loadButton != null)
        {
            loadButton.enabled = isUnlocked;
        }
    }

    public void OnClick()
    {
        // When unlocked, the click does nothing here.
        if (!isUnlocked)
        {
            var text = Localization.instance.Get(localizeKey);
            var request = App.Controller.ControllerRequest.Create(new object[]
            {
                "Text", string.Format(text, unlockLevel)
            });
            App.Global.SceneManager.InstantiateDialog(levelLockedDialog.gameObject, request);
        }
    }
}
