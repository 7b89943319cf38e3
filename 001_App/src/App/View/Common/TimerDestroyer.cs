/*
 * Counts down second seconds in fixed steps after Play, or from Start when isStartActive, and then
 * calls the inherited Destroy. isPlay is never cleared here, so Destroy is called again on each
 * fixed step after the count reaches zero.
 */
using UnityEngine;
namespace App.View.Common
{
	/// <summary>
	/// タイムでデストロイするやつ
	/// </summary>
	public class TimerDestroyer :Destroyer {
		[SerializeField] public float second;
		[SerializeField] public bool isStartActive;
		
		protected float timer;
		protected bool isPlay;
		
		// Use this for initialization
		void Start () 
		{
			if (this.isStartActive)
			{
				Play();
			}
		}

		public void Play()
		{
			this.timer		= this.second;
			this.isPlay	= true;
		}

		void FixedUpdate () 
		{
			if (!this.isPlay)
			{
				return;
			}
			if (0 >= timer)
			{
				Destroy();
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
	}
}
