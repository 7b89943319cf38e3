/*
 * Base class for scene controllers. On Awake it caches the scene-load update cache, registers
 * itself with the scene manager, adds a SceneAnimation component when none is set, and applies the
 * device language to localized text. WebSchemeEvent maps a message string to coroutines that
 * refetch user, status or item data from global services and then reinitialize the header.
 * LoadInternal starts a loop that watches the Escape key. Each press is handled in this order:
 * ignore it while touch is disabled, close the top dialog, step back in the tutorial, offer to
 * quit on root scenes, or else load the "My" scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using App.Util;
using App.View.Animation;
using Sy.Util;
using App.View.Common;

namespace  App.Controller
{
	public class SceneController : ControllerBase 
	{
		/// <summary>
		/// Filled by CacheAccessLines during Awake, before the scene is registered, so subclasses
		/// can read it from then on.
		/// </summary>
		protected App.Util.CacheManager.Cache<CommonEnum.UpdateType, Arguments> cache_sceanLoad_update;

		[SerializeField]
		private TweenAlpha maskTextureView;
		[SerializeField]
		private TweenAlpha maskTextureUI;

		public int DialogCount
		{
			get;
			set;
		}

		virtual public void Awake()
		{

			//プレファブにアタッチしていない場合はここでやる処理

			//画面のアクセスの多いメソッドをキャッシュに保存する
			CacheAccessLines();

			//シーンを登録（シーンの多重起動防止）
			Global.SceneManager.RegistScene(this);

			// The component is added only when none is assigned, so an animation already set on
			// the prefab is kept.
			if (controllerAnimation == null)
			{
				controllerAnimation = SyUtil.GetOrAddConponent<SceneAnimation>(gameObject);
			}
			
			SetLocalize();
		}

		/// <summary>
		/// Matching is exact and case-sensitive. An unrecognised message yields nothing and
		/// finishes at once.
		/// </summary>
		virtual public IEnumerator WebSchemeEvent(string message)
		{
			if(message == "updateall")
			{
				yield return StartCoroutine(UpdateAll());
			}
			if(message == "updateuser")
			{
				yield return StartCoroutine(UpdateUser());
			}
			if(message == "updatestatus")
			{
				yield return StartCoroutine(UpdateStatus());
			}
			if(message == "updateitem"){
				yield return StartCoroutine(UpdateItem());
			}
		}

		/// <summary>
		/// ユーザーとアイテムを更新する
		/// </summary>
		virtual protected IEnumerator UpdateAll()
		{
			// The user is refreshed before the items, and each request waits for the previous one
			// to finish.
			yield return StartCoroutine(UpdateUser());
			yield return StartCoroutine(UpdateItem());
		}
		
		virtual protected IEnumerator UpdateUser()
		{
			// 再取得を促して、取得処理
			Global.UserService.ReloadOwnUser = true;
			yield return StartCoroutine(Global.UserService.RequestOwnUser());
			// The header is reinitialized only after the request coroutine completes, so it reads
			// the refreshed user.
			View.Navi.HeaderNavi.GetInstance().CallInitialize();
		}
		virtual protected IEnumerator UpdateStatus()
		{
			yield return StartCoroutine(Global.UserService.RequestSimplestatus ());
			View.Navi.HeaderNavi.GetInstance().CallInitialize();
		}
		virtual protected  IEnumerator UpdateItem()
		{
			// The three item requests run one after another, each waiting for the previous one to
			// complete.
			yield return StartCoroutine(Global.InteriorItemService.RequestPaginateList(1, 10, null, true));
			//家具リストの更新
			yield return StartCoroutine(Global.UserClosetService.RequestUserCloset());
			//とっておくリストの更新。
			yield return StartCoroutine(Global.UserConsumeService.RequestUserConsume());
		}
		
		/// <summary>
		/// Virtual so subclasses can cache further entries. Awake calls it first.
		/// </summary>
		virtual protected void CacheAccessLines()
		{
			cache_sceanLoad_update = Global.CacheManager.Get<CommonEnum.UpdateType, Arguments>(CommonEnum.Category.SceanLoad_Update);
		}
		
		// from == 0は完全に隠しているとき
		public void PlayMaskView(float from, float to, EventDelegate.Callback callback = null)
		{
			// Each call with a callback adds a one-shot handler to onFinished, so it fires on the
			// next finish only and is then removed.
			if (callback != null)
				EventDelegate.Add(maskTextureView.onFinished, callback, true);
			maskTextureView.from = from;
			maskTextureView.to = to;
			// Reset before Play restarts the tween from the new from value, even if an earlier run
			// is still in progress or has finished.
			maskTextureView.Reset();
			maskTextureView.Play();
		}
		/// <summary>
		/// Unlike PlayMaskView, the callback has no default, so callers must pass one or null
		/// explicitly.
		/// </summary>
		public void PlayMaskUI(float from, float to, EventDelegate.Callback callback)
		{
			if (callback != null)
				EventDelegate.Add(maskTextureUI.onFinished, callback, true);
			maskTextureUI.from = from;
			maskTextureUI.to = to;
			maskTextureUI.Reset();
			maskTextureUI.Play();
		}

		protected void SetLocalize()
		{
			// The localization prefab is created once and kept in Global, so later scenes reuse
			// the same instance.
			if (Global.AppLocalizationObj == null)
			{
				Global.AppLocalizationObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Localization"), Vector3.zero, Quaternion.identity) as GameObject;
			}

			// 現在の言語を確認
			string currentLanguage = String.Empty;
			currentLanguage = LanguagePlugin.CurrentLanguage();
			Localization.instance.currentLanguage = currentLanguage;
			// The language is set on Localization first, so TextView.Localize works with the
			// language just chosen.
			App.View.Common.TextView.Localize(Localization.instance.currentLanguage);
		}

		protected override void  LoadInternal(ControllerRequest request)
		{
			// Unity cannot start a coroutine on an inactive GameObject, so an inactive scene does
			// not start the back-key watcher.
			if (!gameObject.activeSelf) 
			{
				return;
			}

			StartCoroutine(WaitForBackPressed());
		}

		/// <summary>
		/// Checks once per fixed update for the object's lifetime. A press is fully handled,
		/// including any wait on the quit dialog, before checking resumes.
		/// </summary>
		private IEnumerator WaitForBackPressed()
		{
			while (true)
			{
				if (Input.GetKeyUp(KeyCode.Escape))
				{
					yield return StartCoroutine(BackPressed());
				}
				yield return new WaitForFixedUpdate();
			}
		}

		private IEnumerator BackPressed()
		{
			// While touch is disabled, back presses are dropped rather than queued.
			if (!Global.SceneManager.TouchEnabled())
			{
				yield break;
			}

			if (TryBackDialog())
			{
				yield break;
			}
			
			if (TryBackTutorial())
			{
				yield break;
			}

			if(TryBackScene())
			{
				yield return StartCoroutine(ShowApplicationQuitDialog());
				yield break;
			}
			// Reached only by non-root scenes with no dialog or tutorial step to consume the
			// press.
			Global.SceneManager.LoadScene("My", null);
		}

		private bool TryBackDialog()
		{
			var dialog = Global.History.PeekDialog();
			// Matches a substring of the full type name, namespace included. Any controller under
			// a namespace containing "Tutorial" therefore never closes dialogs with back.
			if (GetType().ToString().Contains("Tutorial")) {
				return false;
			}

			if (dialog != null)
			{
				// Directive tutorial and effect dialogs are left open but still return true, so
				// the back press is consumed while they are on top.
				if (!(dialog is App.Controller.DirectiveTutorial.DirectiveTutorialController)
				    && !(dialog is EffectDialogController))
				{
					Global.SceneManager.CloseDialog(dialog);
				}
				return true;
			}

			return false;
		}

		virtual protected bool TryBackScene()
		{
			// Returning true marks a root scene, which leads to the quit dialog. Matching is by
			// substring of the full type name, so for example any name containing "MyController"
			// also counts.
			var type = GetType().ToString();
			if (type.Contains("TopController") ||
				type.Contains("MyController") ||
				type.Contains("Tutorial"))
			{
				return true;
			}

			return false;
		}

		private bool TryBackTutorial()
		{
			var type = GetType().ToString();
			if (type.Contains("TutorialInitializeController"))
			{
				// The name test alone is not enough, so the as-cast checks the real type before
				// the controller is used.
				var tutorialInitializeController = this as App.Controller.Tutorial.TutorialInitializeController;
				if (tutorialInitializeController != null && tutorialInitializeController.CanBack)
				{
					// The press is consumed only when the tutorial reports that it can go back.
					// Otherwise control falls through to the scene checks.
					tutorialInitializeController.GoToPrevios();
					return true;
				}
			}

			return false;
		}

		private IEnumerator ShowApplicationQuitDialog()
		{
			// The dialog sets this through the callback passed under "CancelButtonAction".
			var isCancel = false;
			var path   = "Prefabs/Global/Dialog/ApplicationQuitConfirmDialog";
			var prefab = Resources.Load(path) as GameObject;
			// If the prefab fails to load, the app quits immediately without asking.
			if (prefab != null)
			{
				Action callback = () => isCancel = true;
				var request = ControllerRequest.Create("CancelButtonAction", callback);
				yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(prefab, request));
				// When the modal closes without cancel, execution continues to the quit.
				if (isCancel)
				{
					yield break;
				}
			}
			Application.Quit();
		}
	}
}
