// Stand-in for the ClampTransform component that DragFlickView reads next to HOTween: the limits of a slide,
// x and y each holding (negative reach, positive reach).
using UnityEngine;

namespace Holoville.HOTween
{
	public class ClampTransform : MonoBehaviour
	{
		public Vector2 x;
		public Vector2 y;
	}
}
