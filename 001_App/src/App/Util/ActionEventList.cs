/*
 * Cycles through a list of ActionEvents: each Action call runs the event at the current index and
 * then advances the index, wrapping to the start after the last.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Util
{
    public class ActionEventList : Object
    {
        bool isInit = false;
        List<ActionEvent> actionList = null;
        int toggleIndex;

        public ActionEventList(List<ActionEvent> actionList)
        {
            isInit = true;
            toggleIndex = 0;
            this.actionList = actionList;
        }

        public bool IsInit()
        {
            return isInit;
        }

        public void Action()
        {
            actionList[toggleIndex].Action();
            toggleIndex = CommonFunc.ToggleIndex(toggleIndex, actionList.Count);
        }
        public void SetToggleIndex(int index = 0)
        {
            // An out-of-range index falls back to 0; with three events, index 5 becomes 0.
            toggleIndex = index >= actionList.Count ? 0 : index;
        }
    }
}
