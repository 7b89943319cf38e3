/*
 * After the base load, sets the frame height to hideInviteFrameSize.y when the "HideInvite" path
 * value parses as true. In every case it then hides the avatar's parent object.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Model;

public class InputFormView : TutorialSetupViewBase
{
    [SerializeField] protected UISprite frame;
    [SerializeField] protected Vector3 hideInviteFrameSize;

    public override IEnumerator Load()
    {
        yield return StartCoroutine(base.Load());

        object flag = GetByPath("HideInvite");

        bool hideInvite = flag != null && bool.Parse(flag.ToString());

        if (hideInvite)
            frame.height = (int)hideInviteFrameSize.y;

        avatar.transform.parent.gameObject.SetActive(false);
    }
}
