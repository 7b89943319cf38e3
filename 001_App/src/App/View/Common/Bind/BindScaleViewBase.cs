/*
 * Base for views that scale something by a percentage read from the bound value. Subclasses decide
 * what is scaled through ScaleUpdate and ScaleZero, using the x, y and z flags.
 */
namespace App.View.Common.Bind
{
    using UnityEngine;

    public abstract class BindScaleViewBase : BindSingleView
    {
        public bool x = false;
        public bool y = false;
        public bool z = false;
        public bool HasAnimation = false;

        public abstract void ScaleUpdate(float val);

        public abstract void ScaleZero();

        /// <summary>
        /// Tween length used by animated ScaleUpdate calls; the two-argument ScaleUpdate overwrites
        /// it.
        /// </summary>
        public float dulation = 0.5f;

        public override void UpdateView()
        {
            object val = GetByPath(BindPath);
            if (val == null)
            {
                return;
            }

            // The bound value is turned into text and parsed, so a value that is not a number
            // throws.
            ScaleUpdate(float.Parse(val.ToString()));
        }

        public void UpdateView(float val)
        {
            ScaleUpdate(val);
        }

        public void InitScale()
        {
            object val = GetByPath(BindPath);
            if (val == null)
            {
                return;
            }
            InitScale(float.Parse(val.ToString()));
        }

        /// <param name="scale"></param>
        public void InitScale(float scale)
        {
            // HasAnimation is saved and restored around the call, and the ScaleUpdate in between
            // runs with HasAnimation cleared so the scale is set immediately.
            var currentAnm = HasAnimation;
            HasAnimation = false;
            ScaleUpdate(scale);
            HasAnimation = currentAnm;
        }

        /// <param name="val"></param>
        /// <param name="dulation"></param>
        public void ScaleUpdate(float val, float dulation)
        {
            // The new duration is kept for later calls.
            this.dulation = dulation;
            ScaleUpdate(val);
        }
    }
}
