/*
 * Confirmation step of avatar setup: after the base tutorial load, it activates the back
 * navigation object if one is assigned.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Model;

public class AvaterConfirmView : TutorialSetupViewBase
{
    [SerializeField]
    protected GameObject backNabigation;

    protected GameObject[] buttons;

    public override IEnumerator Load()
    {
        yield return StartCoroutine(base.Load());

        if (backNabigation != null)
        {
            backNabigation.SetActive(true);
        }
    }
}
