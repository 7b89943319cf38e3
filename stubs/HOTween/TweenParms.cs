// Stand-in for HOTween's TweenParms: the members to tween and their end values, the ease and the callbacks.
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal class PropData
		{
			public string name;
			public object value;
			public bool isRelative;
		}

		internal readonly List<PropData> props = new List<PropData>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal bool speedBased;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
		internal TweenDelegate.TweenCallbackWParms onUpdateWParms;
		internal object[] onUpdateParms;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			return Prop(p_propName, p_endVal, false);
		}

		public TweenParms Prop(string p_propName, object p_endVal, bool p_isRelative)
		{
			props.Add(new PropData { name = p_propName, value = p_endVal, isRelative = p_isRelative });
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		// The duration given to To/From becomes a speed, in units per second.
		public TweenParms SpeedBased()
		{
			speedBased = true;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			return this;
		}

		// The game always hands a parameter with this form; requiring it keeps a parameterless anonymous method
		// bound to the plain callback.
		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, object p_funcParm, params object[] p_funcParms)
		{
			onCompleteWParms = p_function;
			onCompleteParms = new object[] { p_funcParm }.Concat(p_funcParms).ToArray();
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onUpdateWParms = p_function;
			onUpdateParms = p_funcParms;
			return this;
		}
	}
}
