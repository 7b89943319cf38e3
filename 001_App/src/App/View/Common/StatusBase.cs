/*
 * Abstract base for a tappable status view. Subclasses answer the hook questions (CanUnlock,
 * HasFood, IsFirstLevelupEnable, IsFirstExpandEnable) and fill in the click and delay steps. The
 * base shows the unlock icon, a level-up alert and a finger guide, the last two created from
 * prefabs on first use and then reused. It also fades the view in, or out before destroying it,
 * runs a progress timer, and opens unlock and time-short popups whose results return through the
 * OnXxxCompleted hooks.
 */
using UnityEngine;
using Global = App.Global;
using App.Model;
using App.Model.Common;
using App.Controller;
using App.Util;
using App.View.Common.Button;

namespace App.View.Common
{
    [RequireComponent (typeof(DelayEventButton))]
    public abstract class StatusBase : ViewBase
    {
        // -------------------------------------------------- //
        //
        // Constant
        //
        // -------------------------------------------------- //
        const int lowestLevelForNavigation = 20;
        // -------------------------------------------------- //
        //
        // Variables
        //
        // -------------------------------------------------- //

        [SerializeField]
        protected UnlockPopupDialogController unlockPopup;

        [SerializeField]
        protected TimeShortPopupDialogController timeShortPopup;

        [SerializeField]
        protected FadeAnimation fadeAnimation;

        [SerializeField]
        protected ProgressTimer timer;

        // UnlockIcon
        [SerializeField]
        protected GameObject unlockIcon;

        // CookingFactry 料理がおいしくなるよアニメーション
        [SerializeField]
        protected GameObject kfLevelupAlert;
        /// <summary>
        /// Instance made from kfLevelupAlert on first use; later calls toggle this same object.
        /// </summary>
        protected GameObject kfLevelupAlertCache;

        public GameObject changeStatusAnimation;

        [SerializeField]
        string showDirectiveTutorialMethod;

        [SerializeField]
        protected GameObject finger;
        /// <summary>
        /// Instance made from finger on first use; later calls only toggle it.
        /// </summary>
        protected GameObject fingerCache;

        /// <summary>
        /// Returned by the default IsTouchEnabled, so setting it false blocks both click and delay
        /// handling.
        /// </summary>
        protected bool isTouchEnabled = true;


        //-------------------------------------------------- //
        //
        // Abstract Method
        //
        // -------------------------------------------------- //

        public abstract void Initialize(ModelBase model);


        // -------------------------------------------------- //
        //
        // Method
        //
        // -------------------------------------------------- //

        /// <summary>
        /// 描画する
        /// </summary>
        public virtual void Draw()
        {
        }

        /// <summary>
        /// 表示する
        /// </summary>
        public void ChangeEnable()
        {
            if (fadeAnimation == null) {
                return;
            }

            fadeAnimation.Play(FadeAnimation.FadeType.IN, 0.5f, 0f);
        }

        /// <summary>
        /// 非表示にする
        /// </summary>
        public void ChangeDisable()
        {
            // An inactive object cannot play the fade, so it is destroyed immediately.
            if (!gameObject.activeSelf)
            {
                Destroy(gameObject);
                return;
            }

            // Needs a BoxCollider on this object. Disabling it stops taps during the 0.5 s
            // fade-out before the object is destroyed.
            GetComponent<BoxCollider>().enabled = false;

            if (fadeAnimation != null)
            {
                fadeAnimation.PlayCallback(() =>
                {
                    Destroy(gameObject);
                }, FadeAnimation.FadeType.OUT, 0.5f, 0f);
                return;
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// ユーザがステータスを解禁できるか
        /// </summary>
        /// <returns><c>true</c>, if unlock was caned, <c>false</c> otherwise.</returns>
        protected virtual bool CanUnlock()
        {
            return false;
        }

        protected virtual bool HasFood()
        {
            return false;
        }

        /// <summary>
        /// 初回レベルアップの料理おいしくなるよ警告を出すか
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsFirstLevelupEnable()
        {
            return false;
        }
        
        /// <summary>
        /// 初回Exp獲得の料理おいしくなるよ警告を出すか
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsFirstExpandEnable()
        {
            return false;
        }

        /// <summary>
        /// アンロックアニメーション・表示のまとめ.
        /// </summary>
        protected void ActiveUnlockAnimations(bool active)
        {
            ActiveUnlockIcon(active);
            // The alert is toggled only for users below level 20. At 20 or above it is left in
            // whatever state it already had.
            if (Global.UserService.OwnUser.level < lowestLevelForNavigation) {
                ActiveKfLevelupAlert(active);
            }
        }

        /// <summary>
        /// UnlockIcon表示
        /// </summary>
        /// <param name="active"></param>
        protected void ActiveUnlockIcon(bool active)
        {
            if (unlockIcon == null)
            {
                return;
            }

            // When CanUnlock is false the icon is hidden but the finger is not touched.
            if (CanUnlock())
            {
                unlockIcon.SetActive(active);

                if (IsFirstExpandEnable())
                {
                   ActiveFinger(active);
                }
            }
            else
            {
                unlockIcon.SetActive(false);
            }
        }

        /// <summary>
        /// 料理がおいしくなるよアニメーション表示
        /// </summary> 
        /// <param name="active"></param>
        protected virtual void ActiveKfLevelupAlert(bool active)
        {
            if (kfLevelupAlert == null)
            {
                return;
            }

            // 存在しない場合生成
            if (kfLevelupAlertCache == null)
            {
                
                // Placed 65 units below this view's origin.
                kfLevelupAlertCache = NGUITools.AddChild(gameObject, kfLevelupAlert);
                kfLevelupAlertCache.transform.localPosition = new Vector3(0,-65,0);
            }

            if (CanUnlock())
            {
                kfLevelupAlertCache.SetActive(active);
                
                // Effect再生完了後非表示タイミング
                if (active && IsFirstLevelupEnable())
                {
                    ToggleFadeAnimation toggleFade = kfLevelupAlertCache.GetComponent<ToggleFadeAnimation>();
                    if (HasFood())
                    {
                        toggleFade.UpdateHideWait(1.5f);
                    }
                    else
                    {
                        FadeAnimation fade = kfLevelupAlertCache.GetComponent<FadeAnimation>();
                        var widgets = kfLevelupAlertCache.GetComponentsInChildren<UIWidget>();
                        fade.Reset();
                        fade.enabled = false;
                        toggleFade.enabled = false;

                        foreach (var widget in widgets)
                        {
                            widget.alpha = 255;
                        }
                    }
                }
            }
            else
            {
                // The cached alert was still created above, so it exists even when it is hidden
                // here.
                kfLevelupAlertCache.SetActive(false);
            }
        }
        
        /// <summary>
        /// 指表示
        /// </summary>
        /// <param name="active"></param>
        protected void ActiveFinger(bool active)
        {
            if (finger == null)
            {
                return;
            }
            
            // 存在しない場合生成
            if (fingerCache == null)
            {
                fingerCache = NGUITools.AddChild(gameObject, finger);
                // Placed 80 units above this view's origin.
                fingerCache.transform.localPosition = new Vector3(0,80,0);
            }
            
            fingerCache.SetActive(active);
        }
        
        // ReSharper disable once UnusedMember.Local
        void OnClickEvent()
        {
            // Each handler runs its Pre, main and Post hooks in that order, and only when
            // IsTouchEnabled is true.
            if (IsTouchEnabled())
            {
                PreClickEvent();
                ClickEvent();
                PostClickEvent();
            }
        }


        // ReSharper disable once UnusedMember.Local
        void OnDelayEvent()
        {
            if (IsTouchEnabled())
            {
                PreDelayEvent();
                DelayEvent();
                PostDelayEvent();
            }
        }

        protected void StartTimer(int time, int remainTime)
        {
            // A running timer is never restarted. OnTimerCompleted is called when it finishes.
            if (timer == null || timer.IsPlaying()) return;

            timer.Initialize(time, remainTime);
            timer.PlayCallback(OnTimerCompleted);
        }

        protected void LoadUnlockPopup(Unlock unlock)
        {
            // Popup.Unlock may return null. The offset of 50 up is applied only to a created
            // popup.
            GameObject popup = Popup.Unlock(gameObject, unlockPopup, unlock, OnUnlockCompleted);
            if (popup != null)
            {
                popup.transform.localPosition = new Vector3(0, 50, 0);
            }
        }

        protected void LoadTimeShortPopup(int id)
        {
            // Reads the current value from timer, so timer must be assigned here, unlike in
            // StartTimer.
            GameObject popup = Popup.TimeShort(gameObject, timeShortPopup, id, timer.Timer(), OnTimeShortCompleted);
            if (popup != null)
            {
                popup.transform.localPosition = new Vector3(0, 50, 0);
            }
        }

        protected void TryShowDirectiveTutorial()
        {
            // Sends the method name set in the inspector to the controller, and only while the
            // status can be unlocked.
            if (!string.IsNullOrEmpty(showDirectiveTutorialMethod) && CanUnlock())
            {
                GetController().SendMessage(showDirectiveTutorialMethod);
            }
        }

        /// <summary>
        /// Empty defaults, so subclasses override only the steps they need.
        /// </summary>
        protected virtual void PreClickEvent() {}

        protected virtual void ClickEvent() {}

        protected virtual void PostClickEvent() {}

        protected virtual void PreDelayEvent() {}

        protected virtual void DelayEvent() {}

        protected virtual void PostDelayEvent() {}

        protected virtual bool IsTouchEnabled()
        {
            return isTouchEnabled;
        }

        protected virtual void OnUnlockCompleted(ModelBase model) {}

        protected virtual void OnTimeShortCompleted(ModelBase model) {}

        protected virtual void OnTimerCompleted() {}
    }
}
