/*
 * Loads and drives a restaurant home screen. OnLoad clears leftover scene objects, then either
 * fetches the restaurant model or reuses the static cache when the last fetch is less than 300
 * seconds old. It then loads the room interior, refreshes icon badges, publishes avatar and
 * visitor data through Dispatcher, and waits until the promotion list request has ended. After the
 * load animation, OnLoadAnimationCompletedInit opens modal dialogs one at a time: start-dash, each
 * promotion, then whatever "PopDialog" names. Only then does it start the avatar animation. Icon
 * counts are refreshed after the quest and present dialogs close, and static helpers find the
 * controller by tag.
 */
using UnityEngine;
using System.Collections;
using App.Model;
using App.Model.Myrstn;
using App.Model.Promotion;
using App.Service;
using App.View.Common;
using App.View.My.MyIcon;
using App.View.Interior;
using App.View.Navi;
using App.View.Feature;
using App.View.Common.Rms;
using App.View.Common.Button;
using Sy.Util;
using App.Controller.Common;
using App.Controller.Common.Rms;

namespace App.Controller.StoryCinema
{
    // マイレストランコントローラ
    public class CinemaMyController : SceneController
    {
        /// <summary>
        /// Static, so it outlives scene reloads. With -1 and a null cache the first load always
        /// requests. After that, the cache is reused only while less than 300 seconds have passed
        /// since this time.
        /// </summary>
        protected static float myrstnLastGetTime = -1.0f;

        /// <summary>
        /// Chooses which server requests UpdateIconList makes. all runs both the quest and the
        /// present requests, while quest and present run only their own. recommend and bbs run
        /// neither, but the icon status is still rebuilt from current data.
        /// </summary>
        protected enum IconListUpdateType
        {
            all,
            quest,
            recommend,
            bbs,
            present
        }

        /// <summary>
        /// Written only through the static setIsShowDialogTrue/setIsShowDialogFalse helpers and
        /// read through IsShowDialog.
        /// </summary>
        private bool _isShowDialog = false;

        protected ControllerRequest request;

		[SerializeField]
        protected DialogController _cinemaDebug;

        [SerializeField]
        protected App.Controller.My.PromotionController promotionController;
        /// <summary>
        /// When the serialized reference is empty, the first PromotionController in this object's
        /// children is looked up and stored, so later reads reuse it.
        /// </summary>
        protected App.Controller.My.PromotionController PromotionController {
            get {
                if (promotionController == null) {
                    promotionController = gameObject.GetComponentInChildren<App.Controller.My.PromotionController>();
                }
                return promotionController;
            }
        }
        /// <summary>
        /// Filled by StartPromotionListGet. Its PromotionList decides which promotion dialogs
        /// OnLoadAnimationCompletedInit shows.
        /// </summary>
        protected App.Service.PromotionService promotionService = new App.Service.PromotionService();

        [SerializeField]
        protected App.Controller.My.StartdashController startdashController;

        [SerializeField]
        protected AvatarRandomMoveView myAvatarView;
        [SerializeField]
        protected AvatarRandomMoveView visitorAvatarView;
        [SerializeField]
        protected MyIconViewManager myIconViewManager;

        [SerializeField]
        protected App.Controller.My.MyPresentController presentDialog;

        [SerializeField]
        protected GameObject RmsClientPrefub;

        [SerializeField]
        protected App.View.Common.GainPeco gainPecoPrefab;
        [SerializeField]
        protected App.View.Common.GainChefExp gainChefExpPrefab;

        [SerializeField]
        protected App.View.Interior.RoomInitializer roomView;

        public GameObject dialogParent;
        public GameObject dropTarget;
        public GameObject questDialogPrefab;
        public GameObject recommendDialogPrefab;
        public GameObject statusDialogPrefab;
		public PostReviewDialogController postReviewDialog;

        [SerializeField]
        private BoxCollider tapCollider;
        [SerializeField]
        protected GameObject presetBoxNavigation;
        [SerializeField]
        private UIGrid otherIconGrid;
        [SerializeField]
        private FeatureIconView featureIcon;
        [SerializeField]
        private MyIconInfoView infoIcon;

        protected QuestService questService = new QuestService();

        /// <summary>
        /// Working model for this instance. It is either a fresh response or the shared
        /// cachedMyrstn, and icon updates write present counts into it.
        /// </summary>
        protected App.Model.Myrstn.Myrstn myrstn;
        protected static App.Model.Myrstn.Myrstn cachedMyrstn;
        protected App.Model.Myrstn.Visitor visitor;
        public GameObject profileMessageObj;
        public GameObject helpIconObj;
        protected MyIconsStatus myIconsStatus;

        [SerializeField]
        private LayerMask raycastLayer;

        [SerializeField]
        protected GameObject fingureGesture;

        [SerializeField]
        protected LoadShopCoinButton diamondButton;

        [SerializeField]
        private App.Controller.My.BannerController banner;
        /// <summary>
        /// Taken from the request in OnLoad and passed to the icon views, then cleared at the end
        /// of the first UpdateIconList.
        /// </summary>
        private bool isFirst;
        private bool m_IsCachedScene;

        /// <summary>
        /// False while the promotion list request runs. It becomes true when the request ends, or
        /// at once when the cached model is reused. OnLoad does not finish until it is true.
        /// </summary>
        private bool m_IsPromotionGetEnd = false;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // Objects left behind by an earlier scene are destroyed if they exist.
            GameObject dev_obj = GameObject.Find("ForDevelop");
            if (dev_obj != null)
            {
                Debug.Log("delete:ForDevelop");
                GameObject.Destroy(dev_obj);
            }
            GameObject tap_obj = GameObject.Find("GuideMarks_floor");
            if (tap_obj != null)
            {
                Debug.Log("delete:GuideMarks_floor");
                GameObject.Destroy(tap_obj);
            }
            // The tag search runs only when no gesture object was assigned in the inspector.
            if (fingureGesture == null)
            {
                GameObject fingureGestureObj = GameObject.FindGameObjectWithTag("FingureGesture");
                if (fingureGestureObj != null)
                {
                    fingureGesture = fingureGestureObj;
                }
            }

			// A reused scene reloads the common footer before anything else.
			if (m_IsCachedScene)
			{
                var footer = CommonFooterController.GetCommonFooterController();
                if (footer != null)
                {
					yield return footer.Load(null, true, false);
				}
			}

            isFirst = request.Get<bool>("isFirst");

            bool showPresentNavi = request.Get<bool>("ShowPresentNavi");
            if (isFirst)
            {
                // The banner stays hidden on the first display.
                banner.gameObject.SetActive(false);
            }

            AppInitialize.RemoveLoadingBarController();

            this.request = request;
			
            // Both avatars stay hidden until their data is set. Your own avatar is shown again
            // after the stamina pattern is chosen, and the visitor's only when a visitor exists.
            myAvatarView.gameObject.SetActive(false);
            visitorAvatarView.gameObject.SetActive(false);

            App.Model.User user = Global.UserService.OwnUser;
            // The interior master must be ready before room data is loaded below.
            yield return StartCoroutine(Global.InteriorItemService.InitializeInteriorMaster());

            // Example: last fetch at 100s. At 350s subTime is 250, so the cache is reused. At 400s
            // it is 300, so a new request is made.
            var subTime = Time.realtimeSinceStartup - myrstnLastGetTime;
            if (cachedMyrstn == null || subTime >= 300.0f)
            {
                var myRstnService = new App.Service.MyrstnService();
                yield return StartCoroutine(myRstnService.Request());

                myrstn = myRstnService.Myrstn;

                SetMyrstnCache(myRstnService.Myrstn);
                myrstnLastGetTime = Time.realtimeSinceStartup;

                // Not awaited, so it runs alongside the rest of OnLoad. The wait loop at the end
                // of OnLoad blocks until it ends.
                StartCoroutine(StartPromotionListGet());
            }
            else
            {
                myrstn = cachedMyrstn;
                // No promotion request is made on this path, so the flag is set directly to let
                // the final wait loop pass.
                m_IsPromotionGetEnd = true;
            }

            // 部屋生成
            if (Prefs.Room.GetInstance().myRoomData == string.Empty)
            {
                // An empty saved room string means the main room is fetched from the server,
                // loaded and saved locally. Otherwise the saved data is loaded.
                var roomService = new RoomService();
                yield return StartCoroutine(roomService.RequestLoad());
                roomView.LoadMyInteriorData(roomService.Rooms.GetMainRoom());                
                roomView.SaveMyInteriorData();
            }
            else
            {
                roomView.LoadMyInteriorData();
            }


            // Without restaurant data, loading stops here. Icons, avatars, header and the
            // promotion wait are all skipped.
            if (myrstn == null)
            {
                yield break;
            }

            // Not awaited. Icon badges update when its requests finish.
            StartCoroutine(UpdateIconList(IconListUpdateType.all));

            if (!m_IsCachedScene)
			{
                // The post-animation dialog sequence is attached only when the scene is not a
                // reused one.
                loadAnimationCompleted += OnLoadAnimationCompletedInit;
            }

            // Full stamina is checked before low stamina. Anything else keeps "normal".
            string myActionPattern = "normal";
            if (user.IsStaminaFull())
            {
                myActionPattern = "stamina_full";
            }
            else if (user.IsStaminaLow())
            {
                myActionPattern = "stamina_empty";
            }
            myAvatarView.gameObject.SetActive(true);

            // 機能アイコン更新
            InitFeatureIcon();

            // 各機能アイコン更新
            UpdateInfoIcon();
            otherIconGrid.Reposition();

            // All Dispatcher keys are set before the single Notify below. Without a visitor, the
            // visitor keys are set to null rather than left untouched.
            Dispatcher.Set("MyAvatar", user.avatar);
            Dispatcher.Set("MyAvatarPattern", myActionPattern);

            visitor = myrstn.visitor;
            if (visitor != null)
            {
                visitorAvatarView.gameObject.SetActive(true);
                Dispatcher.Set("OtherUserProfile", visitor.profile);
                Dispatcher.Set("FriendAvatar", visitor.avatar);
                Dispatcher.Set("FriendAvatarPattern", "normal");
            }
            else
            {
                visitorAvatarView.gameObject.SetActive(false);
                Dispatcher.Set("OtherUserProfile", null);
                Dispatcher.Set("FriendAvatar", null);
                Dispatcher.Set("FriendAvatarPattern", null);
            }
            Dispatcher.Set("FriendActive", visitor != null);

            myAvatarView.ResetAvatar();
            visitorAvatarView.ResetAvatar();
            Dispatcher.Notify();
            // Cached after ResetAvatar so the texture reflects the avatar just set up.
            MyAvatarCacheObj.CachePlayerAvater(myAvatarView.AvatarView.GetUseTexture());

            RmsController.Spawn(RmsClientPrefub);

            if (showPresentNavi)
            {
                ShowPresentNavigation();
            }

            diamondButton.SetIsBackDialog(false);
            HeaderNavi.GetInstance().UpdateTitle(Global.UserService.OwnUser.nickname);

            // Polls once per frame until the promotion request has ended, then yields one more
            // frame.
            while (!m_IsPromotionGetEnd)
            {
                yield return 0;
            }
            yield return 0;
        }

        /// <summary>
        /// Each feature entry is pushed to the same widget in turn, and visibility follows the last
        /// entry only. Example: entries with display flags true then false leave the icon hidden. A
        /// null or empty list hides it at once.
        /// </summary>
        private void InitFeatureIcon()
        {
            if (Global.MasterService.featureList == null || Global.MasterService.featureList.Count == 0)
            {
                featureIcon.gameObject.SetActive(false);
                return;
            }

            var isIconDisplay = false;
            foreach(var m in Global.MasterService.featureList)
            {
                featureIcon.UpdateWidget(m);
                isIconDisplay = m.IsDisplayIcon();
            }
            featureIcon.gameObject.SetActive(isIconDisplay);
        }

        private void UpdateInfoIcon()
        {
            // Builds the info badge from the restaurant's info count. isFirst is passed through to
            // the widget.
            infoIcon.UpdateWidget(MyIconsStatus.Status.Create(myrstn.num_info), isFirst);
        }

        /// <summary>
        /// The quest count is read from questService even when the quest requests are skipped, so
        /// it holds the last value fetched. A fetched present count is written into myrstn before
        /// the status is rebuilt.
        /// </summary>
        protected IEnumerator UpdateIconList(IconListUpdateType type)
        {
            if (type == IconListUpdateType.all || type == IconListUpdateType.quest)
            {
                yield return StartCoroutine(questService.RequestJudgeQuest());
                yield return StartCoroutine(questService.RequestCheck());
            }

            if (type == IconListUpdateType.all || type == IconListUpdateType.present)
            {
                App.Service.MyrstnService myService = new App.Service.MyrstnService();
                yield return StartCoroutine(myService.RequestGetPresentNum());
                myrstn.num_present = myService.PresentNum;
            }

            int questStateNum = questService.canShowQuestDetail;

            myIconsStatus = MyIconsStatus.Create(myrstn, questStateNum);
            myIconViewManager.UpdateStatus(myIconsStatus, isFirst);
            isFirst = false;
        }

        /// <summary>
        /// Waits for any open dialogs first. Then each dialog runs to completion before the next
        /// one starts: start-dash if present, each promotion in list order, then the dialog named
        /// by "PopDialog".
        /// </summary>
        protected IEnumerator OnLoadAnimationCompletedInit()
        {
            yield return StartCoroutine(TryWaitCloseDialog());

            if (myrstn.startdash != null)
            {
				yield return StartCoroutine(
                    Global.SceneManager.InstantiateDialogModal(
                        startdashController.gameObject,
                        ControllerRequest.Create(new object[]{
                            "Startdash", myrstn.startdash
                        }),
                        null, null, null
                    )
                );
            }

            if (promotionService.PromotionList != null)
            {
                foreach (Promotion promotion in promotionService.PromotionList)
                {
                    // This uses the PromotionController property, so the child lookup fallback
                    // applies here.
                    yield return StartCoroutine(
                        Global.SceneManager.InstantiateDialogModal(
                            PromotionController.gameObject,
                            ControllerRequest.Create(new object[]{
                            "Promotion", promotion
                        }),
                            null, null, null
                        )
                    );
                    // Waiting here keeps the next promotion from opening while anything from the
                    // previous one is still on screen.
                    yield return StartCoroutine(TryWaitCloseDialog());
                }
            }

            // Only "Present" and "Quest" open a dialog. Any other value, including a missing one,
            // does nothing.
            string popDialog = request.Get<string>("PopDialog");
            switch (popDialog)
            {
            case "Present":
                yield return StartCoroutine(LoadPresentDialog());
                break;
            case "Quest":
                {
                    yield return StartCoroutine(OnClickQuestIcon());
                    break;
                }
            default:
                break;
            }

            yield return StartCoroutine(StartAvatarAnimation(false));
        }

        /// <summary>
        /// Returns at once when no dialog is open. Otherwise it polls each frame until the dialog
        /// count reaches 0, then waits 0.4 seconds more.
        /// </summary>
        public IEnumerator TryWaitCloseDialog()
        {
            if (Global.History.DialogCount() > 0)
            {
                while (Global.History.DialogCount() > 0)
                {
                    yield return 0;
                }

                //受け取り後の既存演出が終わるのを待つ
                yield return new WaitForSeconds(0.4f);
            }
        }

        /// <summary>
        /// visitorAvatarView is null-checked, but myAvatarView is not.
        /// </summary>
        public void RestartAvatarAnimation()
        {
            myAvatarView.Play();

            if (visitorAvatarView != null)
            {
                visitorAvatarView.Play();
            }
        }

        /// <summary>
        /// With a visitor and no restart, a greeting sound plays and both avatars greet. If the
        /// visitor has a profile and the message is not already shown, the message is opened and
        /// playback waits for OnProfileDisabled. In every other visitor case, OnProfileDisabled
        /// runs after 2 seconds. Without a visitor, only your own avatar plays.
        /// </summary>
        protected IEnumerator StartAvatarAnimation(bool restart)
        {
            if (visitor != null)
            {
                if (!restart)
                {
                    SyAudio.PlaySE("SE_007");
                    SyAudio.PlayCV("VC_020");
                    myAvatarView.Greet(false);
                    visitorAvatarView.Greet(true);
                }
                if (visitor.hasProfile() && !restart && !profileMessageObj.activeSelf)
                {
                    profileMessageObj.SetActive(true);
                }
                else
                {
                    yield return new WaitForSeconds(2.0f);
                    OnProfileDisabled();
                }
            }
            else
            {
                myAvatarView.Play();
            }
        }

        /// <summary>
        /// Reads visitor.canHelp, so a visitor must be set. The help icon follows that flag, and
        /// then both avatars play.
        /// </summary>
        public void OnProfileDisabled()
        {
            if (profileMessageObj.activeSelf)
            {
                profileMessageObj.SetActive(false);
            }
            helpIconObj.SetActive(visitor.canHelp);
            visitorAvatarView.Play();
            myAvatarView.Play();
        }

        public void LoadMyStatusDialog()
        {
            ControllerRequest req = ControllerRequest.Create(new object[]{
                  "IsBack", false
            });
            // Opens the status dialog for your own user, because no "Uid" is passed.
            Global.SceneManager.InstantiateDialog(statusDialogPrefab, req, dialogParent, null);
        }

        public void LoadFriendStatusDialog()
        {
            // Without a visitor, no dialog is opened.
            if (visitor == null)
            {
                return;
            }
            ControllerRequest req = ControllerRequest.Create(new object[]{
                  "Uid", visitor.uid,
                  "IsBack", false
            });
            Global.SceneManager.InstantiateDialog(statusDialogPrefab, req, dialogParent, null);
        }

        private void OnLoadKitchenOther()
        {
            // The visitor uid is passed as a string.
            Global.SceneManager.LoadScene("KitchenOther", ControllerRequest.Create(new object[]{
                "Uid", visitor.uid.ToString()
            }));
        }

        /// <summary>
        /// Does nothing while any dialog is open. Once the modal quest dialog finishes, only the
        /// quest part of the icon list is refreshed.
        /// </summary>
        public IEnumerator OnClickQuestIcon()
        {
            if (DialogCount > 0)
            {
                yield break;
            }
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
                questDialogPrefab,
                null,
                dialogParent,
                null,
                null
               ));
            yield return StartCoroutine(UpdateIconList(IconListUpdateType.quest));
        }

        public void OnClikcBbsIcon()
        {
            ControllerRequest req = ControllerRequest.Create(new object[]{
                "Uid", Global.UserService.OwnUser.uid
            });            
            Global.SceneManager.LoadScene("SocialFeed", req);
        }

        /// <summary>
        /// Same guard as the quest icon. The callback updates the present count, and the present
        /// request then refreshes it from the server.
        /// </summary>
        public IEnumerator LoadPresentDialog()
        {
            if (DialogCount > 0)
            {
                yield break;
            }
            yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(
                presentDialog.gameObject,
                null,
				dialogParent,
				PresentDialogCallback,
				null
                ));
            yield return StartCoroutine(UpdateIconList(IconListUpdateType.present));
        }

        public void PresentDialogCallback(DialogController controller)
        {
            var present = controller as App.Controller.My.MyPresentController;
            // Casts without a type check, so it expects the closed dialog to be a
            // MyPresentController.
            myrstn.num_present = present.total;
        }

        public void LoadPromotionEventScene(Promotion promotion)
        {
            // A promotion without a view changes no scene. Otherwise the view name is loaded with
            // an empty request.
            if (promotion.view == null)
            {
                return;
            }
            Global.SceneManager.LoadScene(promotion.view, ControllerRequest.Create(new object[]{
            }));
        }

        public void ShowPresentNavigation()
        {
            if (presetBoxNavigation != null
                && !presetBoxNavigation.activeSelf)
            {
                presetBoxNavigation.SetActive(true);
            }
        }

        /// <summary>
        /// Keeps the gesture object active exactly when no dialog is open. Example: two dialogs
        /// open while it is active makes the condition true, so it is deactivated.
        /// </summary>
        void Update()
        {
            if (fingureGesture != null && ((DialogCount > 0) == fingureGesture.activeSelf))
            {
                fingureGesture.SetActive(!fingureGesture.activeSelf);
            }
        }

        /// <summary>
        /// The flag is cleared before the request and set when it returns. OnLoad waits on it.
        /// </summary>
        public IEnumerator StartPromotionListGet()
        {
            m_IsPromotionGetEnd = false;
            yield return StartCoroutine(promotionService.RequestList(false));
            m_IsPromotionGetEnd = true;
        }

        /// <summary>
        /// Debug controls drawn only when debug objects may be shown. The time button doubles the
        /// time scale up to 100. Example: 64 becomes 100 instead of 128, and 100 stays 100.
        /// </summary>
        void OnGUI() {
			
            if (Global.CanDisplayDebugObject == true) {
		        if (GUI.Button(new Rect(40f, 480f, 60f, 40f), "Start")) {
                    myAvatarView.Play();
				}
		        if (GUI.Button(new Rect(100f, 480f, 60f, 40f), "Pause")) {
                    myAvatarView.Pause();
				}
                if (visitor != null)
                {
                    if (visitorAvatarView.gameObject.activeSelf)
                    {
                        if (GUI.Button(new Rect(40f, 520f, 100f, 40f), "Hide Other"))
                        {
                            visitorAvatarView.gameObject.SetActive(false);
						}
					}
                    else
                    {
                        if (GUI.Button(new Rect(40f, 520f, 100f, 40f), "Show Other"))
                        {
                            visitorAvatarView.gameObject.SetActive(true);
						}
					}
				}
                if (GUI.Button(new Rect(40f, 560f, 60f, 40f), "Time " + Time.timeScale))
                {
                    float tmp = Time.timeScale * 2.0f;
                    Time.timeScale = (tmp <= 100.0f) ? tmp : 100.0f; 
                }
                if (GUI.Button(new Rect(100f, 560f, 60f, 40f), "Reset"))
                {
                    Time.timeScale = 1.0f; 
                }
        	 }
	 }

		/// <summary>
		/// Finds the controller on the object tagged "NGUI_MyRstrn". Returns null when no such
		/// object exists.
		/// </summary>
		public static CinemaMyController getMyController() {
			GameObject root_my = GameObject.FindGameObjectWithTag("NGUI_MyRstrn");
			if(root_my == null) {
				return null;
			}
			CinemaMyController controller = root_my.GetComponent<CinemaMyController>();
			return controller;
		}
		
		/// <summary>
		/// Returns null when no object carries the tag.
		/// </summary>
		public static GameObject getRoot3DMyRstrn() {
			GameObject root_3d_my = GameObject.FindGameObjectWithTag("3D_MyRstrn");
			if(root_3d_my == null) {
				return null;
			}
			return root_3d_my;
		}
		
		/// <summary>
		/// Does nothing when no controller is found by tag.
		/// </summary>
		public static void setIsShowDialogTrue() {
			CinemaMyController controller = getMyController();
			if(controller == null) {
				return;
			}
			controller._isShowDialog = true;
		}
		
		public static void setIsShowDialogFalse() {
			CinemaMyController controller = getMyController();
			if(controller == null) {
				return;
			}
			controller._isShowDialog = false;
		}

        /// <summary>
        /// The base unload runs first, then the debug dialog is closed.
        /// </summary>
        public override IEnumerator OnUnload()
        {
            yield return StartCoroutine(base.OnUnload());
            Global.SceneManager.CloseDialog(_cinemaDebug);
        }

		public bool IsShowDialog() {
			return _isShowDialog;
		}

		/// <summary>
		/// Sets the shared cache that the next OnLoad reuses within the 300-second window.
		/// </summary>
		public static void SetMyrstnCache(Myrstn m)
		{
			cachedMyrstn = m;
		}
	}
}
