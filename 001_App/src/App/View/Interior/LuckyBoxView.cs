/*
 * Controls a lucky box's visuals: it swaps to a click effect once, and sets its image's render
 * order from a depth.
 */
using UnityEngine;

namespace App.View.Interior
{
    public class LuckyBoxView : ViewBase, IDepthSprite
    {

        public GameObject imageObj;

        public GameObject starUpEffectObj;

        public GameObject clickEffectObj;

        public LuckyBoxView()
        {

        }

        public string Name { get{ return base.name; } }

        /// <summary>
        /// Runs only while the click effect is inactive, so repeated clicks have no further effect.
        /// </summary>
        public void ShowClickEffect()
        {
            if(clickEffectObj != null)
            {
                if(!clickEffectObj.activeSelf)
                {
                    imageObj.SetActive(false);
                    starUpEffectObj.SetActive(false);
                    clickEffectObj.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Depth 5 gives queue 3005. Shared materials are changed, so every renderer using them is
        /// affected.
        /// </summary>
        public void UpdateRenderQueue(int depth)
        {
            if(imageObj == null)
                return;
            
            foreach(Material mat in imageObj.renderer.sharedMaterials)
                mat.renderQueue = 3000 + depth;
        }
    }
}
