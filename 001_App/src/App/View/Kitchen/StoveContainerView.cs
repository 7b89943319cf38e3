/*
 * Chooses which stove status prefab to show for a stove and tells the base container when to swap
 * it. The prefab follows the stove model's state. A swap is reported only when the model's status
 * string differs from the one last recorded and the current status view is not serving. A state
 * change made during serving is therefore picked up by the first check after serving ends.
 */
using App.Model.Kitchen;
using App.Controller.Kitchen;
using App.View.Common;
using UnityEngine;

namespace App.View.Kitchen
{
    public class StoveContainerView : StoveContainerViewBase
    {
        [SerializeField]
        protected StoveStatusEmpty emptyStove;

        [SerializeField]
        protected StoveStatusAdding addingStove;

        [SerializeField]
        protected StoveStatusFree freeStove;

        [SerializeField]
        protected StoveStatusCooking cookingStove;

        [SerializeField]
        protected StoveStatusFinish finishStove;

        // 強化中
        [SerializeField]
        protected StoveStatusUpgrading upgradingStove;

        /// <summary>
        /// States are tested in this order and the first match wins. A null stove, or a state that
        /// matches none of them, gives null.
        /// </summary>
        protected override GameObject GetPrefab()
        {
            if(stove == null) {
                return null;
            }

            if(stove.IsEmpty()) {
                return emptyStove.gameObject;
            }

            if(stove.IsAdding()) {
                return addingStove.gameObject;
            }

            if(stove.IsFree()) {
                return freeStove.gameObject;
            }

            if(stove.IsCooking()) {
                return cookingStove.gameObject;
            }

            if(stove.IsFinish()) {
                return finishStove.gameObject;
            }

            if(stove.IsUpgrading()) {
                return upgradingStove.gameObject;
            }

            return null;
        }

        protected override bool IsChangeStatus()
        {
            if(currentStatus == null || stove == null) {
                return false;
            }

            // stoveStatus is the view set by OnReplace in the base. Recording the new status here
            // means each change is reported once. While serving nothing is recorded, so the change
            // is reported later.
            if(currentStatus != stove.Status && !stoveStatus.isServing) {
                currentStatus = stove.Status;
                return true;
            }

            return false;
        }
    }
}
