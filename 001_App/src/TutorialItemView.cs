/*
 * Shows a check mark on a selectable tutorial item. Awake fetches the tutorial controller,
 * subscribes OnCheckItem to the controller event for the item's type, and hides the mark. Each
 * time that event fires with an id, the mark is shown only on items whose serialized id matches
 * it, and hidden on all others.
 */
using UnityEngine;
using App.View;
using App.Controller.Tutorial;
using Sy.Util;
using App.Model;

public class TutorialItemView : ViewBase
{
    public enum ItemType
    {
        AVATAR,
        CORDE,
        INTERIOR,
        GENDER,
        HAIR
    }

    private TutorialInitializeController mController;
    [SerializeField] protected int id;
    [SerializeField] protected UISprite checkMark;
    [SerializeField] protected ItemType type;

    public override void Awake()
    {
        // Subscribing here in Awake means GetController must already return the tutorial
        // controller before Start.
        Initialize();

        checkMark.enabled = false;
    }

    public void OnCheckItem(int id)
    {
        // The parameter shadows the field, so this.id is the item's own serialized id.
        if (id == this.id)
        {
            checkMark.enabled = true;
        }
        else
        {
            checkMark.enabled = false;
        }
    }

    private void Initialize()
    {
        mController = GetController() as TutorialInitializeController;

        switch (type)
        {
            case ItemType.AVATAR:
                mController.onAvatarCheck += OnCheckItem;
            break;
            case ItemType.CORDE:
                mController.onCordeCheck += OnCheckItem;
            break;
            case ItemType.INTERIOR:
                mController.onInteriorCheck += OnCheckItem;
            break;
            case ItemType.GENDER:
                mController.onGenderCheck += OnCheckItem;
            break;
            case ItemType.HAIR:
                mController.onHairCheck += OnCheckItem;
            break;
        }
    }
}
