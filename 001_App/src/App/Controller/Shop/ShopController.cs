/*
 * Loads the shop home scene. It shows the fever indicator when gacha fever data exists and its
 * check passes, requests the shop home data, and publishes the navi avatar, the line and the
 * limited, event and new flags for the avatar, gacha and interior sections before one Notify. If
 * the request yields no ShopHome, it stops before publishing and before setting up the timer. When
 * the fever timer finishes, it hides the fever view.
 */
using System.Collections;

using UnityEngine;

using App.Service;
using App.View.Fever;

namespace App.Controller.Shop
{
	public class ShopController : SceneController
	{
        ShopService shopService;

		/// <summary>
		/// フィーバー中表示.
		/// </summary>
		[SerializeField]
		protected GameObject feverView;
		[SerializeField]
		protected FeverRemainTimer feverRemainTimer;

        /// <summary>
        /// 初期化.
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
		{
			// フィーバー中表示.
			if (Global.GachaFeverService.FeverInfo != null) {
				this.feverView.SetActive(Global.GachaFeverService.FeverInfo.FeverCheck());
			} else {
				this.feverView.SetActive(false);
			}

            this.shopService = new ShopService();
            // A failed request leaves ShopHome null, and the check below relies on that.
            yield return StartCoroutine(this.shopService.RequestHome());

            if (this.shopService.ShopHome == null)
            {
                yield break;
            }
            
            // View 側に依存して NaviAvatar を渡している(つらい。。)
            this.Dispatcher.Set("NaviAvatar", this.shopService.ShopHome.naviAvatar);
            this.Dispatcher.Set("AvatarLine", this.shopService.ShopHome.GetLine());
    

          this.dispatcher.Set("ShopHome", this.shopService.ShopHome);
            this.Dispatcher.Set("IsLimitedAvatar", this.shopService.ShopHome.avatar.isLimited);
            this.Dispatcher.Set("IsEventAvatar", this.shopService.ShopHome.avatar.isEvent);
            this.Dispatcher.Set("IsNewAvatar", this.shopService.ShopHome.avatar.isNew);
            this.Dispatcher.Set("IsLimitedGacha", this.shopService.ShopHome.gacha.isLimited);
            this.Dispatcher.Set("IsEventGacha", this.shopService.ShopHome.gacha.isEvent);
            this.Dispatcher.Set("IsNewGacha", this.shopService.ShopHome.gacha.isNew);
            this.Dispatcher.Set("IsLimitedInterior", this.shopService.ShopHome.interior.isLimited);
            this.Dispatcher.Set("IsEventInterior", this.shopService.ShopHome.interior.isEvent);
            this.Dispatcher.Set("IsNewInterior", this.shopService.ShopHome.interior.isNew);

            this.Dispatcher.Notify();

			// Both the timer and the view are null-checked, because either may be unassigned or
			// destroyed by the time the timer finishes.
			if (this.feverRemainTimer != null) {
				this.feverRemainTimer.finishCallback = () => {
					if (this.feverView != null) {
						this.feverView.SetActive(false);
					}
				};
			}
        }
	}
}
