/*
 * Drives the food animation for one table slot: it swaps cloche prefabs (standby, closed, open) as
 * children, shows a cursor, spawns steam and completion effects, fades UI widgets, and runs an
 * eating tween that fires timed callbacks. AnimeState follows the sequence POP, CLOSE, OPEN,
 * EATING as the public calls are made. Start must run first, because it creates the timeEvent and
 * widgets lists and resolves the parent container. foodNum and consumeNum are captured by
 * CloseCloche or SetConsumeFood, and ChangeNumber later reads them to animate the counter.
 */
using System;
using UnityEngine;
using App.Model;
using App.Utils;
using App.Util;
using App.Model.Floor;
using App.View.Common;
using Sy.Util;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using App.View.Common.Bind;
using System.Collections;
using System.Collections.Generic;
using App.View.Kitchen;

namespace App.View.Floor
{
	public class TableAnimation : MonoBehaviour
	{
		//実体
		[SerializeField] protected GameObject openClochePrefab;
		[SerializeField] protected GameObject closeClochePrefab;
		[SerializeField] protected GameObject standbyClochePrefab;
		[SerializeField] protected GameObject cursolPrefab;
		[SerializeField] protected GameObject steamPrefab;
		[SerializeField] protected GameObject foodCompPrefab;
		[SerializeField] protected NumberView number;
		[SerializeField] protected TableContainerView container;

		public bool isRare;
		public bool isLast;
		[SerializeField] protected BindZippedTextureView _textureView;
		//食べ物
		protected UITexture texture;
		//テクスチャの置き換え
		public UITexture sprite;
		/// <summary>
		/// Current cloche instance. The close, open and standby paths each destroy the previous
		/// instance before adding a new child, so only one exists at a time.
		/// </summary>
		protected GameObject cloche;
		protected GameObject cursol;
		protected GameObject steam;
		protected GameObject foodComp;
		/// <summary>
		/// Snapshots of container.Table values, taken before the table changes, so ChangeNumber can
		/// animate from the old count.
		/// </summary>
		protected int foodNum = 0;
		protected int consumeNum = 0;
		/// <summary>
		/// Multicast completion callback built up by EatToCustemer and handed to the eat tween's
		/// OnComplete; Repop clears it.
		/// </summary>
		private TweenDelegate.TweenCallbackWParms eatComplate = null;
		/// <summary>
		/// Pending callbacks keyed by elapsed tween seconds; EatAnime removes each one once it has
		/// fired.
		/// </summary>
		private List<TimeEvent> timeEvent;

		private struct TimeEvent
		{
			public float time;
			public AnimationCallback callback;
			public bool enable;
			
			public TimeEvent(float time, AnimationCallback callback)
			{
				this.time = time;
				this.callback = callback;
				this.enable = true;
			}
		}

		public delegate void AnimationCallback(TableAnimation anime);
		protected GameObject steamParent;

		//帰った瞬間消えるためにWaitを追加
		public enum AnimationStatus : int
		{
			NOUSE	= 0,
			POP		= 1,
			WAIT	= 2,
			CLOSE	= 3,
			OPEN	= 4,
			EATING	= 5,
			END 	= 6,
		}

		//数値
		public float	standbyDelayMaxTime		= 1.0f;
		public float	feadinDulation			= 0.3f;
		public float	feadoutDulation			= 0.3f;
		private float	clocheImageScale		= 0.8f;

		public AnimationStatus AnimeState
		{
			get;
			protected set;
		}

		/// <summary>
		/// Widgets faded together by FadeIn and FadeOut. It starts with the food texture and gains
		/// the cursor's widgets whenever a cloche closes while a cursor exists.
		/// </summary>
		private List<UIWidget> widgets;
		private void Start()
		{
			AnimeState = AnimationStatus.POP;
			timeEvent = new List<TimeEvent>();
			// The parent must carry TableContainerView. The grandparent receives steam and
			// completion effects, so those effects are not children of this object.
			container = transform.parent.GetComponent<TableContainerView>();
			steamParent = transform.parent.parent.gameObject;
			texture = _textureView.GetComponent<UITexture>();
			widgets = new List<UIWidget>()
			{
				texture
			};
		}

		public void SetCursol(bool enable)
		{
			if(cursolPrefab == null)
			{
				//もし何にも出さない設定があるならすぐに返す
				return;
			}

			// The first enable creates the cursor child and later enables reactivate it. Disabling
			// only hides the cursor and leaves the collider as it is.
			if(enable && !cursol)
			{
				collider.enabled = true;
				cursol = NGUITools.AddChild(gameObject, cursolPrefab);
			}
			else if(enable && cursol != null)
			{
				collider.enabled = true;
				cursol.SetActive(true);
			}
			else
			{
				cursol.SetActive(false);
			}
		}

		public void Repop()
		{
			AnimeState = AnimationStatus.POP;
			isLast = false;
			// Every direct child, including an existing cloche, is reactivated before the cloche
			// is destroyed below.
			for(int i = 0; i < transform.childCount;++i)
			{
				transform.GetChild(i).gameObject.SetActive(true);
			}
			FadeIn();
			if (cloche != null) NGUITools.Destroy(cloche);
			SetCursol(true);
			// Steam plays again only while the container reports that the table is not free.
			if(container != null && !container.isTableFree()) container.PlaySteam();

			AnimeState = AnimationStatus.POP;
			eatComplate = null;
		}

		public void PlaySteam()
		{
			if(steamPrefab == null)
			{
				return;
			}

			if(steam != null) NGUITools.Destroy(steam);
			steam = NGUITools.AddChild(steamParent, steamPrefab);
			steam.transform.position = this.transform.position;
		}

		public void PlayAllEat()
		{
			if(container.Table.num <= 0)
			{
				// The completion effect appears only once the table count reaches zero or below.
				foodComp = NGUITools.AddChild(steamParent, foodCompPrefab);
			}
		}

		public void CloseCloche()
		{
			CloseCloche(0, false);
		}

		/// <summary>
		/// クローチ再生
		/// </summary>
		/// <param name="count">テーブルに何個目のご飯かを音を変えて判定するための変化量</param>
		public void CloseCloche(int count, bool isRoulette)
		{
			foodNum = container.Table.num;
			if(cloche != null) Destroy(cloche);
			// The cursor's widgets are added so that FadeOut hides them along with the food.
			if(cursol != null) widgets.AddRange(cursol.GetComponentsInChildren<UIWidget>());
			FadeOut();
			cloche = NGUITools.AddChild(gameObject, closeClochePrefab);
			cloche.SetActive(true);

			// Taps are blocked while the cloche is closed; SetCursol(true) turns the collider back
			// on.
			if(collider != null) collider.enabled = false;

			PlayClocheCloseSE(count, isRoulette);
			cloche.transform.localScale = new Vector3(clocheImageScale, clocheImageScale, clocheImageScale);
			AnimeState = AnimationStatus.CLOSE;
		}

		/// <summary>
		/// 特殊演出用
		/// </summary>
		public void CloseClocheMock(int count)
		{
			foodNum = container.Table.num;
			if(cloche != null) Destroy(cloche);
			if(cursol != null) widgets.AddRange(cursol.GetComponentsInChildren<UIWidget>());
			FadeOut();
			cloche = NGUITools.AddChild(gameObject, closeClochePrefab);
			cloche.SetActive(true);

			if(collider != null) collider.enabled = false;

			if(isRare)
			{
				container.OnAppearRareClosh();
			}
			//ボイスは069を固定で出していたと思ったらランダムでした
			string voiceName = ListHelper.GetOnItem("VC_016", "VC_017");
			string soundIndex = "SE_{0}";
			int baseNum = 30;
			// Builds the sound name from the count; for example, count 2 gives 30 + 2 = 32,
			// formatted "000", which yields "SE_032".
			string sound = string.Format(soundIndex, (baseNum + count).ToString("000"));
			SyAudio.PlayCV(voiceName);
			SyAudio.PlaySE(sound);
			cloche.transform.localScale = new Vector3(clocheImageScale, clocheImageScale, clocheImageScale);
			AnimeState = AnimationStatus.CLOSE;
		}

		public void OpenCloche()
		{
			if(cloche != null)
			{
				cloche.SetActive(false);
				NGUITools.Destroy(cloche);
			}
			// Restores the sprite to opaque white, undoing EatAnime's fade to transparent black.
			HOTween.To(sprite, feadinDulation, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
			cloche = NGUITools.AddChild(gameObject, openClochePrefab);
			cloche.SetActive(true);
			cloche.transform.localScale = new Vector3(clocheImageScale, clocheImageScale, clocheImageScale);
			if(container != null)	container.PlaySteam();
			AnimeState = AnimationStatus.OPEN;
		}

		public void StandbyCloche(float maxDelay)
		{
			StartCoroutine(DelayStanbyClosh(standbyClochePrefab, maxDelay));
		}

		public IEnumerator DelayStanbyClosh(GameObject prefab, float maxDelay)
		{
			// A random delay between 0 and maxDelay, counted down by frame deltas, staggers the
			// cloche appearance across tables.
			float delay = UnityEngine.Random.Range(0, maxDelay);
			while(delay > 0.0f)
			{
				delay -= Time.deltaTime;
				yield return 0;
			}
			if(cloche != null)
			{
				cloche.SetActive(false);
				NGUITools.Destroy(cloche);
			}
			cloche = NGUITools.AddChild(gameObject, standbyClochePrefab);
			cloche.SetActive(true);
			cloche.transform.localScale = new Vector3(clocheImageScale, clocheImageScale, clocheImageScale);
		}

		public void EatToCustemer(float delay, bool isLast, TweenDelegate.TweenCallbackWParms onComplate)
		{
			AnimeState = AnimationStatus.EATING;
			this.isLast = isLast;
			// Combining means every caller registered before the tween completes is notified; when
			// eatComplate is null, the result is just onComplate.
			this.eatComplate = (TweenDelegate.TweenCallbackWParms)Delegate.Combine(eatComplate, onComplate);
			// Invoke looks the method up by name, so renaming EatAnime breaks this call.
			Invoke("EatAnime", delay);
		}

		public void EatAnime()
		{
			float delay = 1.15f;
			// Fades the sprite linearly to transparent black over 1.15 seconds, then passes this
			// object to eatComplate.
			HOTween.To(sprite, delay, new TweenParms()
			           .Prop("color", new Color(0, 0, 0, 0))
			           .Ease(EaseType.Linear)
			           .OnComplete(eatComplate, this)
			           .OnUpdate((TweenEvent data) => {
				// On each tween update, the first event whose time has elapsed fires and is
				// removed. At most one fires per update, so two events that come due together fire
				// on consecutive updates.
				int index = timeEvent.FindIndex((e) => e.time <= data.tween.elapsed && e.enable == true && e.enable == true);
				if(index == -1) return;
				var ev = timeEvent[index];
				if(ev.enable == true)
				{
					ev.enable = false;
					ev.callback(this);
					timeEvent.RemoveAt(index);
				}
			}));
		}

		protected void PlayClocheCloseSE(int count, bool isRoulette)
		{
			if(!isRoulette)
			{
				SyAudio.PlaySE("SE_012");
			}
			else
			{
				string soundIndex = "SE_{0}";
				int baseNum = 30;
				// Uses the same numbering as the mock close: the base is 30 plus the count,
				// zero-padded to three digits.
				string sound = string.Format(soundIndex, (baseNum + count).ToString("000"));
				SyAudio.PlaySE(sound);
			}
		}

		/// <summary>
		/// 表示を減らす前に表示を減らす
		/// </summary>
		public void SetConsumeFood()
		{
			// Call this before the table values change so the counter animates from the earlier
			// count.
			foodNum = container.Table.num;
			consumeNum = container.Table.consume_num;
		}

		public void SetTimeEvent(float time, AnimationCallback callback)
		{
			timeEvent.Add(new TimeEvent(time, callback));
		}

		private void Show()
		{
			texture.color = new Vector4(1, 1, 1, 1);
		}

		private void Hide()
		{
			texture.color = new Vector4(1, 1, 1, 0);
		}
		private void FadeIn()
		{
			widgets.RemoveAll(widget => widget == null);
			foreach(UIWidget widget in widgets)
			{
				HOTween.To(widget, feadinDulation, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
			}
		}
		private void FadeOut()
		{
			widgets.RemoveAll(widget => widget == null);
			foreach(UIWidget widget in widgets)
			{
				HOTween.To(widget, feadinDulation, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
			}
		}
		public Table GetTable() { return container.Table; }

		public void ChangeNumber()
		{
			if(collider != null) collider.enabled = false;
			number.SetAnimationSpeed(NumberView.AnimationSpeed.fast);
			// Counts down from foodNum to the smaller of foodNum and consumeNum; for example,
			// foodNum 5 and consumeNum 3 give Play(5, 3).
			number.Play(foodNum, foodNum < consumeNum ? foodNum : consumeNum);
			number.OnFinish += () => 
			{
				HOTween.To(number.transform.parent.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1,1,1)));
			};
			// The counter's parent pops to 1.3 scale over 0.1 seconds, and the OnFinish handler
			// scales it back to 1.
			HOTween.To(number.transform.parent.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.3f,1.3f,1.3f)));
		}

		public IEnumerator MoveFood(GameObject target)
		{
			var hold = target.GetComponent<HoldingFoodsView>();
			// A copy of the food sprite flies to the target over 0.7 seconds, shrinking to 0.75,
			// and is then handed to HoldingFoodsView. The coroutine waits at each frame end until
			// that hand-off, so callers can yield on it.
			GameObject obj = NGUITools.AddChild(this.gameObject, sprite.gameObject);
			var isFinish = false;
			container.PlaySteam();

			HOTween.To(obj.transform, 0.7f, new TweenParms()
			                          .Prop("position", target.gameObject.transform.position)
			                          .Ease(EaseType.EaseOutExpo)
			                          .Prop("localScale", new Vector3(0.75f, 0.75f, 1))
			                          .OnComplete(() => {
				hold.Add(obj);
				isFinish = true;
			}));
			while(!isFinish)
				yield return new WaitForEndOfFrame();
		}

		public void HideCloche()
		{
			if(container != null)	container.PlaySteam();
			cloche.SetActive(false);
			NGUITools.Destroy(cloche);
			// Reveals the food at full opacity after removing the cloche, without creating an open
			// cloche.
			HOTween.To(sprite, feadinDulation, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
		}
	}
}
