/*
 * Every frame, in the editor too, measures the vector from start to end in the parent's local
 * space. The derived class picks a position from that rectangle and then resizes the object to the
 * measured size.
 */
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// 2つの目印（start, end）の間にこのオブジェクトを合わせる。どこに置くかは Calc、
	/// 大きさの合わせ方は Adjust を派生クラスが決める
	/// </summary>
	[ExecuteInEditMode]
	public abstract class ObjectAdjuster : MonoBehaviour
	{
		public enum Alignment
		{
			Vertical,
			Horizontal,
		}

		public Alignment alignment = Alignment.Vertical;
		[SerializeField] protected Transform start;
		[SerializeField] protected Transform end;

		protected abstract void Initialize();

		protected abstract void Adjust(Vector3 size);

		protected abstract Vector3 Calc(Rect mRect);

		protected virtual void Update()
		{
			if (start == null || end == null) {
				return;
			}
			Initialize();

			// 目印の位置は親の座標で比べる
			Transform parent = transform.parent;
			Vector3 from = parent != null ? parent.InverseTransformPoint(start.position) : start.position;
			Vector3 to = parent != null ? parent.InverseTransformPoint(end.position) : end.position;
			// Size may be negative: start at local (0,100) and end at (0,-100) give a rect at x 0,
			// y 100 with height -200; the z from Calc is replaced by the current z, so only x and
			// y move.
			Vector3 size = to - from;

			Rect rect = new Rect(from.x, from.y, size.x, size.y);
			Vector3 position = Calc(rect);
			position.z = transform.localPosition.z;
			transform.localPosition = position;
			Adjust(size);
		}
	}
}
