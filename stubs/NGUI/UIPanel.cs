// Stand-in for NGUI's UIPanel: holds its alpha and clip range (centre x, y, size z, w in the panel's space).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public void Refresh()
	{
	}

	public void SetAlphaRecursive(float val, bool rebuildList)
	{
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
		{
			p.alpha = val;
		}
	}

	// How far the content with these bounds must move to sit inside the clip area (zero when it
	// already does, or when it is larger than the area and covers it).
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		float cx = mClipRange.z * 0.5f;
		float cy = mClipRange.w * 0.5f;
		Vector2 clipMin = new Vector2(mClipRange.x - cx, mClipRange.y - cy);
		Vector2 clipMax = new Vector2(mClipRange.x + cx, mClipRange.y + cy);
		return new Vector3(ConstrainAxis(min.x, max.x, clipMin.x, clipMax.x), ConstrainAxis(min.y, max.y, clipMin.y, clipMax.y), 0f);
	}

	static float ConstrainAxis(float min, float max, float clipMin, float clipMax)
	{
		if (max - min <= clipMax - clipMin)
		{
			if (min < clipMin) return clipMin - min;
			if (max > clipMax) return clipMax - max;
		}
		else
		{
			if (min > clipMin) return clipMin - min;
			if (max < clipMax) return clipMax - max;
		}
		return 0f;
	}
}
