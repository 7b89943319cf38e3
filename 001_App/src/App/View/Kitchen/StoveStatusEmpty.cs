/*
 * Status view for an empty stove slot. A click opens the unlock popup when the controller allows a
 * stove level-up. Once the stove is unlocked, adding begins and the controller reloads the stoves.
 */
using UnityEngine;
using App.Controller;
using App.Controller.Kitchen;
using App.Model;
using App.View.Common;

namespace App.View.Kitchen
{
    public class StoveStatusEmpty : StoveStatusBase
    {
        protected override void ClickEvent()
        {
            if(kitchenController.CanStoveLevelUp())
                LoadUnlockPopup();
        }

        protected override void OnUnlockCompleted(ModelBase model)
        {
            // Begins adding with the returned stove before asking the controller to reload the
            // stoves.
            stove.BeginAdd((model as Model.Kitchen.Stove));
            GetController().SendMessage("OnLoadStoves");
        }
    }
}
