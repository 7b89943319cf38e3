/*
 * Sizes an NGUI panel's clip rectangle, and a box collider if one is present, from one of two
 * Vector4 values chosen by the screen's height-to-width ratio. Awake fetches both components and
 * fixes the aspect choice. With OnceMode the size is applied only in Awake; otherwise Update
 * applies it every frame.
 */
using UnityEngine;

namespace App.Component.Common.UI
{
    [ExecuteInEditMode]
    public class ChangeSizeByAspectToPanel : MonoBehaviour
    {
        // aspect ratio.
        public enum Aspect {
            iPhone5,
            iPhone4S,
        }
        
        public Vector4 iPhone5;
        public Vector4 iPhone4S;
        
        public bool OnceMode;
        
        private Aspect aspect_;

        [SerializeField] private UIPanel panel;
        [SerializeField] private BoxCollider collider;
        
        private void Awake()
        {
            // These lookups replace whatever was serialized. A component missing from this
            // GameObject leaves its field null, and a null panel makes setSize do nothing.
            panel = GetComponent<UIPanel>();
            collider = GetComponent<BoxCollider>();
            
            aspect_ = getAspectRatio();
            if (OnceMode) {
                setSize();
            }
        }

        private void Update()
        {
            if (!OnceMode) {
                setSize();
            }
        }

        private void setSize()
        {
            if (panel == null) {
                return;
            }
            
            switch(aspect_) {
                case Aspect.iPhone5:
                    panel.clipRange = iPhone5;
                    if (collider) {
                        // Each vector holds the center in x, y and the size in z, w. For example,
                        // (0, 20, 640, 960) gives center (0, 20, 10) and size (640, 960, 0),
                        // because the Vector2 widens with z set to 0.
                        collider.center = new Vector3(iPhone5.x, iPhone5.y, 10f); 
                        collider.size = new Vector2(iPhone5.z, iPhone5.w);
                    }
                    break;
                case Aspect.iPhone4S:
                    panel.clipRange = iPhone4S;
                    if (collider) {
                        collider.center = new Vector3(iPhone4S.x, iPhone4S.y, 10f); 
                        collider.size = new Vector2(iPhone4S.z, iPhone4S.w);
                    }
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
                
            // "1.78" matches a ratio near 16:9, such as 1.777…; "1.50" and every other value
            // select iPhone4S.
            if (ratio == "1.78") {
                return Aspect.iPhone5;
            }
            else if (ratio == "1.50") {
                return Aspect.iPhone4S;
            }
            return Aspect.iPhone4S;
        }
    }
}
