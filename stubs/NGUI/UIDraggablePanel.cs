// Stand-in for NGUI's UIDraggablePanel: a clipped panel whose content scrolls by moving the panel and
// shifting its clip range back. No touch input reaches it, so it moves only when the code asks.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	public enum PulldownType
	{
		Previous,
		Next,
		Last,
	}

	public delegate void OnDragFinished();
	public delegate void OnPulldown(PulldownType pulldownType);

	public Vector3 scale = Vector3.one;
	public UIScrollBar horizontalScrollBar;
	public UIScrollBar verticalScrollBar;

	public OnDragFinished onDragFinished;
	public OnPulldown onPulldown;

	[System.NonSerialized] public Vector3 currentMomentum = Vector3.zero;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	// The content's bounds in the panel's space.
	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform); }
	}

	// Scrolls so that the content's top-left corner sits at the clip area's top-left corner.
	public void ResetPosition()
	{
		UIPanel p = panel;
		if (p == null)
		{
			return;
		}
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		Vector3 relative = new Vector3(
			scale.x != 0f ? (clip.x - clip.z * 0.5f) - b.min.x : 0f,
			scale.y != 0f ? (clip.y + clip.w * 0.5f) - b.max.y : 0f,
			0f);
		MoveRelative(relative);
		UpdateScrollbars(false);
	}

	internal void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		if (p != null)
		{
			Vector4 clip = p.clipRange;
			clip.x -= relative.x;
			clip.y -= relative.y;
			p.clipRange = clip;
		}
	}

	// Bar size is the visible share of the content; value how far the view has scrolled through it.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		UIPanel p = panel;
		if (p == null)
		{
			return;
		}
		Bounds b = bounds;
		Vector4 clip = p.clipRange;
		if (horizontalScrollBar != null)
		{
			float viewMin = clip.x - clip.z * 0.5f;
			UpdateScrollbar(horizontalScrollBar, b.size.x, clip.z, viewMin - b.min.x);
		}
		if (verticalScrollBar != null)
		{
			float viewMax = clip.y + clip.w * 0.5f;
			UpdateScrollbar(verticalScrollBar, b.size.y, clip.w, b.max.y - viewMax);
		}
	}

	static void UpdateScrollbar(UIScrollBar bar, float contentSize, float viewSize, float scrolled)
	{
		if (contentSize <= viewSize || contentSize <= 0f)
		{
			bar.barSize = 1f;
			bar.value = 0f;
			return;
		}
		bar.barSize = viewSize / contentSize;
		bar.value = Mathf.Clamp01(scrolled / (contentSize - viewSize));
	}
}
