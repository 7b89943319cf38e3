/*
 * Lets the player drag the room sideways and, on release, reports a long enough drag to the
 * controller as a flick, then snaps back to zero. OnDrag and OnPress are NGUI input messages, and
 * x keeps the total drag so the view only follows while that total stays within size.x either way.
 */
using App.Controller;
using App.Controller.Floor;

using Sy.Util;
using UnityEngine;

namespace App.View.Floor
{
	/// <summary>
	/// フリックビュー,room全域
	/// </summary>
	public class FlickView : ViewBase
	{
		#region property
		[SerializeField]
		protected float flickThreshold = 30.0f;
		[SerializeField]
		protected Vector2 distanceClmp = new Vector2(30f, 100);
		[SerializeField]
		protected Vector2 size;
		float x;
		#endregion
		
		#region delegate
		#endregion
		
		#region override ViewBase
		/// <summary>
		/// updateView
		/// </summary>
		public override void UpdateView ()
		{
		}
		#endregion
		
		#region define
		
		/// <summary>
		/// ドラッグ入力
		/// </summary>
		/// <param name="delta">Delta.</param>
		void OnDrag(Vector2 delta){
			x += delta.x;
			// With size.x 100 and x at 90, a delta of 20 makes x 110, so that whole delta is not
			// applied and the view does not move.
			if(x >= size.x * -1 && x <= size.x) 
				transform.localPosition += new Vector3(delta.x, 0, 0);
		}
		
		/// <summary>
		/// ドラッグを話した時
		/// </summary>
		/// <param name="isDown">If set to <c>true</c> is down.</param>
		void OnPress(bool isDown){

			if(isDown)
				return;

			if(Mathf.Abs(transform.localPosition.x) >= flickThreshold){
				var cntrl = GetController();
				if(cntrl is FloorRouletteController){
					var rouc = GetController() as FloorRouletteController;
					rouc.StartRoulette(transform.localPosition.x);
				}else {
					cntrl.SendMessage("OnFlick" , transform.localPosition.x);
				}
			}

			x = 0;
			transform.localPosition = new Vector3(0, transform.localPosition.y);
		}
		
		#endregion
		
		#region event/define
		#endregion
		
	}
}
