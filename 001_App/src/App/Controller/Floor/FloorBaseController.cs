/*
 * Base for floor scenes. OnLoad binds the user and avatar, runs the subclass's InitFloor, and
 * stops if the scene change reported an error. It then hooks OnAnimationCompleted to the load
 * animation, finds the avatar controller under the tagged object, and waits for the avatar
 * texture. After that it either hides the floor view for a delayed slide-in or initializes it.
 * PlayMask drives the mask alpha tween with an optional one-shot callback.
 */
namespace App.Controller.Floor
{
    using System.Collections;
    
    using App.Controller.Common;
    using App.View.Common;
    using App.View.Floor;
    using App.Model;
    using App.Controller.Common.Rms;

    using UnityEngine;

    public abstract class FloorBaseController : SceneController 
    {
        [SerializeField]
        protected StatusDialogController statusDialogController;
        [SerializeField]
        protected FloorMyView floorMyView;
        [SerializeField]
        protected FloorVisitorView floorVisitorView;
        [SerializeField]
        protected UIPanel MainPanel;
        [SerializeField]
        protected GainPeco pecoView;
        [SerializeField]
        protected GainChefExp expView;
        [SerializeField]
        protected GainDiamond diamondView;
        [SerializeField]
        protected GainEp epView;
        [SerializeField]
        protected GainEp epBonusView;
        [SerializeField]
        private TweenAlpha maskTexture;
        [SerializeField]
        protected UIAnchor m_FloorBGCenter;
        /// <summary>
        /// Tag used to find the RmsController. If no object has it, rmsClient stays null.
        /// </summary>
        [SerializeField]
        protected string rmsTag = "RmsClient";


        protected RmsController rmsClient;
        protected User user;
        
        /// <summary>
        /// Set through SetSlidInStart before OnLoad reaches the slide-in check. It makes OnLoad
        /// record the start time and hide the floor view.
        /// </summary>
        protected bool m_IsSceneSlidInStart;
        protected bool m_IsSlidInStart;	// フロア表示の遅延処理流：TRUE

        protected bool m_SlideEnable = true;

        protected float m_SlidInStartTime;
        
        /// <summary>
        /// When true, OnLoad skips floorMyView.Init in the case without slide-in.
        /// </summary>
        protected bool activatedFromCache = false;
        
        // Helpers
        protected abstract IEnumerator InitFloor();
        
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            user = Global.UserService.OwnUser;
            dispatcher.Set("User", user);
            dispatcher.Set("MyAvatar", user.avatar);
            
            yield return StartCoroutine(InitFloor());
            // The rest of setup is skipped when the scene manager reports an error during the
            // scene change.
            if ( Global.SceneManager.IsErrorChangeScene )
            {
                yield break;
            }

            this.loadAnimationCompleted = OnAnimationCompleted;

            // Avatar
            GameObject go = GameObject.FindWithTag(rmsTag);
            this.rmsClient = (go != null)? go.GetComponentInChildren<RmsController>() : null;

            // テクスチャがロードされるまで待ち
            while ( !floorMyView.AvatarView.CompleteLoadTexture ) {
                yield return new WaitForEndOfFrame();
            }

            if (m_IsSceneSlidInStart)
            {
            	m_IsSlidInStart = true;
            	m_SlidInStartTime	= Time.time;			
            	floorMyView.gameObject.SetActive(false);
            }
	    else if(!activatedFromCache) floorMyView.Init();
        }

        // ロード完了コールバック
        protected virtual IEnumerator OnAnimationCompleted()
        {
            yield return 0;
        }

        protected void LoadMyStatusDialog()
        {
            if (statusDialogController != null)
            {
                Global.SceneManager.InstantiateDialog(statusDialogController.gameObject);
            }
        }
        
        protected void PlayMask(float from, float to, EventDelegate.Callback callback)
        {
            if ( maskTexture == null)
            {
                return;
            }

            if (callback != null)
            {
                // A one-shot handler: it runs on the next finish only, then is removed.
                EventDelegate.Add(this.maskTexture.onFinished, callback, true);
            }
            
            this.maskTexture.from = from;
            this.maskTexture.to = to;
            // Reset comes before Play so the tween runs from the new from value.
            this.maskTexture.Reset();
            this.maskTexture.Play();
        }
        
        public void SetSlidInStart()
        {
            m_IsSceneSlidInStart = true;
        }
    }
}
