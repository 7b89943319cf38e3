/*
 * Base for tutorial panels. The controller reference is fetched once, guarded by isInitialize,
 * either in Start or lazily when Load runs first. Subclasses can therefore use mController after
 * yielding base.Load(). Hide runs Unload as a coroutine, and OnNext and OnNextFail are empty hooks
 * for subclasses.
 */
using System.Collections;
using App.Controller.Tutorial;
using UnityEngine;
using App.View;
using Sy.Util;
using App.Model;

public class TutorialPanelViewBase : ViewBase
{
    protected bool isInitialize = false;

    protected TutorialInitializeController mController;

    public override void Start()
    {
        base.Start();

        if (!isInitialize)
        {
            mController = GetController() as TutorialInitializeController;
            isInitialize = true;
        }
    }

    public virtual IEnumerator Load()
    {
        if (!isInitialize)
        {
            Start();

        }
        yield return true;
    }


    public virtual IEnumerator Unload()
    {
        yield return true;
    }

    public virtual void Hide()
    {
        StartCoroutine(Unload());
    }


    public virtual void OnNext()
    {

    }

    public virtual void OnNextFail()
    {

    }
}
