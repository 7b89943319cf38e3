/*
 * Scales a UISprite's width and height to a percentage of the size it had at first setup, using a
 * HOTween tween when HasAnimation is set, and hides the sprite while the new size is below
 * minSize. Awake reads the size only once, with -1 meaning not yet read. ScaleUpdate and ScaleZero
 * run Awake through TryAwake if they are called before it.
 */
namespace App.View.Common.Bind
{
    using UnityEngine;
    using Holoville.HOTween;

    public class BindScaleDimensionsView : BindScaleViewBase
    {
        [SerializeField]
        private UISprite sprite;
        [SerializeField]
        private Vector2 minSize = Vector2.zero;
        [SerializeField]
        private bool playOnStart = true;
        private int width = -1;
        private int height = -1;

        public override void Awake()
        {
            if (width == -1 || height == -1)
            {
                base.Awake();
                // z is forced off; only width and height are scaled here.
                z = false;
                width = sprite.width;
                height = sprite.height;
            }
        }

        public override void Start()
        {
            if (!playOnStart)
            {
                return;
            }
            base.Start();
        }

        public override void ScaleUpdate(float val)
        {
            TryAwake();
            float factor = val / 100;
            // Example: width 200 and val 25 give w 50 on a flagged axis; axes that are not flagged
            // keep the cached size.
            int w = (x) ? Mathf.RoundToInt(width * factor) : width;
            int h = (y) ? Mathf.RoundToInt(height * factor) : height;
            if (HasAnimation)
            {
                var parms = new TweenParms().Ease(EaseType.Linear);
                // Each flagged axis is tweened; when both x and y are set, width and height animate.
                if (x)
                {
                    parms.Prop("width", w);
                }
                if (y)
                {
                    parms.Prop("height", h);
                }
                HOTween.To(sprite, dulation, parms);
            }
            else
            {
                sprite.width = w;
                sprite.height = h;
            }
            // Visibility uses the target size, not the size partway through a tween.
            EnableSprite(w, h);
        }

        public override void ScaleZero()
        {
            TryAwake();
            sprite.width = (x) ? width : 0;
            sprite.height = (y) ? height : 0;
            sprite.enabled = false;
        }

        private void EnableSprite(int w, int h)
        {
            // Example: minSize.x 60 and w 50 fail this check, so the y check decides.
            if (x && (int)minSize.x <= w)
            {
                sprite.enabled = true;
            }
            else if (y && (int)minSize.y <= h)
            {
                sprite.enabled = true;
            }
            else
            {
                sprite.enabled = false;
            }
        }

        private void TryAwake()
        {
            if (width == -1 || height == -1)
            {
                Awake();
            }
        }
    }
}
