/*
 * Tells a short tap from a press-and-hold. Releasing within 0.3 seconds without dragging sends the
 * click event to target. Holding for delay seconds spawns the animation prefab and, once its
 * Destroyer reports done, sends the delay event. FixedUpdate counts the hold time, OnPress starts
 * and ends each press and resets the shared state through Init, and a large collider blocks other
 * taps while the button is held.
 */
using UnityEngine;
using System.Collections;
using App.View.Audio;

namespace App.View.Common.Button
{
	public class DelayEventButton : ButtonBase
	{
		[SerializeField] protected GameObject target;
		[SerializeField] protected Destroyer animationPrefab;
		[SerializeField] protected Vector3 animationPosition = new Vector3(0f, 60f, 0f);
		
		/// <summary>
		/// Name of the event to send.
		/// </summary>
		[SerializeField] protected string clickEventName = "OnClickEvent";
		[SerializeField] protected string delayEventName = "OnDelayEvent";
		
		/// <summary>
		/// 遅延イベント発火までの時間（秒）
		/// </summary>
		[SerializeField] protected float delay;
		
		/// <summary>
		/// アニメーション継続時間（秒）
		/// </summary>
		[SerializeField] protected float duration;
		
		public bool isPlayClickSE = true;
		public bool isPlayDelaySE = true;
		
		private bool isAnimationStarted;
		private bool isDelayEventDone;
		private bool isPressed;
		private bool isDragged;
		private bool isHoldAnimation = true;
		private float pressedTime;
		
		private Destroyer cacheDestroyer;
		private BoxCollider tapCollider;

		public override void Awake ()
		{
			base.Awake ();

			if (target == null) {
				target = gameObject;
			}
			
			Init();
		}
		
		public void HoldAnimationActive(bool active){
			isHoldAnimation = active;
		}
		
		private void Init()
		{
			isAnimationStarted = false;
			isDelayEventDone = false;
			isDragged = false;
			pressedTime = 0f;
			cacheDestroyer = null;
		}
		
		/// <summary>
		/// When the button is disabled, a release still turns the blocker off, so taps are not left
		/// blocked.
		/// </summary>
		private void OnPress(bool isDown){

			if(!IsEnabled()){

				if(!isDown){
					UnblockTap();
				}
				return;
			}
			
			this.isPressed = isDown;

			if (isDown == false)
			{
				StopCoroutine("StartAnimation");

				if (cacheDestroyer != null)
				{
					cacheDestroyer.Destroy();
				}

				// With delay 1.0, a release at 0.2 s sends the click and a release at 0.5 s sends
				// nothing. A hold that outlasts the animation has already sent the delay event, so
				// no click follows it.
				if (isDelayEventDone == false && isDragged == false && pressedTime <= 0.3f)
				{
					ClickEvent();
				}

				Init();
				UnblockTap();
			}
			else
			{
				BlockTap();
			}
		}
		
		private void OnDrag(Vector2 delta)
		{
			isDragged = true;
		}
		
		private void OnDisable ()
		{
			if (tapCollider) Destroy(tapCollider.gameObject);
		}
		
		/// <summary>
		/// Inside FixedUpdate, Time.deltaTime returns the fixed time step, so the hold time grows
		/// by one step per physics tick.
		/// </summary>
		private void FixedUpdate()
		{
			if (isPressed) {
				pressedTime += Time.deltaTime;

				if (isAnimationStarted == false && pressedTime >= delay)
				{
					// when reach delayTime, start animation
					isAnimationStarted = true;
					StartCoroutine("StartAnimation");
				}

			}
		}
		
		private IEnumerator StartAnimation()
		{
			// With hold animation off, or with no prefab set, the delay event is never sent.
			if(isHoldAnimation == false)
				yield break;
			
			if (animationPrefab != null)
			{
				GameObject go = NGUITools.AddChild (target, animationPrefab.gameObject);
				go.transform.localPosition = animationPosition;
				go.SetActive(true);
				cacheDestroyer = go.GetComponent<Destroyer>();

				// Dragging during the animation cancels it without sending the delay event; a
				// release stops this coroutine before it reaches DelayEvent.
				while(cacheDestroyer.isDestroy == false)
				{
					if (isDragged)
					{
						cacheDestroyer.Destroy();
						yield break;
					}
					yield return 0;
				}
			}
			else
			{
				yield break;
			}

			DelayEvent();
		}
		
		protected virtual void ClickEvent()
		{
			if(isPlayClickSE){
				PlaySubmitSE.Play();
			}
			target.SendMessage(clickEventName);
		}

		protected virtual void DelayEvent()
		{
			if(isPlayDelaySE){
				PlaySubmitSE.Play();
			}
			target.SendMessage(delayEventName);
			isDelayEventDone = true;
		}
		
		private void BlockTap()
		{
			GetTapCollider().enabled = true;
		}

		private void UnblockTap()
		{
			GetTapCollider().enabled = false;
		}

		/// <summary>
		/// Built on first use as a child holding a depth-100 UITexture and a disabled 1600 by 2400
		/// collider. OnDisable destroys it, so a later press builds a new one.
		/// </summary>
		private BoxCollider GetTapCollider()
		{
			if (tapCollider == null)
			{
				GameObject go = new GameObject();
				go.name = "TapBlock";
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				
				UITexture tex = go.AddComponent<UITexture>();
				tex.depth = 100;
				
				tapCollider = go.AddComponent<BoxCollider>();
				tapCollider.size = new Vector3(1600f, 2400f, 0f);

				tapCollider.enabled = false;
			}
			
			return tapCollider;
		}
	}
}
