/*
 * Base for every stove status view. It binds a stove model and the kitchen controller, picks the
 * stove sprite by level, animates star ratings after help, and handles serve start and end.
 * ServeNotify fades the stove out and blocks touch while serving. ServeFinishNotify or
 * RestartStove later fades it back in, or, for a stove that had finished, completes the serve on
 * the model. Subclasses supply Draw and the click and timer handlers.
 */
using UnityEngine;
using App.Controller;
using App.Model;
using App.View.Common;
using App.View.Common.Button;
using App.Controller.Kitchen;

namespace App.View.Kitchen
{
    /// <summary>
    /// コンロ基本クラス
    /// </summary>
    public abstract class StoveStatusBase : StatusBase
    {
        /// <summary>
        /// Static, so there is one flag for all stoves. PreClickEvent clears it on the first click
        /// or long press that finds it set.
        /// </summary>
        public static bool  isServeCompleted = false;

        public App.Controller.Kitchen.KitchenController kitchenController = null;

        public Model.Kitchen.Stove stove { get; protected set; }

        public bool isServing { get; protected set; }

        protected string atlas_name = "stove";

        [SerializeField]
        protected StarsView stars;

        [SerializeField]
        protected GameObject serveFinishAnimation;

        [SerializeField]
        public UISprite stoveImage;

        private UIWidget[] widgets;

        /// <summary>
        /// Captured in ServeNotify and read when serving ends to choose how the stove comes back.
        /// </summary>
        private bool wasCooking;
        private bool wasFinish;
        /// <summary>
        /// Set in OnDestroy so late serve-end notifications, for example through KitchenManager's
        /// cached list, do nothing.
        /// </summary>
        private bool isDestroy;
        
        public override void Start()
        {
            base.Start();
            isServing = false;
        }

        public override void Initialize( ModelBase model )
        {
            kitchenController = GetController<App.Controller.Kitchen.KitchenController>();
            stove = model as Model.Kitchen.Stove;
            if( stoveImage != null)
            {
                // Sprite names are the level as two digits, so level 3 gives "03".
                stoveImage.spriteName = _getSpriteName( stove );
            }
            ActiveUnlockAnimations(true);
        }

        /// <summary>
        /// ヘルプ時の評価計算アニメーション
        /// </summary>
        public void UpdateRating(int addRating, int addFeatureRating)
        {
            if(stars == null) {
                return;
            }

            // The animation starts from the model's rating and feature_rating and adds the
            // increments. The confirmed values are then set from those fields, and
            // StoveStatusCooking.DrawSync draws its stars from them.
            StartCoroutine(stars.PlayUpdateRating(stove.rating, stove.feature_rating, addRating, addFeatureRating));

            // 多重計算防止のため最後確定値を保持
            stove.confirmed_rating = stove.rating;
            stove.confirmed_feature_rating = stove.feature_rating;
        }

        /// <summary>
        /// ヘルプ経験値 出現後
        /// </summary>
        public void AddRating(int addRating)
        {
            if(stars == null) {
                return;
            }

            StartCoroutine(stars.PlayAddRating(addRating));

            // 多重計算防止のため最後確定値を保持
            stove.confirmed_rating = stove.rating;
        }

        /// <summary>
        /// ヘルプ経験値 出現後
        /// </summary>
        public void AddFeatureRating(int addRating)
        {
            if(stars == null) {
                return;
            }

            StartCoroutine(stars.PlayAddFeatureRating(addRating));

            // 多重計算防止のため最後確定値を保持
            stove.confirmed_feature_rating = stove.feature_rating;
        }

        /// <summary>
        ///  配膳反映通知
        /// </summary>
        public void ServeNotify()
        {
            // A stove that is already finished or already serving is not faded. Otherwise touch is
            // blocked through the collider and isServing, and the stove fades out over 2 s.
            if(isServing == false && stove.IsFinish() == false) {
                isServing = true;
                collider.enabled = false;

                wasCooking = stove.IsCooking();
                
                fadeAnimation.Play(FadeAnimation.FadeType.OUT, 2.0f);

                ActiveUnlockAnimations(false);
            }

            // Recorded on every call. If a later call comes after the stove has finished,
            // wasFinish becomes true while isServing stays set.
            wasFinish = stove.IsFinish();

            // The hold animation stays off while serving; ServeFinishNotify turns it back on.
            GetComponent<DelayEventButton>().HoldAnimationActive(false);
        }

        /// <summary>
        /// 配膳反映終了通知
        /// </summary>
        public void ServeFinishNotify()
        {
            if (isDestroy) {
                return;
            }

            collider.enabled = true;

            GetComponent<DelayEventButton>().HoldAnimationActive(true);

            // Only a stove that entered serving is restored. One that was not cooking at serve
            // start and was finished at the last ServeNotify completes the serve on the model. One
            // that was not finished fades back in with the serve-finish effect. Any other stove
            // simply leaves serving.
            if(isServing) {
                if(wasCooking == false && wasFinish) {
                    stove.FinishServe();
                } else if(wasFinish == false) {
                    PlayServeFinishAnimation();
                }

                isServing = false;
            }
        }

        /// <summary>
        /// Works like ServeFinishNotify but never completes the serve on the model and doesn't
        /// touch the collider or the hold animation.
        /// </summary>
        public void RestartStove()
        {
            if(isServing) {
                if(wasFinish == false) {
                    PlayServeFinishAnimation();
                }

                isServing = false;
            }
        }
        
        private void PlayServeFinishAnimation()
        {
            fadeAnimation.Play(FadeAnimation.FadeType.IN);
            ActiveUnlockAnimations(true);

            // The serve-finish effect prefab is optional for each stove.
            if(serveFinishAnimation != null)
            {   
                NGUITools.AddChild(this.gameObject, serveFinishAnimation);
            }
        }

        protected void LoadUnlockPopup()
        {
            // When debug objects may be shown and no stove is bound, a placeholder stove with
            // fixed unlock values is used.
            if (Global.CanDisplayDebugObject && this.stove == null)
            {
                this.stove = new Model.Kitchen.Stove { unlock = new Model.Common.Unlock { id = 1, level = 2, peco = 100, time = 5, }, };
            }

            // 最初の開放ならチュートリアルを再生される
            if( this.stove.IsEmpty() || (this.stove.IsEmpty() == false && this.stove.level <= 1) )
            {
                this.TryShowDirectiveTutorial();
            }

            LoadUnlockPopup(this.stove.unlock);
        }

        protected void LoadTimeShortPopup()
        {
            LoadTimeShortPopup(stove.stove_id);
        }

        protected override bool CanUnlock()
        {
            if(stove == null || stove.unlock == null) {
                return false;
            }

            return stove.unlock.CanUnlock();
        }

        protected override bool HasFood()
        {
            return stove.IsCooking() || stove.IsFinish();
        }

        protected override bool IsFirstLevelupEnable()
        {
            // Only stove 1 at level 1 with an available unlock qualifies.
            return CanUnlock() && stove.stove_id == 1 && stove.level == 1;
        }

        protected override bool IsFirstExpandEnable()
        {
            // Only stove 2 qualifies, and only while it is empty.
            return stove.stove_id == 2 && stove.IsEmpty();
        }

        protected override void PreClickEvent()
        {
            // Does nothing unless a serve completion is pending; then it disables the floor button
            // once and clears the flag.
            if (isServeCompleted == false) {
                return;
            }

            GetController().SendMessage("OnDisableFloorButton");

            isServeCompleted = false;
        }

        protected override void PreDelayEvent()
        {
            PreClickEvent();
        }

        protected override bool IsTouchEnabled()
        {
            // Touch stays off for the whole serve even when isTouchEnabled is true.
            return isTouchEnabled && !isServing;
        }

        /// <summary>
        /// urlからファイル名を取得
        /// </summary>
        protected string GetFoodIdFromUrl(string url)
        {
            string id = App.Util.Image.GetImageNameByUrl(url, null);

            return id;
        }

        private string _getSpriteName( App.Model.Kitchen.Stove stove )
        {
            string spriteName = string.Format( "{0:00}", stove.level);
            return spriteName;
        }

        public override void OnDestroy()
        {
            // Set before the base teardown so any ServeFinishNotify arriving afterwards returns
            // early.
            this.isDestroy = true;
            base.OnDestroy();
        }

        /// <summary>
        /// Empty hooks that subclasses override to react when the ice box opens or closes.
        /// </summary>
        public virtual void OnOpenIceBox()
        {
        }

        public virtual void OnCloseIceBox()
        {
        }
    }
}
