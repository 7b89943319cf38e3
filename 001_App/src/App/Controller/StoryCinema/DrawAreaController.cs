/*
 * Front for a story cinema screen. It passes stage, character, motion, text, fade and camera
 * commands to the avatars camera panel, and drives a title curtain view for the opening, the
 * titles and the closing. Title strings go through the inherited dispatcher under the two bind
 * paths before the title animation plays. A wait starts a coroutine that signals completion after
 * the delay, through either the normal or the auto completion handler. The BGM name is only stored
 * here until PlayBGM is called.
 */
namespace App.Controller.StoryCinema {
	using UnityEngine;
	using System.Collections;

	using Sy.Util;
	using App.Model.StoryCinema;
	using App.Model.StoryCinema.Event;
	using App.Controller;
	using static SsSprite;
	using App.View.StoryCinema;

	public class DrawAreaController : CinemaPanelControllerBase {

		public AvatarsCameraPanelController avatars_camera_panel_controller;

		public const string BIND_PATH_CAPTER_TITLE = "ChapterTitle";
		public const string BIND_PATH_STORY_TITLE = "StoryTitle";

		public TitleCurtainView title_curtain_view;

		private string bgm = null;

		public void PlayOpeningCurtainMovie () {
			title_curtain_view.OpenTitleCurtain ();
		}

		/// <summary>
		/// Both paths are set before a single Notify, so the bound labels refresh together before
		/// the animation starts.
		/// </summary>
		public void PlayTitleMovie (string chapter_title, string story_title) {
			dispatcher.Set (BIND_PATH_CAPTER_TITLE, chapter_title);
			dispatcher.Set (BIND_PATH_STORY_TITLE, story_title);
			dispatcher.Notify ();

			title_curtain_view.PlayTitleAnimation ();
		}
		/// <summary>
		/// Skipping calls the title completion handler directly, so the flow goes on as if the
		/// animation had finished.
		/// </summary>
		public void SkipTitleMovie () {
			onCompleteTitle();
		}

		/// <summary>
		/// Loads the stage texture by stage_id; the panel receives it only when the load callback
		/// runs, and the failure callback does nothing.
		/// </summary>
		public void SetStage (CinemaStage stage) {

			Sy.AssetLoader.Instance.Load (gameObject, stage.stage_id, string.Empty, typeof(Texture), (_object) => {
				avatars_camera_panel_controller.SetStage ((Texture)_object);
			}, () => {
			});
		}
		/// <summary>
		/// Only stores the name; nothing plays until PlayBGM.
		/// </summary>
		public void SetBGM (string bgm) {
			this.bgm = bgm;
		}
		public void SetChara (CinemaCharacter chara) {
			avatars_camera_panel_controller.SetChara (chara);
		}

		public void MoveChara (CinemaMove move, CinemaSequence.TRAN_MODE mode) {
			avatars_camera_panel_controller.MoveChara (move, mode);
		}

		public void PlayAct (CinemaAction cinema_action, CinemaSequence.TRAN_MODE mode) {
			avatars_camera_panel_controller.PlayAct (cinema_action, mode);
		}

		public void TalkLine (CinemaText cinema_text, CinemaSequence.TRAN_MODE mode) {
			avatars_camera_panel_controller.TalkLine (cinema_text, mode);
		}

		public void SkipTalkLine (CinemaText cinema_text, CinemaSequence.TRAN_MODE mode) {
			avatars_camera_panel_controller.SkipTalkLine (cinema_text, mode);
		}

		/// <summary>
		/// Reports completion through the normal sequence handler after wait seconds of scaled
		/// time; for example, a wait of 1.5 signals after 1.5 seconds.
		/// </summary>
		public void WaitScene (CinemaWait wait) {
			StartCoroutine(_WaitScene(wait));
		}
		IEnumerator _WaitScene (CinemaWait _wait) {
			yield return new WaitForSeconds(_wait.wait);
			onCompleteNormalSequence();
		}

		/// <summary>
		/// Same delay as WaitScene, but completion goes through the auto sequence handler instead.
		/// </summary>
		public void WaitSceneWithAutoRestart (CinemaWait wait) {
			StartCoroutine(_WaitSceneWithAutoRestart(wait));
		}
		IEnumerator _WaitSceneWithAutoRestart (CinemaWait _wait) {
			yield return new WaitForSeconds(_wait.wait);
			onCompleteAutoSequence();
		}

		/// <summary>
		/// Does nothing while no BGM has been set.
		/// </summary>
		public void PlayBGM () {
			if (bgm != null) {
				SyAudio.PlayBGM (bgm);
			}
		}

		/// <summary>
		/// Reports the current event as done at once, with no wait, through the auto or the normal
		/// handler.
		/// </summary>
		public void ChangeStatusAutoNextSequence () {
			onCompleteAutoSequence();
		}
		public void ChangeStatusNormalNextSequence () {
			onCompleteNormalSequence();
		}

		public void FadeOut (CinemaFadeOut fade_out) {
			avatars_camera_panel_controller.FadeOut (fade_out);

		}

		public void FadeIn (CinemaFadeIn fade_id) {
			avatars_camera_panel_controller.FadeIn (fade_id);
		}

		public void ClearDrawArea () {
			title_curtain_view.Init ();
		}

		public void ShowPreStartMessage (CinemaPreAnime pre) {
			avatars_camera_panel_controller.ShowPreStartMessage (pre);
		}

		public void SkipPreAnimation (CinemaPreAnime pre) {
			avatars_camera_panel_controller.SkipPreAnimation (pre);
		}

		public void ShowNextTitle (CinemaPreAnime pre) {
			avatars_camera_panel_controller.ShowNextTitle (pre);
		}

		public void ZoomIn (CinemaCamera camera) {
			avatars_camera_panel_controller.ZoomIn (camera);
		}
		public void ZoomOut (CinemaCamera camera) {
			avatars_camera_panel_controller.ZoomOut (camera);
		}
		public void HideTitle () {
			title_curtain_view.HideTitle ();
		}
		/// <summary>
		/// The view is activated first so its curtain animation can run even if the view was
		/// hidden; the callback is passed on to the view.
		/// </summary>
		public void CloseCurtaion (AnimationCallback _callback) {
			title_curtain_view.gameObject.SetActive (true);
			title_curtain_view.CloseCurtaion (_callback);
		}
	}
}
