using System;
using UnityEngine;

namespace App.Util
{
	/// <summary>
	/// A countdown in whole seconds on the engine clock: Initialize sets the time left, Start
	/// lets it run, Stop holds it where it is.
	/// </summary>
	public class Timer
	{
		private int time;
		private int remainAtStart;
		private float startedAt;
		private bool running;

		public void Initialize(int time)
		{
			Initialize(time, time);
		}

		public void Initialize(TimeSpan time)
		{
			Initialize((int)time.TotalSeconds);
		}

		public void Initialize(int time, int remainTime)
		{
			this.time = time;
			this.remainAtStart = remainTime;
			this.running = false;
		}

		/// <summary>
		/// A countdown of time seconds that began at date; what has passed since is already gone.
		/// </summary>
		public void Initialize(DateTime date, int time)
		{
			int passed = (int)(DateTime.Now - date).TotalSeconds;
			Initialize(time, Math.Max(0, time - passed));
		}

		public void Start()
		{
			startedAt = Time.realtimeSinceStartup;
			running = true;
		}

		public void Stop()
		{
			remainAtStart = remainTime;
			running = false;
		}

		/// <summary>
		/// Resets the time left, keeping a running countdown running.
		/// </summary>
		public void SetTime(TimeSpan remainTime)
		{
			SetTime((int)remainTime.TotalSeconds);
		}

		public void SetTime(int remainTime)
		{
			remainAtStart = remainTime;
			startedAt = Time.realtimeSinceStartup;
		}

		public int remainTime
		{
			get
			{
				if (!running) {
					return remainAtStart;
				}
				int passed = (int)(Time.realtimeSinceStartup - startedAt);
				return Math.Max(0, remainAtStart - passed);
			}
		}

		public bool isFinished
		{
			get { return remainTime <= 0; }
		}
	}
}
