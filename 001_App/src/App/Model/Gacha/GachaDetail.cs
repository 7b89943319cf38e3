/*
 * Holds one gacha's schedule, pricing and draw count, and turns them into availability checks, a
 * purchase currency and localized button and price labels. The time checks compare DateTime.Now
 * against two windows: open/close and start/end. The isForceActive flag can only be set in debug
 * builds, and it overrides both windows. The price depends on isFirst, which picks firstCoin or
 * nowCoin. The purchase currency depends first on whether the first draw is free, then on whether
 * the user holds consumable 2.
 */
using System;

namespace App.Model.Gacha
{
    public class GachaDetail : ModelBase
    {
        private const string GACHA_LABEL_DEFAULT  = "GachaTop_Button_Label_Default";
        private const string GACHA_LABEL_RETRY    = "GachaTop_Button_Label_Retry";
        private const string GACHA_LABEL_NOT_STARTED  = "GachaTop_Button_Label_Nostart";
        private const string GACHA_LABEL_ENDED    = "GachaTop_Button_Label_Ended";
		private const string PRICE_LABEL_FIRST = "GachaTop_Price_Label_First";
		private const string PRICE_LABEL_FIRST_FREE = "GachaTop_Price_Label_First_Free";
		private const string PRICE_LABEL_DEFAULT = "GachaTop_Price_Label_Default";
         // kind値
        private const string TYPE_NORMAL = "normal";
        private const string TYPE_LUCKY = "lucky";


        public int       id         ;
        public DateTime open        ;
        public DateTime start       ;
        public DateTime end         ;
        public DateTime close       ;
        public bool      isNew      ;
        public bool      isFirst    ;
		public int       coin       ;
		public int       firstCoin  ;
		public int       nowCoin    ;
		public int       ticket     ;
        public string    title      ;
        public string    description;
        public string    thumbnailImage;
        public string    normalImage;
        public string    type    ;
        public int       lotCount   ;

        public bool canUseTicket ;
        protected bool isForceActive   ;

        /// <summary>
        /// True while now lies in [open, close), so the close instant itself counts as closed. When
        /// force-active, it returns true without reading the clock.
        /// </summary>
        public bool isOpen() {
            if (this.isForceActive) {
                return true;
            }
            DateTime now = DateTime.Now;
            return (now >= this.open && now < this.close);
        }

       /// <summary>
       /// Uses the separate [start, end) window, so a gacha can be open yet not in session, for
       /// example after open but before start.
       /// </summary>
       public bool isInSession()
        {
            if (this.isForceActive) {
                return true;
            }
          
            DateTime now = System.DateTime.Now;
            return (now >= this.start && now < this.end);
        }

        /// <summary>
        /// When force-active, this reports not ended, which matches isOpen and isInSession both
        /// returning true.
        /// </summary>
        public bool isEnded() {
            if (this.isForceActive) {
                return false;
            }
            DateTime now = System.DateTime.Now;
            return (now >= this.end);
        }

       /// <summary>
       /// Only checks that firstCoin is zero; callers pair it with isFirst, as GetBuyType does.
       /// </summary>
       public bool isFirstFree ()
        {
            return this.firstCoin == 0;
        }

        public bool hasNormalImage() {
            return (this.normalImage != null && this.normalImage.Length > 0);
        }

        public bool hasThumbnailImage() {
            return (this.thumbnailImage != null && this.thumbnailImage.Length > 0);
        }

       /// <summary>
       /// Compares against getPrice, so the first-time price applies while isFirst is set.
       /// </summary>
       public bool hasEnoughDiamond()
        {
            return Global.UserService.OwnUser.diamond >= this.getPrice();
        }

        public int getPrice() {
            if (this.isFirst) {
                return this.firstCoin;
            } else {
                return this.nowCoin;
            }
        }

		/// <summary>
		/// Order matters: a free first draw returns "diamond" even when tickets are held. Otherwise
		/// any held consumable 2 is spent before diamonds. Only Has() is checked here, not the
		/// count against lotCount.
		/// </summary>
		public string GetBuyType()
		{
            //初回かつ価格が0ならダイヤ
            if (isFirst && isFirstFree())
            {
                return "diamond";
            }
            UserConsume userConsume = Global.UserConsumeService.GetUserConsume(2);
            //持ってたら最初にチケットが消費される
            if (userConsume != null && userConsume.Has())
            {
                return "ticket";
            }
            return "diamond";
        }

        /// <summary>
        /// ダイヤで購入するかどうか
        /// </summary>
        public bool IsBuyDiamond()
        {
            return GetBuyType() == "diamond";
        }

        /// <summary>
        /// 複数連か？
        /// </summary>
        public bool isMultiple()
        {
            return lotCount > 1;
        }

        /// <summary>
        /// Needs at least lotCount units; for example, lotCount 10 with num 9 returns false.
        /// </summary>
        public bool HasTicket()
        {
            if (Global.UserConsumeService.GetUserConsume(2) ==null)
            {
                return false;
            }
            return this.lotCount <= Global.UserConsumeService.GetUserConsume(2).num;
        }

        public bool HasRareTicket()
        {
            if (Global.UserConsumeService.GetUserConsume(7) == null)
            {
                return false;
            }
            return this.lotCount <= Global.UserConsumeService.GetUserConsume(7).num;
        }

        /// <summary>
        /// Checked in priority order: ended, not yet in session (start is shown as month/day
        /// without leading zeros, e.g. 3/5), retry, then default. Force-active skips the first two.
        /// </summary>
        public string getGachaLabel(bool isRetry = false) {
            string label = string.Empty;
            if (this.isEnded()) {
                label = Localization.Localize(GACHA_LABEL_ENDED);
            } else if (!this.isInSession()) {
                label = string.Format(Localization.Localize(GACHA_LABEL_NOT_STARTED), this.start.ToString("M/d"));
            } else if (isRetry) {
                label = Localization.Localize(GACHA_LABEL_RETRY);
            } else{
                label = Localization.Localize(GACHA_LABEL_DEFAULT);
            }
            return label;
        }

		/// <summary>
		/// A free first draw shows the free label with no number. A paid first draw formats
		/// firstCoin, and every later draw formats nowCoin.
		/// </summary>
		public string getPriceLabel()
		{
			if (this.isFirst) {
                if (isFirstFree())
                {
                    return Localization.Localize("GachaTop_Price_Label_First_Free");
                }
                else
                {
                    return string.Format(Localization.Localize(PRICE_LABEL_FIRST), this.firstCoin.ToString());
                }
			} else {
				return string.Format(Localization.Localize(PRICE_LABEL_DEFAULT), this.nowCoin.ToString());
			}
		}

		public string getTicketLabel()
		{
			return this.lotCount.ToString();
		}

        /// <summary>
        /// Ignored outside debug builds, so release builds always use the real time windows.
        /// </summary>
        public void SetForceActive(bool activate) {
            if(!UnityEngine.Debug.isDebugBuild) {
                return;
            }
            this.isForceActive = activate;
        }

        public bool isLucky() {
            return this.type == TYPE_LUCKY;
        }
    }
}
