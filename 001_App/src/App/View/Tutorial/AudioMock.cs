/*
 * Plays a configured list of background music, sound effect and voice clips, each after its own
 * delay, and can call SyAudio.FadeInOutBgmVolume with fadeWaitSeconds and both fadeVolume values.
 * Play starts the entries without waiting for them, so it can end before delayed clips sound.
 * PlayReverse only calls FadeBgmVolume when isFadeBGM is set.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace App.View.Tutorial
{
	public class AudioMock : MockAnimation
	{
		[SerializeField]
		private List<AudioTuple> audioList;
		[SerializeField]
		protected bool isFadeBGM;
		[SerializeField]
		protected float fadeWaitSeconds = 3f;
		[SerializeField]
		protected Vector2 fadeVolume = new Vector2(0f, 60f);

		public override System.Collections.IEnumerator	Play()
		{
			if (isFadeBGM)
			{
				Sy.Util.SyAudio.FadeInOutBgmVolume(0.2f, fadeWaitSeconds, fadeVolume.x, fadeVolume.y);
			}

			if (audioList == null || audioList.Count == 0)
			{
				yield break;
			}

			// Each entry runs as its own coroutine, so delays overlap rather than add up: entries
			// delayed 1s and 2s play at 1s and 2s, not at 1s and 3s.
			foreach (AudioTuple tuple in audioList)
			{
				StartCoroutine(PlayAudioAsync(tuple));
			}
		}

		private IEnumerator	PlayAudioAsync(AudioTuple tuple)
		{
			// A zero or negative delay plays the clip in the same frame, without waiting.
			if (tuple.delay > 0)
			{
				yield return new WaitForSeconds(tuple.delay);
			}

			switch(tuple.type)
			{
				case Type.BG:
					Sy.Util.SyAudio.PlayBGM(tuple.name);
					break;
				case Type.SE:
					Sy.Util.SyAudio.PlaySE(tuple.name);
					break;
				case Type.VC:
					Sy.Util.SyAudio.PlayCV(tuple.name);
					break;
			}
		}

		public override System.Collections.IEnumerator	PlayReverse()
		{
			if (isFadeBGM)
			{
				Sy.Util.SyAudio.FadeBgmVolume(0.1f, 100f);
			}
			yield break;
		}

		[System.Serializable]
		public class AudioTuple
		{
			public Type		type;
			public string	name;
			public float	delay;
		}

		public enum Type
		{
			BG,
			SE,
			VC,
		}
	}
}
