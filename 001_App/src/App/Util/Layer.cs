/*
 * Exposes layer indices and single-bit layer masks, looked up by layer name on every access. Each
 * mask shifts 1 by the layer index, so layer 5 gives 32. An unknown name makes NameToLayer return
 * -1, and shifting by -1 sets the top bit.
 */
using UnityEngine;

namespace App.Util
{
    public class Layer
    {
        public Layer() {}

        public static int Default
        {
            get { return LayerMask.NameToLayer("Default"); }
        }

        public static int DefaultMask
        {
            get { return 1 << LayerMask.NameToLayer("Default"); }
        }

        public static int InteriorEnvironmentMask
        {
            get { return 1 << LayerMask.NameToLayer("InteriorEnvironment"); }
        }

        public static int NguiMask
        {
            get { return 1 << LayerMask.NameToLayer("NGUI"); }
        }

        public static int TargetInteriorItemMask
        {
            get { return 1 << LayerMask.NameToLayer("TargetInteriorItem"); }
        }
    }
}
