/*
 * Resizes a UIWidget to one of two inspector-set width and height pairs, chosen by the screen's
 * height-to-width ratio. When no widget is assigned, Awake falls back to the one on this
 * GameObject, picks the pair once and applies it immediately. RunOnOnce then removes the
 * component; otherwise FixedUpdate reapplies the pair on each physics step.
 */
using UnityEngine;

namespace App.Component.Common.UI
{
    [ExecuteInEditMode]
    public class ChangeWidgetSizeByAspect : MonoBehaviour
    {
        // aspect ratio.
        public enum Aspect {
            iPhone5,
            iPhone4S,
        }
        
        [SerializeField] private UIWidget widget;
        [SerializeField] private Vector2 iPhone5;
        [SerializeField] private Vector2 iPhone4S;
        [SerializeField] private bool RunOnOnce;
        
        private Aspect aspect;
        
        private void Awake()
        {
            if (widget == null) {
                widget = GetComponent<UIWidget>();
            }
            
            aspect = getAspectRatio();
            Adjust();
            
            if (RunOnOnce)
                Destroy(this);
        }
        
        private void FixedUpdate()
        {
            // Skips the work in run-once mode, since Destroy only takes effect later, and also
            // when no widget was found.
            if (RunOnOnce) return;
            if (widget == null) return;
            Adjust();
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
                
            // "1.78" matches a ratio near 16:9, such as 1.777…; "1.50" and every other value give
            // the iPhone4S pair.
            if (ratio == "1.78") {
                return Aspect.iPhone5;
            }
            else if (ratio == "1.50") {
                return Aspect.iPhone4S;
            }
            return Aspect.iPhone4S;
        }
        
        private void Adjust() {
            switch(aspect) {
                case Aspect.iPhone5:        
                    // The cast truncates toward zero, so 640.9 becomes a width of 640.
                    widget.width  = (int)iPhone5.x;
                    widget.height = (int)iPhone5.y;
                    break;
                case Aspect.iPhone4S:     
                    widget.width  = (int)iPhone4S.x;
                    widget.height = (int)iPhone4S.y;                  
                    break;
            }
        }
    }
}
