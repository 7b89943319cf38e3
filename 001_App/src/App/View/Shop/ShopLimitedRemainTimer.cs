/*
 * Countdown for the limited-item panel: the session and finished states set localized labels, each
 * timer update redraws the remaining time, and finishing adds no extra step.
 */
using UnityEngine;
using App.View.Common;
using App.Util;

namespace App.View.Shop {
	public class ShopLimitedRemainTimer : RemainTimerBase {
		public void TermSession()
		{
			TermSession(Localization.instance.Get("ShopScene_LimitedInfo_Label_Timer"));
		}
		public void TermFinish()
		{
			TermFinish(Localization.instance.Get("ShopScene_LimitedInfo_Label_Timer_Expired"));
		}
		
		protected override void UpdateTimer(Timer timer) {
			DrawRemainLabel(timer.remainTime);
		}
		
		protected override void FinishTimer() {
		}
	}
}
