/*
 * Scales the transform on the flagged axes to a percentage of the local scale read in Awake,
 * through iTween over dulation when HasAnimation is set.
 */
namespace App.View.Common.Bind
{
    using UnityEngine;

    public class BindScaleView : BindScaleViewBase
    {
        private Vector3 defaultScale;

        public override void Awake()
        {
            base.Awake();

            defaultScale = transform.localScale;
        }

        public override void ScaleUpdate(float val)
        {
            // Example: val 50 and a default x scale of 2 give 1 on x.
            var factor = val / 100;
            var scaleX = (x) ? defaultScale.x * factor : defaultScale.x;
            var scaleY = (y) ? defaultScale.y * factor : defaultScale.y;
            var scaleZ = (z) ? defaultScale.z * factor : defaultScale.z;
            if (HasAnimation)
            {
                iTween.ScaleTo(gameObject, new Vector3(scaleX, scaleY, scaleZ), dulation);
            }
            else
            {
                transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
            }
        }

        public override void ScaleZero()
        {
            // Flagged axes go back to the default scale here, and axes that are not flagged go to
            // 0.
            var scaleX = (x) ? defaultScale.x : 0;
            var scaleY = (y) ? defaultScale.y : 0;
            var scaleZ = (z) ? defaultScale.z : 0;
            transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
        }
    }
}
