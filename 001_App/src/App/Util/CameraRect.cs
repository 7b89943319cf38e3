/*
 * Letterboxes or pillarboxes the attached camera so the visible area keeps a 16:9 or 3:2 shape,
 * and reports related camera values. Awake stores the camera in a static field shared by the other
 * members and sets its viewport rect. GetBaseAspect repeats Awake's choice of target aspect
 * without touching the camera. The maximum zoom-out size is worked out once and then kept.
 */
using UnityEngine;
using App.Util;

namespace App.Util
{
    [RequireComponent(typeof(Camera))]
    public class CameraRect : MonoBehaviour
    {
        protected const float MAIN_CAMERA_SIZE_IPHONE5	= 460f;
        protected const float MAIN_CAMERA_SIZE_OTHER	= 385f;
        protected const float UI_CAMERA_SIZE			= 1f;
        protected const float UI_CAMERA_SIZE_OTHER		= 0.94f;

        protected static float maxZoomOutSize = 0;

        public static float MaxZoomOutSize { get { return GetMaxZoomOutSize(); } }
        /// <summary>
        /// Set by whichever instance woke last; GetPixcelDimensions reads it, so an Awake must have
        /// run first.
        /// </summary>
        protected static Camera cam;

        public static float BaseAspect { get { return GetBaseAspect(); } }

        void Awake()
        {
            cam = gameObject.GetComponent<Camera>();
            float aspect = Util.GetAspect();
            // Exact float equality: only these two values skip the adjustment, so 1.77 still gets
            // a slightly narrowed rect.
            if( aspect == 1.78f ||
                aspect == 1.5f )
            {
                // 16:9, 平板(768)ならそのまま何もしない
                return;
            }

            // それ以下なら黒背景確保のために白ブロックが出ないよう対応
            float rate;
            float baseAspect = 1.0f;
            if( aspect > ( 1.5f ) )
            {
                // 3:2より横長の場合、16:9に合わせる
                baseAspect = ( 1.7765625f );
            }
            else
            {
                // 3:2以下の場合、3:2に合わせる
                baseAspect = ( 1.5f );
            }

            // Narrower example: aspect 1.6 targets 1.7765625, rate ≈ 0.90, so the viewport is 0.90
            // wide, 0.05 in from the left, full height. Wider example: aspect 2.0 gives rate ≈
            // 0.89 of the height, 0.056 up from the bottom.
            if( baseAspect > aspect )
            {
                rate = aspect / baseAspect;
                cam.rect = new Rect( ( 1f - rate ) * 0.5f , 0f , rate , ( 1f ) );	//縦長
            }
            else
            {
                rate = baseAspect / aspect;
                cam.rect = new Rect( 0f , ( 1f - rate ) * 0.5f , ( 1f ) , rate );	//横長
            }
        }

        /// <summary>
        /// ズームアウト可能な最大値を取得
        /// </summary>
        /// <returns></returns>
        public static float GetMaxZoomOutSize()
        {
            // Zero means not yet computed, so the display check runs only on the first call.
            if( maxZoomOutSize == 0 )
            {
                if( Util.Is4InchDisplay() )
                {
                    // iPhone5系の縦長比率別
                    maxZoomOutSize = MAIN_CAMERA_SIZE_IPHONE5;
                }
                else
                {
                    maxZoomOutSize = MAIN_CAMERA_SIZE_OTHER;
                }
            }

            return maxZoomOutSize;
        }

        /// <summary>
        /// カメラのピクセルサイズを[ x, y ]の配列で返す
        /// </summary>
        /// <returns>ピクセル単位の幅と高さ</returns>
        public float[] GetPixcelDimensions()
        {
            return new float[2] { cam.pixelWidth, cam.pixelHeight };
        }

        public static float GetBaseAspect()
        {
            float aspect = Util.GetAspect();
            // Gives the same target aspect Awake uses, except that the two exact values are
            // returned unchanged.
            if ( aspect == 1.78f ||
                aspect == 1.5f )
            {
                // 16:9, 平板(768)ならそのまま何もしない
                return aspect;
            }

            if( aspect > ( 1.5f ) )
            {
                // 3:2より横長の場合、16:9に合わせる
                return ( 1.7765625f );
            }
            else
            {
                // 3:2以下の場合、3:2に合わせる
                return ( 1.5f );
            }
        }
    }
}
