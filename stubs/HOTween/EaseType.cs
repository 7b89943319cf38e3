// Stand-in for HOTween's EaseType and its easing curves.
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Holds only eight of HOTween's ease types, so their numeric values differ from HOTween's.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseOutCubic,
		EaseInOutCubic,
		EaseOutExpo,
		EaseInBack,
		EaseOutBounce,
	}

	static class Ease
	{
		// Eased share (0 at the start, 1 at the end) of time share t.
		public static float Apply(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.EaseInQuad:
					return t * t;
				case EaseType.EaseOutQuad:
					return -t * (t - 2f);
				case EaseType.EaseOutCubic:
					t -= 1f;
					return t * t * t + 1f;
				case EaseType.EaseInOutCubic:
					if (t < 0.5f) return 4f * t * t * t;
					t = 2f * t - 2f;
					return 0.5f * t * t * t + 1f;
				case EaseType.EaseOutExpo:
					return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
				case EaseType.EaseInBack:
					const float s = 1.70158f;
					return t * t * ((s + 1f) * t - s);
				case EaseType.EaseOutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default:
					return t;
			}
		}
	}
}
