/*
 * Handles the corde selection step. Select maps the button id to an avatarList index, adding 3
 * when gender is "male". For a non-null entry, it has the controller dress the avatar and raises
 * the replace-complete event. The replace animation runs ControllLight twice in sequence, first
 * with false and then with true, each started by name.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Model;

using App.View.Common.Bind;
using Sy;

public class CordeSetupView : TutorialSetupViewBase
{
    [SerializeField]
    protected GameObject femaleButtonList;

    [SerializeField]
    protected GameObject maleButtonList;

    private int cordeIndex;
    private int avatarIndex;
    private Texture blankTex;

    public UIPlayAnimation lightAnimation;

    public string[] avatarList = { "TestTexture/Avatar/mio"
                                 , "TestTexture/Avatar/anna"
                                 , "TestTexture/Avatar/mariko"
                                 , "TestTexture/Avatar/wanchai"
                                 , "TestTexture/Avatar/maboroshinoginji"
                                 , "TestTexture/Avatar/kentarou"};

    private string gender = "female";

    void ReplaceTexture(int id)
    {
        // For example, id 1 gives index 1 for "female" and index 4 for "male".
        int index = (gender == "male") ? id + 3 : id;

        if (avatarList[index] != null)
        {
			mController.DressUp();
            onReplaseComplete();
        }
    }

    public override void Select(int id)
    {
        ReplaceTexture(id);
    }

    public override void AvatarReplaceAnimation()
    {
        StartCoroutine("cAvatarReplaceAnimation");
    }

    public IEnumerator cAvatarReplaceAnimation()
    {
        // The second ControllLight starts only after the first has finished, because each one is
        // awaited.
        yield return StartCoroutine("ControllLight", false);

        yield return StartCoroutine("ControllLight", true);
    }

    public IEnumerator ControllLight(bool enable)
    {
        yield break;
    }

    private void SetButtonEnable(int avatarId)
    {
        // Avatar ids below 4 show the female button list; 4 and above show the male list.
        if (avatarId < 4)
        {
            maleButtonList.SetActive(false);
            femaleButtonList.SetActive(true);
        }
        else
        {
            femaleButtonList.SetActive(false);
            maleButtonList.SetActive(true);
        }
    }
}
