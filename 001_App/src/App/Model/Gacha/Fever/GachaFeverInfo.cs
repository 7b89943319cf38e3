/*
 * Tracks a gacha fever with two windows, all compared against local DateTime.Now. The session runs
 * from startDate to endDate, and the fever runs until limitDate. FeverCheck combines these checks
 * for the target gacha, and startFever and endLimitDate move limitDate. Debug-only setters can
 * force every check true or cut the fever to twenty seconds.
 */
using System;

namespace App.Model.Gacha.Fever
{
    public class GachaFeverInfo : ModelBase
    {
        public int       feverId;
        public int       targetGachaId;
        public int       feverTime;
        public int       ajustTime;
        public string    description;
        public bool      isTargetUser;
        public DateTime  limitDate;
        public DateTime  startDate;
        public DateTime  endDate;
        public bool      showFeverAnime;
        protected bool   isForceActive = false;
		public bool      FeverRemineOneRightFinished = false;
        public bool      isDebuglimitDateNearness = false;

        //
        // 開催期間内かどうか
        //
		public bool isInSession() {
			// Forced activation short-circuits every check. It is set only through SetForceActive,
			// which does nothing outside debug builds.
			if (isForceActive) {
				return true;
			}
            DateTime date = DateTime.Now;
            // Start is inclusive and end is exclusive, so at exactly endDate this is false and
            // isEnded is true.
            return ( date >= startDate && date < endDate );    
        }

        //
        // 終了かどうか
        //
        public bool isEnded()
        {
			if (isForceActive) {
				return false;
			}
            DateTime date = DateTime.Now;
            return ( date >= endDate );      
        }

        //
        // フィーバー中かどうか
        //
		public bool isFever() {
			if (isForceActive) {
				return true;
			}
            DateTime date = DateTime.Now;
            // Includes limitDate itself; endLimitDate moves it one second into the past to make
            // this false.
            return ( date <= limitDate );     
        }

        //
        // フィーバーチェック
        //
        public bool FeverCheck() {
			if (isForceActive) {
				return true;
			}
            // A zero target id fails the check before any date test runs.
            if ( targetGachaId == 0 ) { return false; }
            if ( isInSession() && !isEnded() && isFever() ) {
                return true;
            }
            return false;
        }
        public bool FeverCheck(int gachaId) {
            if ( FeverCheck() && gachaId == targetGachaId ) { return true; }
            return false;
        }

        //
        // フィーバー残り時間
        //
        public TimeSpan getRestFeverTime()
        {
            DateTime date = DateTime.Now;
            TimeSpan spa  = limitDate - date;
            TimeSpan st   = TimeSpan.FromSeconds( feverTime );
            // Returns the smaller of the time left until limitDate and feverTime seconds: 300 s
            // left with feverTime 120 gives 120. Once limitDate has passed, the result is
            // negative.
            return ( spa > st ) ? st : spa;
        }

        //
        // フィーバー開始
        //
        public bool startFever(DateTime limit_date)
        {
            // Refuses to restart while a fever is running. Otherwise it sets the new limit and
            // raises the animation flag, which endFeverAnime clears.
            if ( isFever() ) { return false; }
            limitDate      = limit_date;
            showFeverAnime = true;
            return true;
        }

        //
        // フィーバー開始演出終了
        //
        public void endFeverAnime()
        {
            showFeverAnime = false;
        }
        //
        // フィーバー時間終了
        //
        public  void  endLimitDate()
        {
            limitDate = DateTime.Now.AddSeconds(-1);
        }
        //
        // フィーバー時間をテストで手動で起動できるように
        //
		public void SetForceActive(bool activate) {
			if (!UnityEngine.Debug.isDebugBuild) { return; }
			isForceActive = activate;
		}
		public void SetLimitDateNearness() {
			if (!UnityEngine.Debug.isDebugBuild) { return; }
            limitDate = DateTime.Now.AddSeconds(20);
            feverTime = 20;
            isDebuglimitDateNearness = true;
		}
		public void RemoveLimitDateNearness() {
			if (!UnityEngine.Debug.isDebugBuild) { return; }
            isDebuglimitDateNearness = false;
		}

    }
}
