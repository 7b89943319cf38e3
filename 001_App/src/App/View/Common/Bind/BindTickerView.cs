/*
 * Shows the bound list as a ticker: one item sits at center, and every wait seconds it slides to
 * moveTo while the next item slides in from the opposite side. UpdateView rebuilds the child items
 * and starts TickerRoutine, which reads the shared index, count and tickerList. The tween
 * callbacks set completion flags, and the routine polls them each frame before starting the next
 * slide.
 */
using UnityEngine;
using App.Model;
using System.Collections.Generic;
using System.Collections;
using App.View.Common.Bind;
using Holoville.HOTween;

namespace App.View.Common.Bind
{
	public class BindTickerView : BindSingleView
	{
		public float wait = 3.0f;
		public float duration = 3.0f;
		
		public Vector3 center;
		public Vector3 moveTo;
		
		public GameObject tickerPrefab;
		
		protected bool isPlay;
		protected int count;
		protected int index;
		protected List<ModelBase> cacheModels;
		protected List<GameObject> tickerList;

		public override void Awake ()
		{
			base.Awake ();
			ClearChild ();
		}
		
		public override void UpdateView ()
		{
			IList models = GetByPath (BindPath) as IList;
			if(models == cacheModels)
				return;
			
			ClearChild ();
			index = 0;
			count = ( models ).Count;
			tickerList = new List<GameObject>();
			for (int i = 0; i < count; i++)
			{
				GameObject go = NGUITools.AddChild (gameObject, tickerPrefab);
				// Only the first item starts visible at center; the rest wait at the hide
				// position.
				if(i == 0)
					go.transform.localPosition = center;
				else
					go.transform.localPosition = HidePosition();
				ListViewBase item = go.GetComponent<ListViewBase> ();
				item.UpdateWidget (models[i] as ModelBase);
				tickerList.Add(go);
			}
			// isPlay stays true while the routine runs, so a new list reuses the running coroutine,
			// which starts again from the first item.
			if(!isPlay)
				StartCoroutine("TickerRoutine");
		}
		
		protected IEnumerator TickerRoutine()
		{
			isPlay = true;
			// With no items the routine ends and clears isPlay, so a later list starts ticking.
			if(count <= 0)
			{
				isPlay = false;
				yield break;
			}
			
			bool current_complete = true;
			bool next_complete = true;
			GameObject current, next;
			// A new slide starts only after both tweens from the previous slide have reported
			// completion.
			while(true)
			{
				if(current_complete)
				{
					if(next_complete)
					{
						current_complete =false;
						next_complete = false;
						
						yield return new WaitForSeconds(wait);
						if(count <= 0)
						{
							isPlay = false;
							yield break;
						}
						
						current = tickerList[index];
						HOTween.To(current.transform, duration, new TweenParms()
						           .Prop("localPosition", moveTo)
						           .Ease(EaseType.Linear)
						           .OnComplete(delegate(){
							// The outgoing item goes back to the hide position and is deactivated,
							// ready to slide in again on a later turn.
							current.transform.localPosition = HidePosition();
							current.SetActive(false);
							current_complete = true;
						}));
						
						next = tickerList[NextIndex()];
						next.SetActive(true);
						HOTween.To(next.transform, duration, new TweenParms()
						            .Prop("localPosition", center)
						            .Ease(EaseType.Linear)
						           .OnComplete(delegate(){
							next_complete = true;
						}));
						
						// With count 3, index goes 0, 1, 2 and then back to 0, matching NextIndex.
						if(index+1 < count)
							index++;
						else
							index=0;
					}
				}
				yield return 0;
			}
		}
		
		protected int NextIndex()
		{
			if(index+1 < count)
				return index+1;
			else
				return 0;
		}
		
		/// <summary>
		/// Mirrors moveTo around center: center (0,0,0) and moveTo (-300,0,0) give (300,0), where
		/// items wait before sliding in.
		/// </summary>
		protected Vector2 HidePosition()
		{
			return (Vector2)(moveTo * -1 + center);
		}
	}
}
