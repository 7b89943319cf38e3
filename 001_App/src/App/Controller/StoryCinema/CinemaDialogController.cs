/*
 * Plays a cinema script as a chain of steps. OnLoad fetches the script, wraps it in a
 * CinemaSequenceManager and rewinds it. The start or replay button then runs the current step
 * through RunCurrent, and each completion callback or tap calls NextStep, which either advances or
 * finishes. is_playing gates every callback and button, is_auto lets the views drive progress, and
 * is_step_done lets a tap advance instead of interrupting. Time.timeScale is changed for playback
 * and restored by Finish or OnUnload.
 */
using System.Collections;
using UnityEngine;
using App.Model.StoryCinema.Event;
using App.Service;
using App.View.StoryCinema;

namespace App.Controller.StoryCinema
{
	/// <summary>
	/// 冒険映画を再生するダイアログ。台本をサーバから読み、幕の上にタイトルを出してから幕を開け、
	/// 以降は「次へ」のタップで1ステップずつ、TRAN_STR〜TRAN_ENDの間は自動で進め、ENDで終了ボタンを出す。
	/// ステップの終了はビューから SendMessage (OnComplete*) で届く。
	/// </summary>
	public class CinemaDialogController : DialogController
	{
		public DrawAreaController draw_area_controller;
		public ButtonsAreaView buttons_area_view;

		// 再生せずに戻るボタンで閉じた場合 true。呼び出し側は自分のダイアログを開くのを取りやめる
		public bool m_IsBack;

		private StoryCinemaService service = new StoryCinemaService();
		private CinemaSequenceManager sequence_manager;

		private string cinema_type;
		private int chapter_id;
		private int story_id;
		private string movie_type;
		private float time_scale;
		/// <summary>
		/// StartCinema saves the current Time.timeScale here, and it is written back when playback
		/// stops.
		/// </summary>
		private float default_time_scale = 1f;
		private bool can_return;

		private bool is_playing;
		private bool is_auto;
		// 今のステップが終わり、「次へ」で進める状態
		private bool is_step_done;

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			m_IsBack = false;
			is_playing = false;
			cinema_type = request.Get<string>("cinema_type");
			chapter_id = request.Get<int>("chapter_id");
			story_id = request.Get<int>("story_id");
			movie_type = request.Get<string>("movie_type");
			string scale = request.Get<string>("time_scale");
			// time_scale arrives as text; an empty or missing value means 1, and "2" makes
			// everything scaled by Time.timeScale run twice as fast during playback.
			time_scale = string.IsNullOrEmpty(scale) ? 1f : float.Parse(scale);
			// チュートリアルだけが false を渡す。指定がなければ戻れる
			object canReturn = request.Get<object>("can_return");
			// A can_return value that is present must be a bool, because it is cast directly.
			can_return = canReturn == null || (bool)canReturn;

			yield return StartCoroutine(service.RequestLoad(cinema_type, chapter_id, story_id, movie_type));
			// With no steps, sequence_manager stays null, so Start and Replay do nothing and the
			// dialog closes once its load animation ends.
			if (service.CinemaScript == null || service.CinemaScript.list == null || service.CinemaScript.list.Count == 0) {
				loadAnimationCompleted = CloseAfterLoad;
				yield break;
			}

			sequence_manager = new CinemaSequenceManager(service.CinemaScript.list, draw_area_controller);
			InitCinema();
			buttons_area_view.ActivateStartButton();
			if (!can_return) {
				buttons_area_view.DisableButton(ButtonsAreaView.BUTTON_KIND.BACK_BUTTON);
			}
		}

		public override IEnumerator OnUnload()
		{
			// Closing the dialog mid-play must restore the time scale, or the rest of the app
			// would keep running at the cinema speed.
			if (is_playing) {
				is_playing = false;
				Time.timeScale = default_time_scale;
			}
			yield return StartCoroutine(base.OnUnload());
		}

		private IEnumerator CloseAfterLoad()
		{
			Global.SceneManager.CloseDialog(this);
			yield break;
		}

		/// <summary>
		/// Views report completion while they are reset, so this runs only while not playing.
		/// </summary>
		private void InitCinema()
		{
			sequence_manager.Head();
			is_auto = false;
			is_step_done = false;
			draw_area_controller.avatars_camera_panel_controller.InitAvatarCameraPanel();
			draw_area_controller.ClearDrawArea();
		}

		private void StartCinema()
		{
			is_playing = true;
			// The current scale is saved before it is changed, so Finish and OnUnload restore the
			// scale that was in effect before playback.
			default_time_scale = Time.timeScale;
			Time.timeScale = time_scale;
			buttons_area_view.ActivateCinemaButton();
			RunCurrent();
		}

		private void Finish()
		{
			is_playing = false;
			Time.timeScale = default_time_scale;
			service.SetWatchEndTrue();
			buttons_area_view.ActivateEndButton();
			// This request is not awaited; the end button is already active before it finishes.
			StartCoroutine(service.RequestShow(cinema_type, chapter_id, story_id, movie_type));
		}

		/// <summary>
		/// A step may report completion before its run returns and so start the next step; the
		/// run is therefore the last thing done here.
		/// </summary>
		private void RunCurrent()
		{
			is_step_done = false;
			CinemaStory story = sequence_manager.GetCurrentSequence();
			switch (story.type) {
			case CinemaEventType.T_STR:
				// A title start runs and then advances at once, without waiting for a completion
				// call.
				StartCoroutine(sequence_manager.Run());
				NextStep();
				return;
			case CinemaEventType.ANI:
				// タイトルはどちらのモードでも OnCompleteTitleAnime で終わる
				StartCoroutine(sequence_manager.Run());
				return;
			case CinemaEventType.T_FIN:
				// タイトルが終わったら幕を開ける。続きは OnCompleteCurtainAnime から
				draw_area_controller.PlayOpeningCurtainMovie();
				return;
			// TRAN_STR only switches auto mode on and then falls through, so it runs itself in
			// auto mode, like the steps after it.
			case CinemaEventType.TRAN_STR:
				is_auto = true;
				break;
			case CinemaEventType.TRAN_END:
				// TRAN_END reports only in auto mode; the steps after it wait for taps.
				is_auto = false;
				StartCoroutine(sequence_manager.RunAutoMode());
				return;
			}

			if (is_auto) {
				StartCoroutine(sequence_manager.RunAutoMode());
			} else {
				StartCoroutine(sequence_manager.Run());
			}

			switch (story.type) {
			case CinemaEventType.PRE:
				// 通常のPreは背景とキャプションの演出。モデルは何もしないのでここで出す
				if (story.pre_scene.announce == (int)CinemaPreAnime.ANNOUNCE.ANNOUNCE_NORMAL) {
					var panel = draw_area_controller.avatars_camera_panel_controller;
					// The picture is loaded synchronously from Resources, using the path that
					// GetUrl returns.
					panel.SetPrePicture(Resources.Load<Texture>(story.pre_scene.GetUrl()));
					panel.ShowPrePicture(story.pre_scene);
				}
				break;
			case CinemaEventType.STG:
			case CinemaEventType.SCNG_START:
			case CinemaEventType.SCNG_END:
				// 手動モードでは終了通知がないのでそのまま進める
				if (!is_auto) {
					NextStep();
				}
				break;
			}
		}

		private void NextStep()
		{
			// Next returns null after the last step. In manual mode a run of STG or scene-change
			// steps makes NextStep and RunCurrent call each other once per step within the same
			// call.
			if (sequence_manager.Next() == null) {
				Finish();
				return;
			}
			RunCurrent();
		}

		//---

		void OnCompleteCurtainAnime()
		{
			if (!is_playing) return;
			draw_area_controller.PlayBGM();
			NextStep();
		}

		void OnCompleteTitleAnime()
		{
			if (!is_playing) return;
			NextStep();
		}

		void OnCompleteNormalSequence()
		{
			if (!is_playing) return;
			// When the last step completes, the cinema ends here directly instead of waiting for a
			// tap.
			if (sequence_manager.IsCurrentEnd()) {
				Finish();
				return;
			}
			is_step_done = true;
		}

		void OnCompleteAutoSequence()
		{
			if (!is_playing) return;
			NextStep();
		}

		//---

		public void OnClickStart()
		{
			if (sequence_manager == null || is_playing) return;
			StartCinema();
		}

		/// <summary>
		/// A tap while a step still plays skips it (a pre animation, a line being written).
		/// </summary>
		public void OnClickNext()
		{
			// Taps are ignored in auto mode, where the views advance through
			// OnCompleteAutoSequence.
			if (!is_playing || is_auto) return;
			if (!is_step_done) {
				sequence_manager.GetCurrentSequence().getCinemaSequence().Interrupt(draw_area_controller);
				return;
			}
			NextStep();
		}

		public void OnClickBack()
		{
			if (!can_return || is_playing) return;
			m_IsBack = true;
			Global.SceneManager.CloseDialog(this);
		}

		public void OnClickReplay()
		{
			if (sequence_manager == null || is_playing) return;
			InitCinema();
			StartCinema();
		}

		/// <summary>
		/// シネマ閉じるのと入れ替えで幕を閉じる
		/// </summary>
		public void OnClickClose()
		{
			if (is_playing) return;
			draw_area_controller.CloseCurtaion(OnCloseCurtain);
		}

		private void OnCloseCurtain(SsSprite sprite)
		{
			Global.SceneManager.CloseDialog(this);
		}
	}
}
