/*
 * Base behaviour for screen controllers. It drives a lifecycle of prepare, load, load animation,
 * unload and unload animation, each run as a coroutine and guarded by flags so repeated calls do
 * nothing. Start boots the app if it has not been booted and, when no one else has loaded or
 * unloaded the controller, runs the whole load sequence itself. Subclasses override OnPrepareLoad,
 * OnLoad, OnUnload and the animation hooks, and callers may set the two completion delegates to
 * run code after the show or hide animation. It also offers helpers for a confirm dialog, a
 * tap-blocking object and a loading icon.
 */
using UnityEngine;
using System.Collections;
using App.View;

/// <summary>
/// Signature for coroutines that are started after a show or hide animation finishes.
/// </summary>
public delegate IEnumerator AnimationComplete();

namespace App.Controller
{
	public abstract class ControllerBase : MonoBehaviour, IController
	{
		[SerializeField] protected App.View.Animation.ControllerAnimation	controllerAnimation;
		public AnimationComplete	loadAnimationCompleted;
		public AnimationComplete	unloadAnimationCompleted;
		
		[SerializeField] protected GameObject tapGirdGlobal;
		
		[SerializeField] protected ConfirmDialogController cln;
		/// <summary>
		/// Set true by the cancel callback of ActionConfirmDialog and reset to false each time that
		/// dialog is opened.
		/// </summary>
		protected bool isCancelConfirm = false;
		
		protected Dispatcher	dispatcher = new Dispatcher();
		protected bool 			isPrepared = false;
		/// <summary>
		/// loadCalled blocks a second Load until Unload, Reload or OnActiveCacheScene clears it;
		/// Start checks it together with unloadCalled to avoid a duplicate load.
		/// </summary>
		protected bool			loadCalled = false;
		protected bool			loadAnimationEnded = false;
		protected bool			unloadCalled = false;
		protected bool			isShowAnimating = false;
		
		public bool IsShowAnimating
		{
			get {
				return isShowAnimating;
			}
			protected set {
				isShowAnimating = value;
			}
		}
		
		public Dispatcher Dispatcher
		{
			get { return dispatcher; }
		}
		
		// ここからローディングアイコンに関して
		[SerializeField]
		protected GameObject pfLoadingIcon;
		
		/// <summary>
		/// Instance of the loading icon prefab; it is non-null while the icon is shown, which keeps
		/// ShowLoadingIcon from adding a second one.
		/// </summary>
		protected UISprite clo;
		
		private ControllerBase	cachedParentController;
		
		public virtual IEnumerator Start()
		{
			// Boots and initializes the app once when this scene is started directly; in debug
			// builds a flag on AppInitialize is set first.
			if(AppInitialize.Booted == false) {
				if(Debug.isDebugBuild) {
					AppInitialize.isInitStartOtherScene = true;
				}
				
				AppInitialize.Boot();
				yield return AppInitialize.Initialize();
				yield return AppInitialize.Load();
			}
			
			// If a scene manager already called Load or Unload before Start ran, the self-driven
			// sequence is skipped.
			if(loadCalled == false && unloadCalled == false) {
				App.Util.BgmManager.PlayBySceneName(Application.loadedLevelName.ToString());
				yield return PrepareLoad(null);
				yield return Load(null, true, false);
				yield return LoadAnimation(false);
			}
		}
		
		public UICamera uICamera { get; set; }
		
		public YieldInstruction PrepareLoad(ControllerRequest request = null)
		{
			// Prepare runs once per instance because isPrepared is never reset in this class; the
			// null return lets callers yield on it and wait only one frame.
			if(isPrepared == true) {
				return null;
			}
			
			isPrepared = true;
			
			if(request == null) {
				request = new ControllerRequest();
			}
			
			return SyGlobal.BeginCoroutine(OnPrepareLoad(request));
		}
		
		public virtual IEnumerator OnPrepareLoad(ControllerRequest request)
		{
			yield break;
		}
		
		public virtual YieldInstruction Load(ControllerRequest request = null, bool pushHistory = true, bool isBack = false)
		{
			// A hidden object is reactivated first, since Unity cannot start a coroutine on an
			// inactive GameObject.
			if(gameObject.activeSelf == false) {
				gameObject.SetActive(true);
			}
			
			// Only the first call after a reset starts OnLoad; later calls return null, which a
			// yield treats as a one-frame wait.
			if(loadCalled == false) {
				loadCalled = true;
				loadAnimationEnded = false;
				unloadCalled = false;
				if(request == null) {
					request = new ControllerRequest();
				}
				
				// LoadInternal runs synchronously before OnLoad so subclasses can set up state
				// first.
				LoadInternal(request);
				
				return StartCoroutine(OnLoad(request));
			}
			
			return null;
		}
		
		protected virtual void LoadInternal(ControllerRequest request)
		{
		}
		
		public YieldInstruction LoadAnimation(bool isBack = false)
		{
			return StartCoroutine(LoadAnimationRoutine(isBack));
		}
		
		protected IEnumerator LoadAnimationRoutine(bool isBack = false)
		{
			// isShowAnimating stays true until the show callback fires or, with no animation,
			// until the end of this routine.
			isShowAnimating = true;
			LoadAnimationStart();
			
			if(controllerAnimation != null) {
				bool completed = false;
				controllerAnimation.Show(() => {
					completed = true;
					// isShowAnimating is cleared by the animation callback, or below when there
					// is no animation.
					isShowAnimating = false;
				}, isBack);
				
				// Polls once per frame until Show reports completion.
				while(completed == false) {
					yield return 0;
				}
			}
			
			isShowAnimating = false;
			LoadAnimationCompleted();
		}
		
		protected virtual void LoadAnimationStart()
		{
		}
		
		protected virtual void LoadAnimationCompleted()
		{
			// The delegate is started as its own coroutine and not awaited, so loadAnimationEnded
			// becomes true before it finishes.
			if(loadAnimationCompleted != null) {
				StartCoroutine(loadAnimationCompleted());
			}
			loadAnimationEnded = true;
		}
		
		public void Reload(ControllerRequest request = null, bool pushHistory = true)
		{
			// Clearing the flags lets Load run OnLoad again, and this path passes isBack as true.
			loadCalled = false;
			loadAnimationEnded = false;
			Load(request, pushHistory, true);
		}
		
		public IEnumerator ReloadCoroutine(ControllerRequest request = null, bool pushHistory = true)
		{
			loadCalled = false;
			loadAnimationEnded = false;
			yield return Load(request, pushHistory, true);
		}
		
		public virtual YieldInstruction Unload(bool isBack = false)
		{
			// Resets loadCalled so a later Load can run again, and sets unloadCalled so a pending
			// Start will not auto-load.
			loadCalled = false;
			loadAnimationEnded = false;
			unloadCalled = true;
			
			return StartCoroutine(OnUnload());
		}
		
		public YieldInstruction UnloadAnimation(bool isBack = false)
		{
			return StartCoroutine(UnloadAnimationRoutine(isBack));
		}
		
		public IEnumerator UnloadAnimationRoutine(bool isBack)
		{
			if(controllerAnimation != null) {
				bool completed = false;
				controllerAnimation.Hide(() => {
					// The unload delegate is cleared after it starts, so it runs once per
					// assignment, while the load delegate stays set.
					if(unloadAnimationCompleted != null) {
						StartCoroutine(unloadAnimationCompleted());
						unloadAnimationCompleted = null;
					}
					completed = true;
				}, isBack);
				
				while(completed == false) {
					yield return 0;
				}
			}
		}
		
		public virtual IEnumerator OnLoad(ControllerRequest request)
		{
			yield break;
		}
		
		public virtual IEnumerator OnUnload()
		{
			yield break;
		}
		
		public ControllerBase GetParentController()
		{
			// The parent lookup runs once and is cached; with no parent or no controller above,
			// the result stays null and the search repeats on the next call.
			if(cachedParentController == null && gameObject.transform.parent != null) {
				cachedParentController = NGUITools.FindInParents<ControllerBase>(gameObject.transform.parent.gameObject);
			}
			
			return cachedParentController;
		}
		
		/// <summary>
		/// スタック内にて使用中のシーンを再アクティブ化した時に呼ばれます
		/// override 前提です
		/// </summary>
		public virtual void OnActiveCacheScene()
		{
			// Clearing the flags lets the next Load call run OnLoad again for the reactivated
			// scene.
			loadCalled = false;
			loadAnimationEnded = false;
		}
		
		/// <summary>
		/// スタック内にて使用中のシーンを非アクティブ化した時に呼ばれます
		/// override 前提です
		/// </summary>
		public virtual void OnDeactiveCacheScene()
		{
			App.View.Common.Button.MenuButton.ForceHideMenu();
		}
		
		protected UICamera GetUICamera()
		{
			UICamera camera = NGUITools.FindInParents<UICamera>(gameObject);
			return camera;
		}
		
		public void OnEvent(System.Action action = null)
		{
			if(action != null) {
				action();
			}
		}
		
		public void OnTapGirdGlobal(bool active)
		{
			if(tapGirdGlobal != null) {
				tapGirdGlobal.SetActive(active);
			}
		}
		
		/// ダイアログを表示するアクション
		public IEnumerator ActionConfirmDialog(string message)
		{
			// Reset before opening so a caller can check isCancelConfirm after this coroutine to
			// see whether cancel was pressed.
			isCancelConfirm = false;
			
			System.Action callback = () => {
				isCancelConfirm = true;
			};
			
			ControllerRequest request = ControllerRequest.Create(
				"Text", message,
				"CancelButtonAction", callback
			);
			
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(cln.gameObject, request));
		}
		
		/// ローディングアイコン表示時に呼ぶメソッド
		public void ShowLoadingIcon()
		{
			// Needs a prefab, and adds at most one icon as a child of this object.
			if(pfLoadingIcon != null && clo == null) {
				
				clo = NGUITools.AddChild(this.gameObject, pfLoadingIcon).GetComponent<UISprite>();
				clo.MakePixelPerfect();
				
			}
		}
		
		/// ローディングアイコン削除時に呼ぶメソッド
		public void HideLoadingIcon()
		{
			if(clo != null) {
				Destroy(clo.gameObject);
				// Clearing the reference lets ShowLoadingIcon create a new icon later.
				clo = null;
			}
		}
	}
}
