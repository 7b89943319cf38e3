/*
 * Shows and hides a mask object driven by a TweenColor, starting it on Awake unless playAtAwake is
 * off.
 */
using UnityEngine;

namespace App.View.Common
{
	public class BlinkIcon : MonoBehaviour
	{
		[SerializeField] protected TweenColor mask;
		[SerializeField] protected bool playAtAwake = true;

		void Awake () {
			if(playAtAwake)
				Play();
			else
				Stop();
		}

		public void Play()
		{
			if( ! mask.enabled)
				mask.Play();
			mask.gameObject.SetActive(true);
		}

		public void Stop()
		{
			mask.gameObject.SetActive(false);
		}
	}
}
