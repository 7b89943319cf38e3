// Stand-in for HOTween's ABSTweenComponent: what tweens and sequences share: elapsed time, play/pause/kill
// and the completion callback.
namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent
	{
		protected float mDuration;
		float mElapsed;
		bool mPaused;
		bool mComplete;
		bool mKilled;

		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;

		// Set when a sequence drives it instead of HOTween's clock.
		internal bool inSequence;

		public float duration
		{
			get { return mDuration; }
		}

		public float elapsed
		{
			get { return mElapsed; }
		}

		public bool isPaused
		{
			get { return mPaused; }
		}

		public bool isComplete
		{
			get { return mComplete; }
		}

		internal bool isKilled
		{
			get { return mKilled; }
		}

		internal void SetPaused(bool paused)
		{
			mPaused = paused;
		}

		public void Play()
		{
			if (mComplete || mKilled)
			{
				return;
			}
			mPaused = false;
			if (!inSequence)
			{
				HOTween.AddRunning(this);
			}
		}

		public void Pause()
		{
			mPaused = true;
		}

		public void Kill()
		{
			HOTween.RemoveRunning(this);
			mKilled = true;
			mPaused = true;
		}

		// Moves to `time` seconds from the start; reaching the end completes it and calls back.
		internal void GoTo(float time)
		{
			if (mComplete || mKilled)
			{
				return;
			}
			Prepare();
			if (mKilled)
			{
				return;
			}
			mElapsed = time;
			Apply(time);
			if (mKilled)
			{
				return;
			}
			if (time >= mDuration && IsDone(time))
			{
				mComplete = true;
				mPaused = true;
				HOTween.RemoveRunning(this);
				if (onComplete != null)
				{
					onComplete();
				}
				if (onCompleteWParms != null)
				{
					onCompleteWParms(new TweenEvent(this, onCompleteParms));
				}
			}
		}

		internal virtual void Prepare()
		{
		}

		internal abstract void Apply(float time);

		internal virtual bool IsDone(float time)
		{
			return true;
		}
	}
}
