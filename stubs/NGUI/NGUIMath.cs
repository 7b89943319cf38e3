// Stand-in for NGUI's NGUIMath: the bounds of the widgets under a transform, in that transform's space.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform root)
	{
		return CalculateRelativeWidgetBounds(root, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform root, bool considerInactive)
	{
		UIWidget[] widgets = root.GetComponentsInChildren<UIWidget>(considerInactive);
		if (widgets.Length == 0)
		{
			return new Bounds(Vector3.zero, Vector3.zero);
		}
		bool first = true;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!considerInactive && !w.enabled)
			{
				continue;
			}
			Vector3[] corners = w.localCorners;
			for (int i = 0; i < 4; i++)
			{
				Vector3 local = new Vector3(i < 2 ? corners[0].x : corners[1].x, (i % 2) == 0 ? corners[0].y : corners[1].y, 0f);
				Vector3 p = root.InverseTransformPoint(w.transform.TransformPoint(local));
				if (first)
				{
					b = new Bounds(p, Vector3.zero);
					first = false;
				}
				else
				{
					b.Encapsulate(p);
				}
			}
		}
		return b;
	}
}
