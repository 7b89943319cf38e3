/*
 * Draws a weighted roulette wheel as radially filled NGUI sprites, one slice per choice, with a
 * legend of bonus labels, and spins it to a random point inside the winning slice. Initialize must
 * run first to supply the color table, label table and tick angles. UpdateView then reads the
 * Roulette model, builds the slices through SetData and stores targetDeg. The RouletteAnimation
 * coroutine turns the transform toward targetDeg, raising onLoopCycle at tick angles and onFinish
 * when it stops. SetData fills degList and degRangeList, and the two lookup methods read them by
 * choice index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using App.Model;
using App.Model.Floor.Events;

namespace App.View.Floor.Events
{
	public class RouletteChartView : ViewBase
	{
		[SerializeField] protected GameObject bonusList;
		[SerializeField] protected GameObject pfPIChart;
		[SerializeField] protected GameObject pfSeparater;
		[SerializeField] protected GameObject pfIconSprite;

		[SerializeField] protected GameObject pfBonus;

		[SerializeField] protected float baseSpeed = 0.5f;
		/// <summary>
		/// Fraction of the half-slice width the stop point may stray from the slice center, so 0.97
		/// keeps it inside the slice and just short of the edge.
		/// </summary>
		[SerializeField] protected float waitSlashold = 0.97f;

		/// <summary>
		/// Each spin draws its minimum per-frame step in degrees from this range, so the wheel
		/// never creeps toward a stop forever.
		/// </summary>
		[SerializeField] protected Vector2 minSpdRange = new Vector2(0.1f, 1.0f);
		[SerializeField] protected Vector2 size = new Vector2(1.0f, 1.0f);

		[SerializeField] protected FadeAnimation fadeAnime;

		/// <summary>
		/// Thresholds of accumulated turning, measured since the last wrap, at which a tick fires;
		/// with the default {90, 120} ticks fire at 90° and 120°, then the counter resets and the
		/// pattern repeats.
		/// </summary>
		protected float[] eventLine = new float[2] { 90f, 120f };

		protected RouletteColor[] colors;
		protected RouletteBonusLabel[] labels;

		private bool isPlaying;
		/// <summary>
		/// +1 or -1, set per spin from the sign of the magnitude; it decides the stop test and the
		/// sign of the minimum step.
		/// </summary>
		private int dir = 0;

		private float minSpd = 0.1f;

		public float targetDeg = 0;
		private float currentDeg = 0;
		private float difDeg = 0;

		private List<float> degList;
		private List<float[]> degRangeList;

		/// <summary>
		/// Subtracted from the angle only on the stopping frame.
		/// </summary>
		private float surplus;

		public event Action onFinish;
		public event Action onLoopCycle;

		public void Play()
		{
			// Started by name with magnitude 0, which the clamp raises to two extra turns in the
			// positive direction.
			StartCoroutine("RouletteAnimation", 0f);
		}

		/// <summary>
		/// Must be called before UpdateView, because the color and label lookups iterate these
		/// arrays.
		/// </summary>
		public void Initialize(RouletteColor[] colors, float[] eventLine, RouletteBonusLabel[] labels)
		{
			this.colors = colors;
			this.eventLine = eventLine;
			this.labels = labels;

			// Falls back to a FadeAnimation on the same object when none is assigned in the
			// inspector.
			if (fadeAnime == null)
			{
				fadeAnime = GetComponent<FadeAnimation>();
			}

			fadeAnime.Reset();
		}

		public IEnumerator RouletteAnimation(float magnitude)
		{
			// Magnitude is rounded and clamped to 2–5 whole turns, and currentDeg is pushed back
			// by that many turns so the wheel spins that far extra. For example, 3.4 gives 3 turns
			// and currentDeg drops by 1080. A negative value such as -3.4 sets dir to -1 but
			// rounds to -3, which clamps to 2 turns, adding 720.
			dir = (magnitude < 0) ? -1 : 1;
			float pow = 360f * Mathf.Clamp(Mathf.RoundToInt(magnitude), 2, 5);
			currentDeg += pow * -dir;

			isPlaying = true;

			minSpd = UnityEngine.Random.Range(minSpdRange.x, minSpdRange.y);

			int index = 0;
			
			float angle = 0f;

			while (isPlaying)
			{
				// The step is proportional to the remaining distance, so the spin eases out: 1000°
				// left with baseSpeed 0.5 and a 0.016 s frame gives an 8° step.
				difDeg = (targetDeg - currentDeg) * baseSpeed * Time.deltaTime;

				// Once the proportional step drops below minSpd, a constant step in dir is used so
				// the wheel actually passes targetDeg.
				if (Mathf.Abs(difDeg) < minSpd)
				{
					difDeg = minSpd * dir;
				}

				currentDeg += difDeg;
				
				// Turning is accumulated as an absolute value so ticks work in either direction.
				angle += Mathf.Abs(difDeg);

				// An empty eventLine disables ticks; at most one tick fires per frame.
				if (eventLine.Length > 0)
				{	
					if (angle >= eventLine[index])
					{
						OnLoopCycle();

						index++;

						if (index >= eventLine.Length)
						{	
							index = 0;
							angle = 0f;
						}
					}
				}

				// The spin ends on the first frame currentDeg passes targetDeg in its direction
				// (&& binds before ||). The loop then exits after that frame's yield and calls
				// OnFinish.
				if (dir == 1 && currentDeg > targetDeg || dir == -1 && currentDeg < targetDeg)
				{
					transform.localEulerAngles = Vector3.forward * (currentDeg - surplus);
					isPlaying = false;
				}
				else
				{
					transform.localEulerAngles = Vector3.forward * currentDeg;
				}

				// Waits one frame between steps.
				yield return 0;
			}

			OnFinish();
		}

		public override void UpdateView()
		{
			Roulette roulette = Get("Roulette") as Roulette;

			// Weights are normalized into degrees that sum to 360 before the slices are built.
			float weightSum = getSumWeight(roulette.choices);
			float[] fillAmounts = getFillAmountList(roulette.choices, weightSum);
			Color32[] fillColors = getFillColors(roulette.choices);

			BonusListInitialize(roulette);

			SetData(fillAmounts, fillColors, 1f);

			// The center is negated, so rotating the wheel by it brings the winning slice's center
			// back to zero.
			float angle = GetCenterDegreeByIndex(roulette.index);
			float[] range = GetRangeByIndex(roulette.index);

			// A random half-width fraction around the center. For example, a 60° slice centered at
			// 30° gives rad up to 29.1, so targetDeg falls between -59.1 and -0.9.
			float rad = (range[1] - range[0]) / 2f * UnityEngine.Random.Range(0f, waitSlashold);

			targetDeg = UnityEngine.Random.Range(angle - rad, angle + rad);
		}

		/// <summary>
		/// Weights are in degrees, scaled by weightScale. Each slice's fill is its share of 360 and
		/// is rotated to start where the previous one ended. For example, weights {90, 270} give
		/// ranges 0–90 and 90–360 with centers 45 and 225. The lists are rebuilt from scratch on
		/// every call.
		/// </summary>
		public void SetData(float[] weights, Color32[] clrs, float weightScale)
		{
			ClearChild();
			degList = new List<float>();
			degRangeList = new List<float[]>();

			float degRot = 0;
			float perWeight;
			float perFill;

			for (int i = 0; i < weights.Length; i++)
			{
				perWeight = weights[i] * weightScale;
				perFill = perWeight / 360f;

				AddPIChart(string.Format("Spirte ({0})", i), perFill, clrs[i], degRot);

				degList.Add(perWeight * 0.5f + degRot);
				degRangeList.Add(new float[2] { degRot, perWeight + degRot });

				degRot += perWeight;
			}
		}

		/// <summary>
		/// One legend entry is made per distinct reward_type, in first-seen order, named Bonus001,
		/// Bonus002 and so on. Its label and color come from the bonusType of the first choice
		/// carrying that reward_type.
		/// </summary>
		private void BonusListInitialize(Roulette roulette)
		{
			for (int i = 0; i < bonusList.transform.childCount; i++)
			{
				Destroy(bonusList.transform.GetChild(i).gameObject);
			}

			// Destroy only takes effect at the end of the frame, so the old children are detached
			// here to keep the grid from repositioning them.
			bonusList.transform.DetachChildren();

			int no = 1;

			List<string> rewardTypes = new List<string>();

			foreach (RouletteReward choice in roulette.choices)
			{
				if (!rewardTypes.Contains(choice.reward_type))
				{
					RouletteBonusView view = NGUITools.AddChild(bonusList, pfBonus).GetComponent<RouletteBonusView>();
					view.name = string.Format("Bonus{0:000}", no);

					no++;

					view.Initialize(GetBonusLabel(choice.bonusType), getFillColorByType(choice.bonusType));

					rewardTypes.Add(choice.reward_type);
				}
			}

			bonusList.GetComponent<UIGrid>().Reposition();
		}

		public void UpdateWidget()
		{

		}

		public float GetCenterDegreeByIndex(int index)
		{
			return -degList[index];
		}

		public float[] GetRangeByIndex(int index)
		{
			return degRangeList[index];
		}

		private void AddPIChart(string name, float perFill, Color32 clr, float degRot)
		{
			UISprite sp = NGUITools.AddChild(this.gameObject, pfPIChart).GetComponent<UISprite>();

			sp.fillAmount = perFill;
			sp.color = clr;

			sp.transform.localScale = size;
			sp.transform.Rotate(Vector3.forward, degRot);

			// Each slice gets a separator child turned 90° relative to the slice sprite.
			GameObject separater = NGUITools.AddChild(sp.gameObject, pfSeparater);
			separater.transform.Rotate(Vector3.forward, 90);

			sp.gameObject.name = name;
		}

		protected float getSumWeight(RouletteReward[] rewards)
		{
			float sum = 0f;

			foreach (RouletteReward reward in rewards)
			{
				sum += reward.weight;
			}

			return sum;
		}

		protected float[] getFillAmountList(RouletteReward[] rewards, float weightSum)
		{
			float[] fillAmounts = new float[rewards.Length];

			int cnt = 0;

			foreach (RouletteReward reward in rewards)
			{
				// If weightSum is 0, the division yields NaN or infinity for every slice.
				fillAmounts[cnt] = reward.weight / weightSum * 360f;
				cnt++;
			}

			return fillAmounts;
		}

		protected Color32[] getFillColors(RouletteReward[] rewards)
		{
			Color32[] clrs = new Color32[rewards.Length];
			int cnt = 0;

			foreach (RouletteReward reward in rewards)
			{
				clrs[cnt] = getFillColorByType(reward.bonusType);
				cnt++;
			}

			return clrs;
		}

		/// <summary>
		/// If several entries share the type, the last one wins; if none match, the result is an
		/// empty string.
		/// </summary>
		protected string GetBonusLabel(RouletteBonusType bonusType)
		{
			string label = string.Empty;

			foreach (RouletteBonusLabel l in labels)
			{
				if (l.type == bonusType)
				{
					label = l.label;
				}
			}

			return label;
		}

		/// <summary>
		/// Unmatched types fall back to white, and the last matching entry wins.
		/// </summary>
		protected Color32 getFillColorByType(RouletteBonusType bonusType)
		{
			Color32 color = Color.white;

			foreach (RouletteColor c in colors)
			{
				if (c.type == bonusType)
				{
					color = c.color;
				}
			}

			return color;
		}

		/// <summary>
		/// The same sound effect as the tick plays before the finish event is raised.
		/// </summary>
		protected void OnFinish()
		{
			Sy.Util.SyAudio.PlaySE("SE_013");

			if (onFinish != null)
			{
				onFinish();
			}
		}

		protected void OnLoopCycle()
		{
			Sy.Util.SyAudio.PlaySE("SE_013");

			if (onLoopCycle != null)
			{
				onLoopCycle();
			}
		}

		/// <summary>
		/// Lets a caller yield until the fade callback clears the flag.
		/// </summary>
		public IEnumerator Fade(FadeAnimation.FadeType type)
		{
			bool isAnimate = true;

			fadeAnime.PlayCallback(() => isAnimate = false, type);

			while (isAnimate)
			{
				yield return 0;
			}
		}

		/// <summary>
		/// The same wait loop, with duration and delay passed through to the fade.
		/// </summary>
		public IEnumerator Fade(FadeAnimation.FadeType type, float dulation, float delay)
		{
			bool isAnimate = true;

			PlayFade(() => isAnimate = false, type, dulation, delay);
			fadeAnime.PlayCallback(() => isAnimate = false, type, dulation, delay);

			while (isAnimate)
			{
				yield return 0;
			}
		}

		public void PlayFade(Action callback, FadeAnimation.FadeType type, float dulation, float delay)
		{
			fadeAnime.PlayCallback(callback, type, dulation, delay);
		}
    }
}
