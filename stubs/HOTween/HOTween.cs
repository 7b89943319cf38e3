// Stand-in for HOTween's HOTween: starts tweens and runs every playing tween and sequence on the engine's clock,
// from a hidden object kept across scenes that is made on first use.
using System.Collections.Generic;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
	public class HOTween : MonoBehaviour
	{
		static HOTween mRunner;
		static readonly List<ABSTweenComponent> mRunning = new List<ABSTweenComponent>();

		public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager)
		{
			EnsureRunner();
		}

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			return Start(new Tweener(p_target, p_duration, p_parms, false));
		}

		public static Tweener To(object p_target, float p_duration, string p_propName, object p_endVal)
		{
			return To(p_target, p_duration, new TweenParms().Prop(p_propName, p_endVal));
		}

		public static Tweener From(object p_target, float p_duration, TweenParms p_parms)
		{
			return Start(new Tweener(p_target, p_duration, p_parms, true));
		}

		static Tweener Start(Tweener tweener)
		{
			if (!tweener.isKilled)
			{
				tweener.Play();
			}
			return tweener;
		}

		public static int Kill()
		{
			ABSTweenComponent[] all = mRunning.ToArray();
			foreach (ABSTweenComponent c in all)
			{
				c.Kill();
			}
			return all.Length;
		}

		// Kills the given tween or sequence, or every tween of the given target.
		public static int Kill(object p_target)
		{
			ABSTweenComponent comp = p_target as ABSTweenComponent;
			if (comp != null)
			{
				comp.Kill();
				return 1;
			}
			int count = 0;
			foreach (ABSTweenComponent c in mRunning.ToArray())
			{
				Tweener tw = c as Tweener;
				if (tw != null && Equals(tw.target, p_target))
				{
					tw.Kill();
					count++;
				}
			}
			return count;
		}

		public static bool IsTweening(object p_target)
		{
			foreach (ABSTweenComponent c in mRunning)
			{
				if (c.isPaused || c.isComplete)
				{
					continue;
				}
				Tweener tw = c as Tweener;
				if (c == p_target || (tw != null && Equals(tw.target, p_target)))
				{
					return true;
				}
			}
			return false;
		}

		internal static void AddRunning(ABSTweenComponent c)
		{
			EnsureRunner();
			if (!mRunning.Contains(c))
			{
				mRunning.Add(c);
			}
		}

		internal static void RemoveRunning(ABSTweenComponent c)
		{
			mRunning.Remove(c);
		}

		static void EnsureRunner()
		{
			if (mRunner == null)
			{
				// Tweens belong to the runner; a new one (after the engine was reset) starts with none.
				mRunning.Clear();
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				mRunner = go.AddComponent<HOTween>();
			}
		}

		void Update()
		{
			if (mRunner != this)
			{
				return;
			}
			float delta = Time.deltaTime;
			foreach (ABSTweenComponent c in mRunning.ToArray())
			{
				if (!c.isPaused && !c.isComplete && !c.isKilled)
				{
					c.GoTo(c.elapsed + delta);
				}
			}
		}
	}
}
