// Stand-in for NGUI's AnimationOrTween: the play direction of UIPlayTween.
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
