/*
 * Shows a remaining-time panel for limited ShopItems and hides it for any other item or null. Show
 * fixes the status from IsInSession and draws the term label. While the item is in session, a
 * countdown starts from GetRemainSec, and each timer callback redraws the label, switching to the
 * expired text once the timer reports finished.
 */
using UnityEngine;
using App.Controller;
using App.Model.Shop;

namespace App.View.Shop {
	public class ShopLimitedInfoView: ViewBase {
		protected enum Status {
			InSession,
			Expired,
		}

		protected Status status;
	
		[SerializeField]
		protected ShopLimitedRemainTimer timer;
		[SerializeField]
		protected GameObject contents;
		
		protected ShopItem shopItem;
	
		public void UpdateWidget(ShopItem item){
			shopItem = item;
			if(shopItem != null && shopItem.isLimited){
				Show();
			}
			else{
				Hide();
			}
		}
	
		/// <summary>
		/// Needs a bound item; UpdateWidget calls it only for limited items.
		/// </summary>
		public void Show(){
			status = shopItem.IsInSession() ? Status.InSession : Status.Expired;
			contents.SetActive(true);
			DrawTermLabel();
		}

		public void Hide(){
			timer.Stop();
			contents.SetActive(false);
		}
		private void DrawTermLabel(){
			if (shopItem == null || !shopItem.isLimited)
			{
				return;
			}
			timer.Init ();
			if (status == Status.InSession) {
				timer.TermSession ();
				StartTimer (shopItem.GetRemainSec ());
			} else {
				timer.TermFinish ();
			}
		}	
		
		/// <summary>
		/// Stops the current countdown before re-initialising it with the new number of seconds.
		/// </summary>
		private void StartTimer(int time)
		{
			timer.Stop ();
			timer.Initialize(time);
			timer.PlayCallback(OnChangeTerm);
		}
		
		/// <summary>
		/// Timer callback; while still in session, DrawTermLabel restarts the countdown from the
		/// item's current remaining seconds.
		/// </summary>
		private void OnChangeTerm()
		{
			if (timer.IsFinished())
			{
				status = Status.Expired;
			}
			DrawTermLabel ();
		}
	}
}
