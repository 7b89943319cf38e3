// Stand-in for HOTween's SequenceParms: a sequence's completion callback.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class SequenceParms
	{
		internal TweenDelegate.TweenCallback onComplete;

		public SequenceParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}
	}
}
