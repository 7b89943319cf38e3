/*
 * Static helpers for scaling between the 640x960 design size and the real screen, for cycling list
 * indexes, and for finding or destroying a GameObject's direct children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace App.Util
{
    using Component = UnityEngine.Component;
    public class CommonFunc : MonoBehaviour
    {
        public static float ScreenWidthRate()
        {
            // Ratio of design width to screen width: on a 1280-pixel-wide screen this is 640 /
            // 1280 = 0.5.
            return (float)CommonValue.BASE_WIDTH / Screen.width;
        }

        public static float ScreenHeightRate()
        {
            return (float)CommonValue.BASE_HEIGHT / Screen.height;
        }

        public static Rect ScreenRectRate(Rect rect)
        {
            // Each field is scaled and then truncated toward zero; with a rate of 0.5, a width of
            // 101 becomes 50.
            rect.width = (int)(rect.width * ScreenWidthRate());
            rect.height = (int)(rect.height * ScreenHeightRate());
            rect.x = (int)(rect.x * ScreenWidthRate());
            rect.y = (int)(rect.y * ScreenHeightRate());

            return rect;
        }

        public static int ToggleIndex(int index, int size)
        {
            // Next index with wraparound: index 2 of size 3 gives 0, and a size of 0 throws
            // DivideByZeroException.
            return (index + 1) % size;
        }

        public static int ListLineIndex(int index, int size)
        {
            return index % size;
        }

        public static void AllChildDestroy(GameObject parentObject)
        {
            foreach (Transform transForm in parentObject.transform)
            {
                // Destroy takes effect at the end of the frame, so the children stay in the
                // transform while this loop walks it.
                Destroy(transForm.gameObject);
            }
        }

        public static List<T> GetAllChild<T>(GameObject parentObject) where T : Component
        {
            List<T> list = new List<T>();

            // Only direct children are visited, not deeper descendants.
            foreach (Transform child in parentObject.transform)
            {
                T component = child.gameObject.GetComponent<T>();

                if (component != null)
                {
                    list.Add(component);
                }
            }

            return list;
        }

        public static List<T> GetActivityChild<T>(GameObject parentObject, bool activity) where T : Component
        {
            List<T> list = new List<T>();

            foreach (T child in GetAllChild<T>(parentObject))
            {
                T component = child.gameObject.GetComponent<T>();

                // activeSelf ignores the parent's state, so a child switched on under an inactive
                // parent still counts as active.
                if (component != null && activity == child.gameObject.activeSelf)
                {
                    list.Add(component);
                }
            }

            return list;
        }
    }
}
