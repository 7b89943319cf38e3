/*
 * Gates a delayed-event button's click and delay events with a bit mask that starts fully enabled;
 * EnableEvent and DisableEvent set or clear bits, and each event handler checks its bit before
 * firing.
 */
using UnityEngine;
using App.Controller;
using App.View;

namespace App.View.Common.Button
{
	public class DelayTableEventButton : DelayEventButton
	{
        public static int EVENT_TYPE_CLICK = 0x01;
        public static int EVENT_TYPE_DELAY = 0x10;

        /// <summary>
        /// (0x01 + 0x10) &lt;&lt; 8 | 0x11 gives 0x1111; the high byte is never checked on its own,
        /// so the mask equals this value only until some bit is cleared.
        /// </summary>
        public static int EVENT_TYPE_ALL = (EVENT_TYPE_CLICK + EVENT_TYPE_DELAY) << 8 | (EVENT_TYPE_CLICK + EVENT_TYPE_DELAY);
        private int enableEvent;

		public override void Awake()
		{
            base.Awake();
            this.enableEvent = EVENT_TYPE_ALL;
		}

        public void EnableEvent(int key)
        {
            enableEvent |= key;
        }

        public void DisableEvent(int key)
        {
            enableEvent &= ~key;
        }

        protected override void ClickEvent()
        {
            // Example: DisableEvent(EVENT_TYPE_CLICK) leaves 0x1110, so clicks are dropped while
            // the 0x10 delay bit still lets DelayEvent through.
            if (enableEvent == EVENT_TYPE_ALL || (enableEvent & EVENT_TYPE_CLICK) == 1)
            {
                target.SendMessage(this.clickEventName);
            }
        }

        protected override void DelayEvent()
        {
            if (enableEvent == EVENT_TYPE_ALL || (enableEvent & EVENT_TYPE_DELAY) != 0)
            {
                base.DelayEvent();
            }
        }
	}
}
