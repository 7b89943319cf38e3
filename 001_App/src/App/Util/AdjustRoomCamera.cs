/*
 * Sets the attached camera to its widest zoom size when the object wakes.
 */
using UnityEngine;

namespace App.Util
{
    [RequireComponent(typeof(CameraRect))]
    public class AdjustRoomCamera : MonoBehaviour
    {
        void Awake()
        {
            camera.orthographicSize = CameraRect.MaxZoomOutSize;
        }
    }
}
