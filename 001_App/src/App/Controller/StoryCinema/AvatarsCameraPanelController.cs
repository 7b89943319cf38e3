/*
 * Keeps a registry of story-cinema characters, each keyed by type and id, and forwards cinema
 * events to the avatar panel view. SetChara registers a character and binds its avatar through the
 * dispatcher the first time. Later calls for the same key only refresh direction, status and
 * scale. Move, action and line events are dropped for keys not in the registry. Camera, fade,
 * stage and pre-episode calls pass straight to the two views. InitAvatarCameraPanel and
 * ClearCharacters empty the registry, so characters must be set again afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.StoryCinema.Event;
using App.Model.StoryCinema;
using App.View.StoryCinema;
using UnityEngine;

using TRAN_MODE = App.Model.StoryCinema.CinemaSequence.TRAN_MODE;

namespace App.Controller.StoryCinema {
	public class AvatarsCameraPanelController : CinemaPanelControllerBase {

		public const  	string CHARA_PREFIX 			   = "Chara";

		public const  string BIND_PATH_MY_AVATAR		   = "MyAvatar";
		public const  string BIND_PATH_MY_CHARA      = "MyChara";
		public const  string BIND_PATH_FRIEND_AVATAR_PREFIX = "FriendAvatar_";

		public AvatarsPanelView avatar_panel_view = null;
		public PreAreaView pre_area_view = null;

		/// <summary>
		/// Maps the key from GetAvatarAddressKey to the character data last set for it.
		/// </summary>
		public Dictionary<string, CinemaCharacter> avatars_dictionary = new Dictionary<string, CinemaCharacter>();

		/// <summary>
		/// For example, type 1 and id 42 give "Chara1-42". Type 0 is treated as the player's own
		/// character elsewhere in this class.
		/// </summary>
		public static string GetAvatarAddressKey(int character_type, int character_id)
		{
			return CHARA_PREFIX + character_type + "-" + character_id;
		}

		public void SetChara (CinemaCharacter chara) {
			StartCoroutine(this.SetCharaRoutine(chara));
		}

		/// <summary>
		/// The key is added before the first yield. A repeat call for the same character, even one
		/// arriving while this routine waits on the dispatcher, therefore takes the update path
		/// instead of setting the character up again.
		/// </summary>
		private IEnumerator SetCharaRoutine (CinemaCharacter chara) {
			string key = GetAvatarAddressKey(chara.character_type, chara.character_id);
			if (this.avatars_dictionary.ContainsKey( key )) {
				_updateCharaStatus( key, chara );
				yield break;
			} else {
				// キャラクターを登録
				this.avatars_dictionary.Add( key, chara );
			}

			CinemaCharacter.CHARA_TYPE chara_type;
			if (chara.character_type == 0){
				chara_type = CinemaCharacter.CHARA_TYPE.MY_SELF;
			} else {
				chara_type = CinemaCharacter.CHARA_TYPE.OTHERS;
			}

			// The player's avatar binds under MyAvatar. Others bind under the prefix plus key, for
			// example "FriendAvatar_Chara1-42".
			if(chara.character_type == 0) {
				dispatcher.Set(BIND_PATH_MY_AVATAR, chara.avatar);
			} else {
				dispatcher.Set(BIND_PATH_FRIEND_AVATAR_PREFIX + key, chara.avatar);
			}

			// The view creates the character first, and NotifyAsync then pushes the bound avatar
			// data. Direction, status and scale are applied only after that notification
			// completes.
			this.avatar_panel_view.SetChara( key, chara, chara_type );
			yield return StartCoroutine(dispatcher.NotifyAsync());

			this.avatar_panel_view.SetDirection( key, chara );
			this.avatar_panel_view.SetCharaStatus( key, chara );
			this.avatar_panel_view.SetScale( key, chara );
			// After setup, the avatar object, if the view returns one, is detached from the
			// dispatcher.
			App.View.Common.Bind.AvatarViewBase avatarObj = this.avatar_panel_view.GetChara( key, chara_type );
			if (avatarObj != null) {
				avatarObj.UnRegistDispatcher();
			}
		}

		// キャラの位置の情報をアップデート
		private void _updateCharaStatus( string key, CinemaCharacter chara ) {
			// Unlike first-time setup, this pushes the new data into the existing view entry and
			// binds nothing through the dispatcher.
			this.avatar_panel_view.UpdateCharaData( key, chara );
			this.avatar_panel_view.SetDirection( key, chara );
			this.avatar_panel_view.SetCharaStatus( key, chara );
			this.avatar_panel_view.SetScale( key, chara );
		}

		/// <summary>
		/// キャラクターを移動させる
		/// </summary>
		public void MoveChara(CinemaMove move, TRAN_MODE mode)
		{
			string key = GetAvatarAddressKey(move.character_type, move.character_id);

			// Moves for characters not yet registered through SetChara are ignored silently;
			// PlayAct, TalkLine and SkipTalkLine follow the same rule.
			if (!avatars_dictionary.ContainsKey(key))
				return;

			// 移動させる
			avatar_panel_view.MoveChara(key, move, mode);
		}
		
		/// <summary>
		/// キャラを消去
		/// </summary>
		public void ClearCharacters()
		{
			avatar_panel_view.ClearCharacters();
			// The registry is emptied, so a later SetChara for the same key performs full setup
			// again.
			_initAvatarDictionary();
		}

		/// <summary>
		/// アバターカメラ画面初期化
		/// </summary>
		public void InitAvatarCameraPanel()
		{
			// Resets both views, unlike ClearCharacters, which leaves the pre-area view untouched.
			avatar_panel_view.InitView();
			pre_area_view.InitPreAreaView();
			_initAvatarDictionary();
		}

		/// <summary>
		/// アクションを再生する
		/// </summary>
		public void PlayAct(CinemaAction cinema_action, TRAN_MODE mode)
		{
			string key = GetAvatarAddressKey(cinema_action.character_type, cinema_action.character_id);
			if (!avatars_dictionary.ContainsKey( key ))
				return;

			avatar_panel_view.PlayAct(key, cinema_action, mode);
		}

		/// <summary>
		/// 台詞を再生する
		/// </summary>
		public void TalkLine(CinemaText cinema_text, TRAN_MODE mode)
		{
			string key = GetAvatarAddressKey(cinema_text.character_type, cinema_text.character_id);
			if (!avatars_dictionary.ContainsKey( key ))
				return;

			avatar_panel_view.TalkLine(key, cinema_text, mode);
		}

		/// <summary>
		/// 台詞をスキップする
		/// </summary>
		public void SkipTalkLine(CinemaText cinema_text, TRAN_MODE mode)
		{
			string key = GetAvatarAddressKey(cinema_text.character_type, cinema_text.character_id);
			if (!avatars_dictionary.ContainsKey( key ))
				return;

			avatar_panel_view.SkipTalkLine(key, cinema_text, mode);
		}
		
		/// <summary>
		/// Does nothing if the field is null. Otherwise it empties the current dictionary and
		/// replaces it with a new one, so code holding the old instance through the public field
		/// sees it emptied.
		/// </summary>
		private void _initAvatarDictionary()
		{
			if ( this.avatars_dictionary == null ) return;
			this.avatars_dictionary.Clear();
			this.avatars_dictionary = null;	
			this.avatars_dictionary = new Dictionary<string, CinemaCharacter>();	
		}

		/// <summary>
		/// ズームイン   
		/// </summary>
		public void ZoomIn(CinemaCamera camera) {
			// Camera zooms pass through without any registry check.
			avatar_panel_view.ZoomIn(camera);
		}

		/// <summary>
		/// ズームアウト  
		/// </summary>
		public void ZoomOut(CinemaCamera camera) {
			avatar_panel_view.ZoomOut(camera);
		}

		/// <summary>
		/// フェードアウト
		/// </summary>
		public void FadeOut(CinemaFadeOut fade_out) {
			avatar_panel_view.FadeOut(fade_out);
		}

		/// <summary>
		/// フェードイン 
		/// </summary>
		public void FadeIn(CinemaFadeIn fade_id) {
			avatar_panel_view.FadeIn(fade_id);
		}

		/// <summary>
		/// ムービー・エピソードに入る前の文言を表示する 
		/// </summary>
		public void ShowPreStartMessage(CinemaPreAnime pre) {
			pre_area_view.ShowPreStartMessage(pre);
		}

		/// <summary>
		/// ビジュアライズで使う画像を表示する 
		/// </summary>
		public void ShowPrePicture(CinemaPreAnime pre) {
			pre_area_view.ShowPrePicture( pre );
		}

		/// <summary>
		/// ビジュアライズで使う画像をセットする
		/// </summary>
		public void SetPrePicture(Texture texture) {
			pre_area_view.SetPrePicture( texture );
		}

		/// <summary>
		/// スキップする
		/// </summary>
		public void SkipPreAnimation(CinemaPreAnime pre) {
			pre_area_view.SkipPreAnimation( pre );
		}

		/// <summary>
		/// 次のメッセージを流す 
		/// </summary>
		public void ShowNextTitle(CinemaPreAnime pre) {
			pre_area_view.ShowNextTitle( pre );
		}

		/// <summary>
		/// プリエピソード背景をセットする
		/// </summary>
		public void SetStage(Texture texture) {
			avatar_panel_view.SetStage(texture);
		}
	}
}
