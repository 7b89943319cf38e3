/*
 * Moves the transform to one of two inspector-set local positions, chosen by the screen's
 * height-to-width ratio. The ratio is checked once in Awake, and Update then writes the chosen
 * position every frame, in the editor too because of ExecuteInEditMode. With RunOnOnce, Awake
 * applies the position once and removes the component instead.
 */
using System.Globalization;
using UnityEngine;

namespace App.Component.Common.UI
{
    [ExecuteInEditMode]
    public class ChangePositionByAspect : MonoBehaviour
    {
        // aspect ratio.
        public enum Aspect {
            iPhone5,
            iPhone4S,
        }
        
        public Vector3 iPhone5;
        public Vector3 iPhone4S;
        public bool RunOnOnce;
        
        /// <summary>
        /// Set only in Awake, so a later change of resolution is not picked up.
        /// </summary>
        private Aspect aspect_;
        
        private void Awake()
        {
            aspect_ = getAspectRatio();
            
            // With RunOnOnce the stored position is applied once here, then the component
            // is destroyed.
            if (RunOnOnce) {
                Update();
                Destroy(this);
            }
        }
        
        private void Update()
        {
            switch(aspect_) {
                case Aspect.iPhone5:
                    transform.localPosition = iPhone5;
                    break;
                case Aspect.iPhone4S:
                    transform.localPosition = iPhone4S;                    
                    break;
            }
        }
        
        /// <summary>
        /// Gets the aspect ratio.
        /// サイズ 16:9 = 1.7777777 4:3 = 1.333333 
        /// </summary>
        /// <returns>The aspect ratio.</returns>
        private Aspect getAspectRatio()
        {
            // x = 横、y = 縦
            var ratio = ((float)Screen.height / Screen.width).ToString("0.00", CultureInfo.InvariantCulture);
                
            // The ratio is rounded to two decimals and compared as text: a screen 1920 high and
            // 1080 wide gives 1.777…, which becomes "1.78", and 960 by 640 gives "1.50".
            if (ratio == "1.78") {
                return Aspect.iPhone5;
            }
            else if (ratio == "1.50") {
                return Aspect.iPhone4S;
            }
            // Any other ratio, such as "1.33" for 2048 by 1536 or a landscape value below 1, falls
            // back to iPhone4S.
            return Aspect.iPhone4S;
        }
    }
}
