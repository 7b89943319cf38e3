/*
 * On each LateUpdate after no ParticleSystem on this object is playing, calls onParticleDestroy
 * and destroys the object; without a ParticleSystem, this happens on the first frame.
 */
using System;
using UnityEngine;

namespace App.View.Navi
{
	/// <summary>
	/// パーティクルが終わったらオブジェクトを破棄し、onParticleDestroy で知らせる
	/// </summary>
	public class ParticleDestroyer : MonoBehaviour
	{
		public Action onParticleDestroy;

		void LateUpdate()
		{
			ParticleSystem particle = GetComponent<ParticleSystem>();
			if (particle != null && particle.isPlaying) {
				return;
			}
			if (onParticleDestroy != null) {
				onParticleDestroy();
			}
			Destroy(gameObject);
		}
	}
}
