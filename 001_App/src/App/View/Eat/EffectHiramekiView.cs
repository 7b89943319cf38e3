/*
 * A status effect view with an extra serialized scale binding; its completion handler only calls
 * the base one.
 */
using App.View.Common.Bind;
using App.View.Floor;

namespace App.View.Eat
{
	public class EffectHiramekiView : EffectStatusView
	{
		[UnityEngine.SerializeField]private BindScaleView scale;

		protected override void OnComplete()
		{
			base.OnComplete();
		}
	}
}
