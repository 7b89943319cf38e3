/*
 * Picks the stove view for a stove shown with help options. It uses the help prefab when the stove
 * is cooking and can be helped, and the not-help prefab otherwise.
 */
using App.Model.Kitchen;
using App.Controller;
using App.View.Common;
using UnityEngine;
using App.Controller.Kitchen;

namespace App.View.Kitchen
{
    public class StoveOtherContainerView : StoveContainerViewBase
    {
        [SerializeField]
        protected StoveStatusHelp helpStove;

        [SerializeField]
        protected StoveStatusNotHelp notHelpStove;

        private bool canHelp;

        protected override GameObject GetPrefab()
        {
            if(stove == null) {
                return null;
            }

            // Remembers can_help at selection time so IsChangeStatus can spot a flip.
            canHelp = stove.can_help;

            // ヘルプ可ならヘルプ状態で表示、ヘルプ不可なら通常の画像で表示
            if(stove.IsCooking() && stove.can_help) {
                return helpStove.gameObject;
            } else {
                return notHelpStove.gameObject;
            }
        }

        protected override bool IsChangeStatus()
        {
            if(stove == null) {
                return false;
            }

            // Only a change in can_help triggers a swap; a change of cooking state with the same
            // can_help does not. canHelp is refreshed by the next GetPrefab, not here.
            if(canHelp != stove.can_help) {
                return true;
            }

            return false;    
        }
    }
}
