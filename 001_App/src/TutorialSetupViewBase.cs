/*
 * Adds shared setup behavior to the panel base. Load switches background music when a sound name
 * is set, sets the container manager's display mode, and enables the button manager. OnNext
 * disables that manager and OnNextFail enables it again, so input stays blocked while advancing is
 * pending. onReplaseComplete raises the replace event, and OnDestroy drops its subscribers.
 */
using System.Collections;
using UnityEngine;
using App.View;
using App.Controller.Tutorial;
using Sy.Util;
using App.Model;
using App.View.Common;
using App.View.Common.Bind;

public class TutorialSetupViewBase : TutorialPanelViewBase
{
    public delegate void OnReplaceComplete();

    public event OnReplaceComplete onReplaceComplete;

    [SerializeField] protected ClosetAvatarView avatar;
    [SerializeField] protected string playSoundName;

    [SerializeField] protected TutorialContainerManager containerManager;
    [SerializeField] protected TutorialContainerManager.TutorialContainerMode displayMode;
    [SerializeField] protected UIToggle toggleList;
    [SerializeField] protected ButtonManagerView btnManager;

    public override IEnumerator Load()
    {
        yield return StartCoroutine(base.Load());

        // An empty or null name keeps the current music, and a name equal to SyAudio.LastBgm does
        // not restart a track that is already playing.
        if(playSoundName!= null && playSoundName.Length > 0 && SyAudio.LastBgm != playSoundName)
        {
            SyAudio.FadeBgmVolume(0.1f, 0f, () =>
            {
                // The new track is started from the fade callback, not right after the fade call.
                SyAudio.PlayBGM(playSoundName);
            });
        }


        containerManager.SetMode(displayMode);

        if (btnManager != null)
        {
            btnManager.Enable();
        }
    }

    public virtual void Select(int id)
    {

    }

    public virtual void AvatarReplaceAnimation()
    {

    }

    protected void onReplaseComplete()
    {
        // With no subscribers the event is null, so the check skips the call.
        if (onReplaceComplete != null)
        {
            onReplaceComplete();
        }
    }

    public override void OnNext()
    {
        if (btnManager != null)
        {
            btnManager.Disable();
        }
    }

    public override void OnNextFail()
    {
        if (btnManager != null)
        {
            btnManager.Enable();
        }
    }

    public override void OnDestroy()
    {
        onReplaceComplete = null;
    }
}
