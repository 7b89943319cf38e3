/*
 * Plays a frame animation of a spinning wheel on rouletteSpin, with a wait object shown until the
 * spin starts. UpdateView reads the Roulette model, picks a 20-frame stop window inside the block
 * for the winning index and fills the bonus labels. RouletteAnimation starts the animation and
 * sound, slows it each frame down to a minimum speed, and pauses it once the current frame is
 * inside that window. Init returns the view to its waiting state.
 */
using UnityEngine;
using System;
using System.Collections;

namespace App.View.Floor
{
	public class RouletteView : ViewBase
	{
		private const float FRAME		= 600f;
		private const float MIN_SPEED	= 1.0f;

		[SerializeField] protected GameObject rouletteWait;
		[SerializeField] protected SsSprite rouletteSpin;

		protected AudioSource audioSource;
		protected UILabel[] labels;

		public float waitTime = 5f;

		protected int index;
		protected float startFrame;
		protected float endFrame;

		/// <summary>
		/// Six 100-frame blocks, one per choice index, so an index above 5 throws.
		/// </summary>
		protected float[][] frames = new float[][]
		{
			new float[2] {   0, 99 },
			new float[2] { 100, 199 },
			new float[2] { 200, 299 },
			new float[2] { 300, 399 },
			new float[2] { 400, 499 },
			new float[2] { 500, 599 },
		};

		public override void Awake()
		{
			base.Awake();
			Init();
			
			audioSource = GetComponent<AudioSource>();

			// Label children are looked up by name as "Bonus0" followed by their position, so
			// Bonus01 through Bonus09 must exist.
			Transform root = transform.FindChild("BonusList").transform;
			
			labels = new UILabel[root.childCount];

			for(int i = 0; i < root.childCount; ++i)
			{
				labels[i] = root.FindChild("Bonus0" + (i + 1)).GetComponent<UILabel>();
			}
		}

		public void Init()
		{
			rouletteWait.SetActive(true);
			rouletteSpin._animeFrame = 0f;
			rouletteSpin.gameObject.SetActive(false);
		}

		public override void UpdateView()
		{
			Model.Floor.Events.Roulette roulette = Get("Roulette") as Model.Floor.Events.Roulette;

			if(roulette == null)
			{
				return;
			}

			this.index = roulette.index;

			float[] frameRange = frames[index];

			float frame_s = frameRange[0];
			float frame_e = frameRange[1];

			// Stop-window length in frames, shadowing the class constant inside this method.
			float FRAME = 20;

			// For block 0–99 this gives 100 / 20 - 1 = 4. The integer Random.Range then returns
			// 0–3, so the window starts at 0, 20, 40 or 60 and the last 20 frames are never
			// chosen.
			var FRAME_COUNT = Mathf.FloorToInt((frame_e - frame_s + 1) / FRAME) - 1;

			float randomNumber = UnityEngine.Random.Range(0, FRAME_COUNT) * FRAME;

			startFrame = frame_s + (int)randomNumber;
			endFrame = startFrame + FRAME - 1;

			// The number of choices must not exceed the number of labels found in Awake.
			for (int i = 0, im = roulette.choices.Length; i < im; i++)
			{
				labels[i].text = roulette.choices[i].comments;
			}
		}

		public IEnumerator RouletteAnimation(float distance)
		{
			// The sign of distance sets the spin direction.
			float speed = (distance / 5);

			
			rouletteWait.SetActive(false);

			rouletteSpin.gameObject.SetActive(true);
			rouletteSpin.Speed = speed;
			rouletteSpin.Play();

			audioSource.Play();

			// Runs 0.2 s at full speed before slowing begins.
			yield return new WaitForSeconds(0.2f);
			
			while (rouletteSpin.IsPlaying())
			{
				// Speed falls by speed/waitTime per second. For example, distance 50 gives speed
				// 10, which drops by 2 per second and reaches the minimum of 1 after about 4.5 s.
				float nextSpeed = rouletteSpin.Speed + (speed / waitTime * Time.deltaTime * -1f);
				
				// The clamp keeps the original sign, so the wheel never reverses or stops before
				// the window check.
				if (speed > 0f)
				{
					if (nextSpeed < MIN_SPEED)
					{
						nextSpeed = MIN_SPEED;
					}
				}
				else
				{
					if (nextSpeed > -MIN_SPEED)
					{
						nextSpeed = -MIN_SPEED;
					}
				}

				rouletteSpin.Speed = nextSpeed;

				// It stops only at minimum speed and only while the current frame lies inside the
				// chosen window.
				if(Math.Abs(nextSpeed) == MIN_SPEED && startFrame <= rouletteSpin._animeFrame && endFrame >= rouletteSpin._animeFrame)
				{
					rouletteSpin.Speed  = 0f;
					rouletteSpin.Pause();
				}

				yield return 0;
			}

			audioSource.Stop();
		}
	}
}
