/*
 * Abstract base for feature event dialogs. OnLoad gets the feature from the request, or requests
 * the index for a type. It then plays any cut-scene, sends join or finish, loads the final ranking
 * once the feature is over, shows the objects for the current term and publishes teaser, session
 * and banner state. Subclasses implement OnButtonAction and use feature, isChangeTerm and service.
 * Moves to other dialogs close this one first and keep the next dialog's request in the request
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Controller.StoryCinema;
using App.Model;
using App.Model.Feature;
using App.Service;
using App.View;
using App.View.Common;
using App.View.Common.Button;
using UnityEngine;

namespace App.Controller.Feature {
	public abstract class FeatureDialog : DialogController {
		/// <summary>
		/// Pairs a term name with the object shown during that term, as used by ChangeTermObj.
		/// </summary>
		[Serializable]
		public class FeatureTerm {
			public string name;
			public GameObject gameObject;
		}

		//================================================================================
		// フィールド.
		//================================================================================

		protected static bool isForceRequest = false;

		[SerializeField] protected AlertDialogController alertDialog;
		[SerializeField] private CinemaDialogController cinemaDialog;
		[SerializeField]
		protected FeatureBannerController featureBannerController;
		[SerializeField] private LoadWebViewDialogButton[] howtoButtonList;
		[SerializeField] private RankingDialogController rankingDialog;

		[SerializeField] private AvatarContainerViewBase avatarContainer;
		[SerializeField] private SingleText message;
		[SerializeField] private SingleText charaName;
		[SerializeField]
		private List<FeatureTerm> featureTerms;
		[SerializeField] private UITexture finishBG;
		[SerializeField]
		protected UISprite sessionFrame;

		protected ControllerRequest request;

		/// <summary>
		/// Kept for the life of the instance; once it is set, TryLoadRankingResult skips the
		/// request, even when the result was empty.
		/// </summary>
		private List<Ranking> rankingList; //読み込み中も含めてのランキングリストに利用.

		/// <summary>
		/// True only when an earlier load on this instance saw a different term.
		/// </summary>
		protected bool isChangeTerm;
		private string cachedTerm;

		protected int initialFrameHeight;

		private Action onClose;

		protected FeatureService service = new FeatureService();

		//================================================================================
		// プロパティ.
		//================================================================================

		protected FeatureBase feature { get; private set; }

		//================================================================================
		// UnityScriptMethod.
		//================================================================================

		void Awake() {
			// Recorded once so that each load can reset the frame height before adding banner
			// space.
			initialFrameHeight = sessionFrame.height;
		}

		//================================================================================
		// パブリックメソッド.
		//================================================================================

		public static void ForceRequest() {
			// The flag is static, so it affects the next load of any feature dialog;
			// FeatureRecipeDialog reads it and clears it.
			isForceRequest = true;
		}

		public override IEnumerator OnLoad(ControllerRequest request) {
			Initialize();

			loadAnimationCompleted = OnLoadAnimationCompleted;

			var feature = request.Get<FeatureBase>("Feature");
			if (feature == null) {
				yield return StartCoroutine(service.RequestIndex(request.Get<string>("Type")));
				this.feature = service.feature;
			} else {
				// An existing feature object is kept when the request carries the same master id,
				// and replaced otherwise.
				if (this.feature == null) {
					this.feature = feature;
				} else if (this.feature.master.id != feature.master.id) {
					this.feature = feature;
				}
			}

			if (this.feature == null) {
				// With no feature, the closed-feature check is dropped and nothing else is set up.
				loadAnimationCompleted = null;
				yield break;
			}

			// The first load has no cached term, so this is false. With "a" cached and the new
			// term "b" it becomes true, and "b" is cached for the next load.
			isChangeTerm = !string.IsNullOrEmpty(cachedTerm) && cachedTerm != this.feature.master.term;
			cachedTerm = this.feature.master.term;
			// Called from OnUnloadAnimationCompleted once the dialog has closed.
			onClose = request.Get<Action>("OnClose");

			// Cut-scene and join or finish come first, then the ranking check, and both finish
			// before the term objects and dispatcher values are set.
			yield return StartCoroutine(TryLoadCinema());
			yield return StartCoroutine(TryLoadRankingResult());

			ChangeTermObj();

			Dispatcher.Set("IsTeaser", this.feature.master.IsTeaser());
			Dispatcher.Set("IsSession", this.feature.master.IsSession());
			Dispatcher.Set("CharaAvatar", this.feature.master.chara);

			// Banner
			sessionFrame.height = initialFrameHeight;

			bool isValid = this.feature.master.IsTeaserOrSession();

			if (featureBannerController != null) {
				featureBannerController.gameObject.SetActive(false);
				// Banners appear only when the master has banners and is in teaser or session;
				// otherwise the banner controller stays inactive.
				if (this.feature.master.HasBanner()) {
					if (isValid) {
						// Because the height is reset to initialFrameHeight above, a 400-high
						// frame becomes 515 on every load instead of 630 on the second.
						sessionFrame.height += 115;

						featureBannerController.BannerList = this.feature.master.banner_list;
						featureBannerController.gameObject.SetActive(true);
					}
				}
			}

			if (howtoButtonList != null) {
				// Every how-to button gets the same path; master id 12 gives
				// "/webview/feature/index?feature_id=12".
				string path = string.Format("/webview/feature/index?feature_id={0}", this.feature.master.id);

				for (int i = 0; i < howtoButtonList.Length; i++) {
					howtoButtonList[i].Url = path;
				}
			}
		}

		//================================================================================

		public override IEnumerator OnUnload() {
			Initialize();
			yield break;
		}

		//================================================================================

		protected override IEnumerator OnUnloadAnimationCompleted() {
			// The base coroutine is started without being awaited, so onClose and the texture
			// unload run at once.
			StartCoroutine(base.OnUnloadAnimationCompleted());

			if (onClose != null) {
				onClose();
			}

			if (finishBG.mainTexture != null) {
				// Releases the podium texture; OnEnable loads it again when the object is next
				// enabled.
				Resources.UnloadAsset(finishBG.mainTexture);
				finishBG.mainTexture = null;
			}
			yield break;
		}

		//================================================================================
		// プライベートメソッド.
		//================================================================================

		private void ChangeTermObj() {
			foreach (FeatureTerm term in featureTerms) {
				term.gameObject.SetActive(false);
			}

			// Only the first term whose name matches the master's term is shown; with no match all
			// stay hidden.
			var myTerm = featureTerms.Find(o => o.name == feature.master.term);
			if (myTerm != null) {
				myTerm.gameObject.SetActive(true);
			}
		}

		//================================================================================
		// コルーチン.
		//================================================================================

		/// <summary>
		/// Cinema表示とFeatureのJoin/Finish申請.
		/// </summary>
		private IEnumerator TryLoadCinema() {
			// teaserかsessionの開始又はfinishの終了なら
			if (feature.CanJoin() || feature.CanFinish()) {
				// カットシーン
				if (feature.master.hasCinema) {
					isShowLoadingIndicator = false;
					// The loading view is hidden before the cut-scene dialog is shown, and this
					// coroutine waits until that dialog is done.
					SceneLoadingSSView.GetInstance().CancelAndHide();
					yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(cinemaDialog.gameObject, feature.CreateCinemaRequest(), GameObject.Find("CinemaPlace")));
				}

				if (feature.master.IsTeaserOrSession()) {
					feature.Join();
				} else if (feature.master.IsFinish()) {
					feature.Finish();
				}
			}
		}
		/// <summary>
		/// 終了していればランキング取得.
		/// </summary>
		private IEnumerator TryLoadRankingResult() {
			// Runs at most once per instance, and only for a finished feature.
			if (rankingList != null || !feature.IsFinish()) {
				yield break;
			}
			// リクエスト待ちの間にとりあえず表示しておく.
			finishBG.mainTexture = Resources.Load<Texture>("Images/event_podium_big");

			yield return StartCoroutine(service.RequestRankingresult(feature.master.id));

			rankingList = service.rankingList;

			// ランキングが無い場合はそのまま閉じる.
			if (rankingList == null || rankingList.Count == 0) {
				// With no rankings, master.Close() is called and nothing is published;
				// OnLoadAnimationCompleted alerts and closes the dialog whenever master.IsClose()
				// is true.
				feature.master.Close();
				yield break;
			}

			string thumbFormat = "RankingThumb{0}";

			foreach (Ranking ranking in rankingList) {
				// Each rank gets its own key, so rank 3's thumbnail URL is published as
				// "RankingThumb3".
				Dispatcher.Set(string.Format(thumbFormat, ranking.rank), ranking.thumb_url);
			}

			Dispatcher.Set("RankingList", rankingList);
		}

		private void OnEnable() {
			if (finishBG.mainTexture == null) {
				finishBG.mainTexture = Resources.Load<Texture>("Images/event_podium_big");
			}
		}

		//================================================================================

		private IEnumerator OnLoadAnimationCompleted() {
			// The dialog stays open unless the feature is missing or its master reports closed.
			if (feature != null && !feature.master.IsClose()) { yield break; }
			StartCoroutine(ClosedFeature());
		}

		//================================================================================

		private IEnumerator ClosedFeature() {
			// The alert is awaited before this dialog closes.
			yield return StartCoroutine(Global.SceneManager.InstantiateDialogModal(alertDialog.gameObject, ControllerRequest.Create("Text", Localization.instance.Get("FeatureDialog_Alert_CanNotJoin"))));
			Global.SceneManager.CloseDialog(this);
		}

		//================================================================================
		// イベント.
		//================================================================================

		private void Initialize() {
			avatarContainer.Init();
			charaName.gameObject.SetActive(false);
			message.gameObject.SetActive(false);
		}

		protected abstract void OnButtonAction(ModelBase model);

		private void OnLoadHowtoDialog() {
			if (feature == null) {
				return;
			}

			string path = string.Format("/webview/feature/index?feature_id={0}", feature.master.id);

			MultiTransition transition = new MultiTransition("webview", path, null);
			transition.Load();
		}

		private void OnLoadRankingDialog() {
			if (feature == null) {
				return;
			}

			// Kept in a field because the unload callback takes no arguments; the ranking dialog
			// opens with it after the close animation.
			request = ControllerRequest.Create("Type", "feature", "Group", feature.master.id.ToString());
			unloadAnimationCompleted = OnUnloadAnimationCompletedLoadRankingDialog;
			Global.SceneManager.CloseDialog(this);
		}

		private IEnumerator OnUnloadAnimationCompletedLoadRankingDialog() {
			Global.SceneManager.InstantiateDialog(rankingDialog.gameObject, request);
			yield break;
		}
	}
}
