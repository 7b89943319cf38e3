/*
 * Runs one avatar setup step, chosen by type. Initialize makes the avatar's parent visible, reads
 * the stored gender, hair, avatar or corde id from the controller, and passes it to the matching
 * thumbnail check. It also subscribes AvatarReplaceAnimation to the replace event. Load then
 * re-reads the gender id, turns a negative id into 0, checks that thumbnail, and syncs the toggle
 * when the stored gender differs from the cached one.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Model;

public class AvaterSetupView : TutorialSetupViewBase
{
    protected GameObject[] buttons;

    [SerializeField]
    protected SettingAvatarType type;

    private int selectedIndex;
    protected int gender;

    public enum SettingAvatarType
    {
        GENDER,
        HAIR,
        AVATAR,
        CORDE
    }

    public override IEnumerator Load()
    {
        yield return StartCoroutine(base.Load());

        yield return StartCoroutine(Initialize());

        int getGender = mController.GetGenderId();

        // A negative gender id is treated as 0 before it reaches the thumbnail check and the
        // toggle.
        if (getGender < 0)
        {
            getGender = 0;
        }

        mController.CheckGenderThum(getGender);

        // gender starts at 0, so a stored gender of 0 leaves the toggle untouched on the first
        // load.
        if (toggleList != null && getGender != gender)
        {
            gender = getGender;
            // The toggle is on only for gender 0: gender 0 sets true and gender 1 sets false.
            toggleList.value = (gender != 0) ? false : true;
        }
    }

    protected IEnumerator Initialize()
    {
        GameObject avatarParent = avatar.transform.parent.gameObject;

        if (!avatarParent.activeSelf)
        {
            avatarParent.SetActive(true);
        }

        switch (type)
        {
            case SettingAvatarType.GENDER:

                selectedIndex = mController.GetGenderId();
                mController.CheckGenderThum(selectedIndex);
                onReplaceComplete += AvatarReplaceAnimation;
                break;
            case SettingAvatarType.AVATAR:

                selectedIndex = mController.GetAvatarTypeId();
                mController.CheckAvatarThum(selectedIndex);
                onReplaceComplete += AvatarReplaceAnimation;
                break;
            case SettingAvatarType.HAIR:

                selectedIndex = mController.GetHairTypeId();
                mController.CheckHairThum(selectedIndex);
                onReplaceComplete += AvatarReplaceAnimation;
                break;
            case SettingAvatarType.CORDE:

                selectedIndex = mController.GetCordeTypeId();
                mController.CheckCordeThum(selectedIndex);
                onReplaceComplete += AvatarReplaceAnimation;
            break;
        }
        yield break;
    }
}
