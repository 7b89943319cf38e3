// Stand-in for HOTween's Sequence: tweens, callbacks and intervals played one after another on the engine's
// clock. A new sequence waits for Play.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		class Item
		{
			public float start;
			public float length;
			public ABSTweenComponent tween;
			public TweenDelegate.TweenCallback callback;
			public bool done;
		}

		readonly List<Item> mItems = new List<Item>();

		public Sequence()
		{
			SetPaused(true);
		}

		public Sequence(SequenceParms p_parms) : this()
		{
			onComplete = p_parms.onComplete;
		}

		public float Append(ABSTweenComponent p_twMember)
		{
			HOTween.RemoveRunning(p_twMember);
			p_twMember.inSequence = true;
			// A speed-based tween's length is known only once it has read its start values.
			Tweener tw = p_twMember as Tweener;
			if (tw != null && tw.speedBased)
			{
				tw.Prepare();
			}
			mItems.Add(new Item { start = mDuration, length = p_twMember.duration, tween = p_twMember });
			mDuration += p_twMember.duration;
			return mDuration;
		}

		public float AppendCallback(TweenDelegate.TweenCallback p_callback)
		{
			mItems.Add(new Item { start = mDuration, callback = p_callback });
			return mDuration;
		}

		public float AppendInterval(float p_duration)
		{
			mItems.Add(new Item { start = mDuration, length = p_duration });
			mDuration += p_duration;
			return mDuration;
		}

		/// <summary>
		/// Items once done are never reset, so moving time backwards replays nothing, whereas
		/// HOTween's sequences can be rewound and replayed.
		/// </summary>
		internal override void Apply(float time)
		{
			foreach (Item item in mItems)
			{
				if (item.done)
				{
					continue;
				}
				if (time < item.start)
				{
					break;
				}
				if (item.tween != null)
				{
					item.tween.GoTo(time - item.start);
					item.done = item.tween.isComplete || item.tween.isKilled;
				}
				else if (item.callback != null)
				{
					item.done = true;
					item.callback();
				}
				else
				{
					item.done = time >= item.start + item.length;
				}
				if (!item.done)
				{
					break;
				}
			}
		}

		internal override bool IsDone(float time)
		{
			foreach (Item item in mItems)
			{
				if (!item.done)
				{
					return false;
				}
			}
			return true;
		}
	}
}
