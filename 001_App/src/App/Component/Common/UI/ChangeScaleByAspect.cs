/*
 * Sets the transform's local scale to one of two inspector-set vectors, picked by the screen's
 * height-to-width ratio. The ratio is read once in Awake, and Update rewrites the chosen scale
 * every frame, in the editor too.
 */
using UnityEngine;

namespace App.Component.Common.UI
{
    [ExecuteInEditMode]
    public class ChangeScaleByAspect : MonoBehaviour
    {
        // aspect ratio.
        public enum Aspect {
            iPhone5,
            iPhone4S,
        }
        
        public Vector3 iPhone5;
        public Vector3 iPhone4S;
        
        private Aspect aspect_;
        
        private void Awake()
        {
            aspect_ = getAspectRatio();
        }
        
        private void Update()
        {
            switch(aspect_) {
                case Aspect.iPhone5:
                    transform.localScale = iPhone5;
                    break;
                case Aspect.iPhone4S:
                    transform.localScale = iPhone4S;                    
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
            var ratio = ((float)Screen.height / Screen.width).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                
            // The check is a two-decimal text match: a ratio of 1.777… formats as "1.78", and 1.5
            // formats as "1.50".
            if (ratio == "1.78") {
                return Aspect.iPhone5;
            }
            else if (ratio == "1.50") {
                return Aspect.iPhone4S;
            }
            // Every unmatched ratio, landscape ones included, uses the iPhone4S scale.
            return Aspect.iPhone4S;
        }
    }
}
