/*
 * OnSwitch shows this status page by activating its GameObject.
 */
using UnityEngine;

namespace App.View.Common
{
    public class LevelupResultStatusPageView : ViewBase
    {
        public void OnSwitch()
        {
            gameObject.SetActive(true);
        }
    }
}
