// Stand-in for HOTween's TweenEvent: what a callback with parameters receives.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public readonly ABSTweenComponent tween;
		public readonly object[] parms;

		internal TweenEvent(ABSTweenComponent tween, object[] parms)
		{
			this.tween = tween;
			this.parms = parms;
		}
	}
}
