/*
 * Drives a slide-out menu: each press flips the open state, plays a slide tween and fades a
 * background texture, and the button spins and bounces once the slide ends. The collider also
 * works as a busy flag. Execute disables it, and OnTweenFinish, meant to run when the slide ends,
 * re-enables it after Toggle has set the path for the next press. SetActiveBackground moves the
 * button widgets above or below the background depth. ForceHideMenu closes the footer's menu
 * without animating it, and OnGUI draws debug buttons while the menu is open.
 */
using UnityEngine;
using System.Collections.Generic;

using Holoville.HOTween;

using App.Controller.Common;

using App.View.Audio;

namespace App.View.Common.Button
{
    /// <summary>
    /// メニューボタン。
    /// </summary>
    public class MenuButton : TriggerButton
    {
        #region Editor

        /// <summary>
        /// トゥイーナー。
        /// </summary>
        [SerializeField]
        private TweenPosition menuSlide;

        /// <summary>
        /// ボタンぺこぺこさせるトゥイーナー
        /// </summary>
        [SerializeField]
        private TweenPosition buttonSpring;

        /// <summary>
        /// ボタン回転させるトゥイーナー
        /// </summary>
        [SerializeField]
        private TweenRotation buttonRotation;

        /// <summary>
        /// 表示。
        /// </summary>
        [SerializeField]
        private GameObject show;

        /// <summary>
        /// 非表示。
        /// </summary>
        [SerializeField]
        private GameObject hide;

        /// <summary>
        /// 当たり判定。
        /// </summary>
        [SerializeField]
        private BoxCollider collider;

        /// <summary>
        /// 背景(メニューボタンと一緒に動く)。
        /// </summary>
        [SerializeField]
        private UITexture background;

        /// <summary>
        /// ボタンにあるWidgetを登録
        /// </summary>
        [SerializeField]
        private List<UIWidget> buttonWidgets;

        /// <summary>
        /// 初めから出てるかどうか
        /// </summary>
        [SerializeField]
        protected bool isReverse = false;

        /// <summary>
        /// When false, the background never shows and the widgets always sit below it.
        /// </summary>
        [SerializeField]
        private bool UseBackgroundMask = true;

        /// <summary>
        /// The submit and cancel sounds swap their enabled state after every finished slide, so
        /// only one is on at a time; Awake switches cancel off at start.
        /// </summary>
        [SerializeField]
        private PlaySEBase submitSE;

        [SerializeField]
        private PlaySEBase cancelSE;

        #endregion

        /// <summary>
        /// アクティブ。
        /// </summary>
        private bool _isActive;

        /// <summary>
        /// トゥイーナーの初期位置。
        /// </summary>
        private Vector3 position;

        /// <summary>
        /// 表示 : 非表示。
        /// </summary>
        private Vector3 direction;

        /// <summary>
        /// When true, PlayButtonAnimation keeps whatever rotation path the inspector set.
        /// </summary>
        [SerializeField]
        private bool noRotation;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            // All three tweens are disabled so none plays by itself before the first press.
            this.menuSlide.enabled = false;
            this.buttonSpring.enabled = false;
            this.buttonRotation.enabled = false;

            // 初期化。

            if (!this.isReverse)
            {
                // A non-reverse menu starts closed, so the slide's authored end point becomes the
                // open offset; Toggle then sets the path from zero to that offset.
                this.position = this.menuSlide.to;
            }
            else
            {
                // A reverse menu starts open: the authored start point becomes the offset and
                // _isActive becomes true, so the first press slides from that offset back to zero.
                this.position = this.menuSlide.from;
                this._isActive = !this._isActive;
            }

            // Sets the path the first Execute will play, based on the starting state.
            this.Toggle();

            if (cancelSE != null) {
                cancelSE.enabled = false;
            }
        }

        /// <summary>
        /// The button animation reads the state that the finished slide reached. Toggle then
        /// prepares the opposite path, and input opens again. The sound swap means the next press
        /// plays the other sound.
        /// </summary>
        public void OnTweenFinish()
        {
            this.PlayButtonAnimation();
            this.Toggle();
            this.collider.enabled = true;

            if (submitSE != null) {
                submitSE.enabled = !submitSE.enabled;
            }
            if (cancelSE != null) {
                cancelSE.enabled = !cancelSE.enabled;
            }
        }

        public void OnToggle()
        {
            // Presses during a running slide are ignored, because Execute keeps the collider off
            // until OnTweenFinish.
            if (this.collider.enabled)
            {
                this.Execute();
            }
        }


        protected override void Execute()
        {
            this.collider.enabled = false;

            // 切り替え。
            this._isActive = !this._isActive;

            // Reset rewinds the tween so the path Toggle set plays from its start.
            this.menuSlide.Reset();
            this.menuSlide.Play();

            // Opening shows the background first so its alpha can rise to 0.5 over the slide's
            // duration; the false argument makes the value absolute rather than relative.
            if (this._isActive) 
            {
                this.SetActiveBackground(true);
                HOTween.To(background, menuSlide.duration, new TweenParms().Prop("alpha", 0.5f, false));
            } 
            else 
            {
                // Closing only fades to zero here; Toggle switches the background object off
                // later, in OnTweenFinish, after the fade has run.
                HOTween.To(background, menuSlide.duration, new TweenParms().Prop("alpha", 0.0f, false));
            }
        }

        /// <summary>
        /// Called after _isActive has flipped, it sets the path the next Execute plays. For a
        /// non-reverse menu, the closed state gets zero to offset, which opens, and the open state
        /// gets offset to zero, which closes.
        /// </summary>
        private void Toggle()
        {

            //直線
            if (this._isActive)
            {
                this.menuSlide.from = this.position;
                this.menuSlide.to = Vector3.zero;
            }
            else
            {
                this.menuSlide.from = Vector3.zero;
                this.menuSlide.to = this.position;
                // The background is hidden here, at the end of a close, rather than in Execute.
                this.SetActiveBackground(false);
            }
        }

        /// <summary>
        /// ボタンの振動アニメーション
        /// </summary>
        private void PlayButtonAnimation()
        {
            // 回転
            if(!noRotation){
                // Spins 180 degrees about the z axis: forward when the menu has opened, back when
                // it has closed.
                if (this._isActive)
                {
                    this.buttonRotation.from = Vector3.zero;
                    this.buttonRotation.to = Vector3.forward * 180;
                }
                else
                {
                    this.buttonRotation.from = Vector3.forward * 180;
                    this.buttonRotation.to = Vector3.zero;
                }
            }

            this.buttonSpring.Reset();
            this.buttonRotation.Reset();

            this.buttonSpring.Play();
            // A reverse menu plays the rotation tween backward.
            this.buttonRotation.Play(!this.isReverse);

        }

        /// <summary>
        /// 表示。
        /// </summary>
        public void Show()
        {
            // Acts only while closed, so repeated calls do nothing.
            if (!this.IsActive())
            {
                if (!this.collider.enabled)
                {
                    // A slide is still running, so prepare the path from the current state first.
                    this.Toggle();
                }
                this.Execute();
            }
        }

        /// <summary>
        /// 非表示。
        /// </summary>
        public void Hide()
        {
            // Acts only while open, so repeated calls do nothing.
            if (this.IsActive())
            {
                if (!this.collider.enabled)
                {
                    // A slide is still running, so prepare the path from the current state first.
                    this.Toggle();
                }
                this.Execute();
            }
        }

        /// <summary>
        /// 有効かどうか。
        /// </summary>
        /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
        public bool IsActive()
        {
            return this._isActive;
        }

        /// <summary>
        /// 背景を黒モードにするか
        /// </summary>
        private void SetActiveBackground(bool isActive)
        {
            // The background shows only when the mask is on and the menu is opening; every other
            // call hides it.
            if (this.UseBackgroundMask && isActive)
            {
                this.background.gameObject.SetActive(true);
            }
            else
            {
                this.background.gameObject.SetActive(false);
            }

            // ボタンにAとBならどっちが出すほうが手前か逆転
            int count = this.buttonWidgets.Count;
            // Widget order is kept either way. With background depth 10 and two widgets, active
            // gives 11 and 12, above it, and inactive gives 8 and 9, below it.
            for (int i = 0; i < this.buttonWidgets.Count; i++)
            {
                if (this.UseBackgroundMask && isActive)
                {
                    this.buttonWidgets[i].depth = background.depth + (i + 1);
                }
                else
                {
                    this.buttonWidgets[i].depth = background.depth - (count - i);
                }
            }
        }


        /// <summary>
        /// フッターを隠す
        /// </summary>
        public static void ForceHideMenu()
        {
            //まずメニューボタン取得
            GameObject footer = CommonFooterController.GetCommonFooter();
            MenuButton menuButton = null;
            // If the footer or a MenuButton under it is missing, nothing happens.
            if (footer != null) {
                menuButton = footer.GetComponentInChildren<MenuButton>();
            }

            if (menuButton != null) {
                menuButton.__ForceHideMenu();
            }
        }


        /// <summary>
        /// Closes at once without playing the slide, leaving the tweens reset with the closing path
        /// in place; does nothing when already closed. The collider is turned on so a later press
        /// is accepted even if a slide was cut short.
        /// </summary>
        public void __ForceHideMenu()
        {
            if (!_isActive)
            {
                return;
            }

            this.collider.enabled = true;

            // 切り替え。
            this._isActive = !this._isActive;

            this.buttonRotation.from = Vector3.zero;
            this.buttonRotation.Reset();
            this.menuSlide.from = Vector3.zero;
            this.menuSlide.to = this.position;
            this.menuSlide.Reset();

            this.SetActiveBackground(false);
            // _isActive is now false, so Toggle writes the zero-to-offset path again, ready for
            // the next press to open.
            this.Toggle();
        }

        void OnGUI()
        {
            // Debug buttons appear only in debug builds, only while the menu is open, and only
            // when Global.BlockDebugViewButton is off.
            if (UnityEngine.Debug.isDebugBuild
                && this._isActive
                && !Global.BlockDebugViewButton)
            {
                if (Global.CanDisplayDebugObject)
                {
                    // Overwrites the app session id with a fixed value; the next button also
                    // overwrites the bridge session id.
                    if (GUI.Button(new Rect(10, 20, 100, 40), "App\n" + "Session out"))
                    {
                        //セッション切る
                        Sy.SyCert.SessionId = "test";
                    }
                    if (GUI.Button(new Rect(110, 20, 100, 40), "Bridge\n" + "Session out"))
                    {
                        //セッション切る
                        Sy.SyCert.SessionId = "test";
                        Global.bridgeSession.SessionId = "test";
                    }

                    if (GUI.Button(new Rect(210, 20, 100, 40), "ToTop"))
                    {
                        // Returns to the Top scene with IsChangeMasterVersion set to true.
                        Global.SceneManager.LoadScene(
                            "Top",
                            Controller.ControllerRequest.Create("IsChangeMasterVersion", true));
                    }

                    if (GUI.Button(new Rect(40, 200, 340, 40), "Debug Tool"))
                    {
                        Global.SceneManager.LoadScene(
                            "DebugTool",
                            null);
                    }

                    if (GUI.Button(new Rect(40, 360, 340, 40), "Push RMS Message"))
                    {
                        // Runs as a coroutine on this component, so it stops if this object is
                        // deactivated or destroyed.
                        StartCoroutine(
                            Service.TestService.Sdk.RequestPushRms());
                    }
                }

                // デバッグボタン表示・非表示
                if (GUI.Button(new Rect(40, 280, 340, 40), string.Format("{0} Debug views", Global.CanDisplayDebugObject ? "Hide" : "Show")))
                {
                    // This toggle stays visible while the other debug buttons are hidden, so they
                    // can be shown again.
                    Global.CanDisplayDebugObject = !Global.CanDisplayDebugObject;
                }
            }
        }
    }
}
