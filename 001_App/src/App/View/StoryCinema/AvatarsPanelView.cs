/*
 * Lays out story-cinema characters on a fixed 5-by-3 grid of named cells and drives what happens
 * to them: placement, movement, speech, zoom and screen fades. Awake indexes the cells into
 * grid_address and records the panel's starting transform. _setChara then instantiates a prefab
 * under a cell and records it in avatars_table under the caller's key, and each later
 * per-character call looks that key up to reach its CinemaCharaView. Most calls first close every
 * character's talk line. Zooms and fades end by calling the auto or the normal completion handler,
 * chosen from the event's tran_mode.
 */
using App.View.Common.Bind;
using App.Util.Animation;
using UnityEngine;
using System.Collections.Generic;
using App.Model.StoryCinema;
using App.Model.StoryCinema.Event;

namespace App.View.StoryCinema
{
    public class AvatarsPanelView : CinemaViewBase
    {
    		public const string BIND_PATH_MY_CHARA = "MyChara";
    		public const string BIND_PATH_FRIEND_CHARA = "FriendChara";
    		
    		//セルの名前です。
    		public const string POSITION_PREFIX = "Position";
    		
    		/// <summary>
    		/// Joined with the character key to form a friend avatar's bind path, so key "A" gives
    		/// "FriendAvatar_A".
    		/// </summary>
    		public const string BIND_PATH_FRIEND_AVATAR_PREFIX = "FriendAvatar_";
        /**
         *  自信のアバターのアドレスです
         */
        public GameObject MyChara;

        /**
        *  相手のアバターのアドレスです
        */
        public GameObject CinemaChara;

        //グリットのコンポーネントです。
        public UIGrid grid;

        //ステージのTextureです。
        public UITexture stage;

        //フェードインアウトのときのゲームオブジェクトです。
        public GameObject fade_in_out_game_object;

        //フェードインアウトのときのテクスチャです。
        public UITexture fade_in_out_texture;

        /**
        *  アニメーションを支持するComponent
        */
        TweenAnimation tween;

        /**
        *  キャラがはいる
        */
        private Dictionary<string, GameObject> avatars_table;

        /**
         *  セルの情報が入っていもの。
         */
        public Dictionary<string, GameObject> grid_address = new Dictionary<string, GameObject>();

        //ズーム前の場所です。
        private Vector3 default_view_position;

        //スケールの設定です。
        private Vector3 default_view_scale;

        /// <summary>
        /// The public wrappers forward to the completion handlers so they can be passed to tweens
        /// as callbacks; the auto one is chosen when the event's tran_mode is ON.
        /// </summary>
        public void OnCompleteAutoSequence()
        {
            onCompleteAutoSequence();
        }

        public void OnCompleteNormalSequence()
        {
            onCompleteNormalSequence();
        }
        
        /// <summary>
        /// Builds both the name of a cell's child object under grid and its key in grid_address;
        /// (2, 3) gives "Position2-3".
        /// </summary>
        public static string GetGridAddressKey(int position1, int position2)
        {
        		return POSITION_PREFIX + position1 + "-" + position2;
        }

        /**
         *  初期化はここです。
         */
        public override void Awake()
        {
            base.Awake();
            // setupGrid needs grid assigned and all of its cells present, so it runs right after
            // the base Awake and before any character can be placed.
            setupGrid();
            avatars_table = new Dictionary<string, GameObject>();
            // Recorded before any zoom, so the instant ZoomOut paths can put the panel back to
            // exactly this transform.
            default_view_position = gameObject.transform.localPosition;
            default_view_scale = gameObject.transform.localScale;
            // Starts the fade cover active but fully transparent, so it hides nothing until a fade
            // runs.
            _initFadeInOutTexture();
        }
        
        public void MoveChara(string key, CinemaMove cinema_move, CinemaSequence.TRAN_MODE mode)
        {
            // Closes every talk line before the move, so no speech bubble from the previous step
            // stays on screen.
            CloseAvatarsClowds();
            if(null != avatars_table)
            {
                // A key that is not in avatars_table throws KeyNotFoundException here; the null
                // check above guards only the table itself.
                CinemaCharaView chara_view = _getCinemaCharaViewFromDictionary(key);
                chara_view.MoveChara(cinema_move, mode, this);
            }
        }
        
        private CinemaCharaView _getCinemaCharaViewFromDictionary(string key)
        {
            // Uses the indexer, so an unknown key throws instead of returning null; callers must
            // use a key already placed by SetChara.
            GameObject value = avatars_table[key];
            CinemaCharaView cinema_chara_view = value.GetComponent<CinemaCharaView>();
            return cinema_chara_view;
        }

        public void SetDirection(string key, CinemaCharacter chara)
        {
            CloseAvatarsClowds();
            // chara is not passed on; the view works from the CinemaCharacter it already holds
            // from InitializeAvatar or UpdateCharaData.
            CinemaCharaView view = _getCinemaCharaViewFromDictionary(key);
            view.SetDirection();
        }

        public void SetCharaStatus(string key, CinemaCharacter chara)
        {
            CloseAvatarsClowds();
            CinemaCharaView view = _getCinemaCharaViewFromDictionary(key);
            view.SetStatus();
        }

        public void SetScale(string key, CinemaCharacter chara)
        {
            CloseAvatarsClowds();
            CinemaCharaView view = _getCinemaCharaViewFromDictionary(key);
            view.SetScale();
        }

        public void PlayAct(string key, CinemaAction cinema_action, CinemaSequence.TRAN_MODE mode)
        {
            CloseAvatarsClowds();
            CinemaCharaView view = _getCinemaCharaViewFromDictionary(key);
            view.PlayAct(cinema_action, mode);
        }

        public void TalkLine(string key, CinemaText cinema_text, CinemaSequence.TRAN_MODE mode)
        {
            CloseAvatarsClowds();
            CinemaCharaView view = _getCinemaCharaViewFromDictionary(key);
            view.TalkLine(cinema_text, mode);
        }

        public void SkipTalkLine(string key, CinemaText cinema_text, CinemaSequence.TRAN_MODE mode)
        {
            // Unlike the other per-character actions, this does not close the talk lines first, so
            // existing bubbles stay open while the view skips its line.
            CinemaCharaView view = _getCinemaCharaViewFromDictionary(key);
            view.SkipTalkLine(cinema_text, mode);
        }
        
        private void setupGrid()
        {
            // i runs from 1 to 5 and j from 1 to 3, which gives 15 cells. Each cell must exist as
            // a child of grid, or Find returns null and reading gameObject throws.
            for (int i = 1; i < 6; i++)
            {
                for (int j = 1; j < 4; j++)
                {
                    string key = GetGridAddressKey(i, j);
                    Transform cell_address = grid.transform.Find(key);
                    GameObject cell_object = cell_address.gameObject;
                    // Add throws on a repeated key, so the grid can be indexed only once; here
                    // that happens from Awake.
                    grid_address.Add(key, cell_object);
                }
            }
        }

        public void SetChara(string key, CinemaCharacter chara, CinemaCharacter.CHARA_TYPE type)
        {
            _setChara(key, chara, type);
        }

        public void UpdateCharaData(string key, CinemaCharacter chara)
        {
            // Unknown keys are ignored, so this only updates characters that SetChara placed
            // earlier.
            if(avatars_table.ContainsKey(key))
            {
                GameObject add_chara = avatars_table[key];
                CinemaCharaView view = add_chara.GetComponent<CinemaCharaView>();
                view.cinema_character = chara;
                GameObject cell_object = GetCell(chara.character_position1, chara.character_position2);
                // A position outside the grid leaves the character in its old cell, even though
                // the new data has already been assigned above.
                if (null == cell_object)
                {
                    return;
                }
                // Only the parent changes. Unlike ChangeCell, the local position and scale are
                // kept as they were.
                add_chara.transform.parent = cell_object.transform;
            }
        }

        private void _setChara(string key, CinemaCharacter chara, CinemaCharacter.CHARA_TYPE type)
        {
            // A key that is already placed is left as it is, so repeating SetChara for it creates
            // no second avatar.
            if (avatars_table.ContainsKey(key))
            {
                return;
            }

            // If the position has no cell, nothing is created or recorded.
            GameObject cell_object = GetCell(chara.character_position1, chara.character_position2);
            if(null == cell_object)
            {
                return;
            }

            GameObject add_chara = null;

            // The player's own character uses the MyChara prefab; every other type uses
            // CinemaChara.
            if (CinemaCharacter.CHARA_TYPE.MY_SELF == type)
            {
                add_chara = NGUITools.AddChild(cell_object, MyChara);
            }
            else
            {
                add_chara = NGUITools.AddChild(cell_object, CinemaChara);
            }
            
            CinemaCharaView view = add_chara.GetComponent<CinemaCharaView>();
            view.InitializeAvatar(chara);
            view.SetUpNamePlate();
            view.SetZIndex();
            view.SetDepth();
            add_chara.SetActive(true);
            
            // The avatar child inside the prefab has to be turned on explicitly. Which child
            // depends on type, and GetChara uses the same split to find it again.
            if (CinemaCharacter.CHARA_TYPE.MY_SELF == type)
            {
                GameObject _chara_object = add_chara.transform.Find("MyAvatar").gameObject;
                _chara_object.SetActive(true);
            }
            else
            {
                GameObject _chara_object = add_chara.transform.Find("CharaAvatar").gameObject;
                _chara_object.SetActive(true);
                CharaAvatarView _chara_object_view = _chara_object.GetComponent<CharaAvatarView>();
                // Each non-player avatar gets a bind path made from its own key, so two friends
                // with different keys bind to different paths.
                _chara_object_view.BindPath = BIND_PATH_FRIEND_AVATAR_PREFIX + key;
            }
            // The key is recorded only after all setup has passed, so an exception above leaves
            // the key unrecorded.
            avatars_table.Add(key, add_chara);
        }

        public AvatarViewBase GetChara(string key, CinemaCharacter.CHARA_TYPE type)
        {
            GameObject _chara_add;
            AvatarViewBase _avatar_base_view = null;
            // Returns null when the key is unknown. type must match the type used when the
            // character was placed, because each case searches for a different child.
            if (avatars_table.TryGetValue(key, out _chara_add))
            {
                if (CinemaCharacter.CHARA_TYPE.MY_SELF == type)
                {
                    GameObject _my_chara_object = _chara_add.transform.Find("MyAvatar").gameObject;
                    _avatar_base_view = _my_chara_object.GetComponent<AvatarViewBase>();
                }
                else
                {
                    GameObject _chara_object = _chara_add.transform.Find("CharaAvatar").gameObject;
                    _avatar_base_view = _chara_object.GetComponent<AvatarViewBase>();
                }
            }
            return _avatar_base_view;
        }

        private void clearListView(Dictionary<string, GameObject> dict)
        {
            if (null == dict)
            {
                return;
            }
            // Destroys each instance and then empties the dictionary; ClearCharacters replaces it
            // with a new one afterwards.
            foreach(GameObject _object in dict.Values)
            {
                NGUITools.Destroy(_object);
            }
            dict.Clear();
            dict = null;
        }

        public GameObject GetCell(int position1, int position2)
        {
            GameObject _chara_object = null;
            string address_key = GetGridAddressKey(position1, position2);
            // A position outside the grid, such as (0, 1) or (6, 1), returns null instead of
            // throwing.
            if(false == grid_address.ContainsKey(address_key))
            {
                return null;
            }
            _chara_object = grid_address[address_key];
            return _chara_object;
        }


        public void ChangeCell(GameObject _chara, int _character_position1, int _character_position2)
        {
            // The position must lie inside the grid, because GetCell returns null otherwise and
            // the next line throws.
            GameObject _cell_object = GetCell(_character_position1, _character_position2);
            _chara.transform.parent = _cell_object.transform;
            //ローカルの値を0にする事で中央に表示されるようになります。
            _chara.transform.localPosition = new Vector3(0, 0, _chara.transform.localPosition.z);
            //ローカルのスケールを１することで標準の大きさで表示されます。
            _chara.transform.localScale = new Vector3(1, 1, _chara.transform.localScale.z);
        }

        //画面表示をクリアします。
        public void ClearCharacters()
        {
            // Destroys every avatar GameObject and then starts an empty table, so SetChara can use
            // the keys again.
            clearListView(avatars_table);
            avatars_table = new Dictionary<string, GameObject>();
        }
        
        //ビューを初期状態に戻す処理です。
        public void InitView()
        {
            // Resets the characters, the zoom and the fade cover, in that order.
            ClearCharacters();
            DefaultZoom();
            _initFadeInOutTexture();
        }
        
        private void _initFadeInOutTexture()
        {
            fade_in_out_texture.gameObject.SetActive(true);
        	fade_in_out_texture.alpha = 0;
        	// Queue 4000 makes the cover draw after any material on a lower queue, so it lies over
        	// those when it is opaque.
        	fade_in_out_texture.material.renderQueue = 4000;
        }

        /**
         * キャラ周囲から消去する処理です。
         */
        public void CloseAvatarsClowds()
        {
            if (null != avatars_table)
            {
                foreach (GameObject _chara_object in avatars_table.Values)
                {
                    // Every entry in the table must carry a CinemaCharaView, and it is fetched
                    // again on each call.
                    CinemaCharaView _chara_view = _chara_object.GetComponent<CinemaCharaView>();
                    _chara_view.CloseTalkLine();
                }
            }
        }

        public void ZoomIn(CinemaCamera camera)
        {
            // anime_mode 1 tweens to the target; any other value jumps there at once.
            if (1 == camera.anime_mode)
            {
                _onZoomInAnimation(camera);
            }
            else
            {
                GameObject _avatar_group_gameObject = gameObject;
                // The instant zoom sets the scale to camera.scale outright, with z at 0, and moves
                // to camera.x and camera.y while keeping z.
                _avatar_group_gameObject.transform.localScale = new Vector3(camera.scale, camera.scale, 0);
                _avatar_group_gameObject.transform.localPosition = new Vector3(camera.x, camera.y, _avatar_group_gameObject.transform.localPosition.z);
            }
        }

        private void _onZoomOutAnimation(CinemaCamera camera)
        {
            GameObject _avatar_group_gameObject = gameObject;
            // Tweens back to position (0, 0, 0) and scale (1, 1, 0). These are fixed values, not
            // the Awake transform that the instant ZoomOut restores.
            Holoville.HOTween.TweenParms _tween_parms = TweenAnimation.createMoveProp(null, new Vector3(0, 0, 0));
            _tween_parms = TweenAnimation.createScaleProp(_tween_parms, new Vector3(1, 1, 0));
            _tween_parms = TweenAnimation.setEaseType(_tween_parms, Holoville.HOTween.EaseType.Linear);
            // The completion callback follows tran_mode: ON calls the auto handler, and any other
            // value calls the normal one.
            if (camera.tran_mode == CinemaSequence.TRAN_MODE.ON)
            {
                _tween_parms = TweenAnimation.setCallback(_tween_parms, OnCompleteAutoSequence);
            }
            else
            {
                _tween_parms = TweenAnimation.setCallback(_tween_parms, OnCompleteNormalSequence);
            }
            Holoville.HOTween.Sequence _sequence = TweenAnimation.createToSequence(_avatar_group_gameObject.transform, 2.0f, _tween_parms);
            // Each call adds another TweenAnimation component to this object to run its sequence.
            TweenAnimation _tween_animation = gameObject.AddComponent<TweenAnimation>();
            _tween_animation.setUpSequence(_sequence);
            StartCoroutine(_tween_animation.play(true));
        }

        private void _onZoomInAnimation(CinemaCamera camera)
        {
            GameObject _avatar_group_gameObject = gameObject;
            Vector3 _new_position = _avatar_group_gameObject.transform.localPosition;
            Vector3 _new_scale = _avatar_group_gameObject.transform.localScale;
            Holoville.HOTween.TweenParms _tween_parms = TweenAnimation.createMoveProp(null, new Vector3(camera.x, camera.y, _new_position.z));
            // The animated zoom multiplies the current scale, unlike the instant path, which sets
            // it. With camera.scale 2, a current scale of 1 gives 2, but a current scale of 2
            // gives 4.
            _tween_parms = TweenAnimation.createScaleProp(_tween_parms, new Vector3(_new_scale.x * camera.scale, _new_scale.y * camera.scale, _new_scale.z));
            _tween_parms = TweenAnimation.setEaseType(_tween_parms, Holoville.HOTween.EaseType.Linear);
            if (camera.tran_mode == CinemaSequence.TRAN_MODE.ON)
            {
                _tween_parms = TweenAnimation.setCallback(_tween_parms, OnCompleteAutoSequence);
            }
            else
            {
                _tween_parms = TweenAnimation.setCallback(_tween_parms, OnCompleteNormalSequence);
            }
            Holoville.HOTween.Sequence _sequence = TweenAnimation.createToSequence(_avatar_group_gameObject.transform, 2.0f, _tween_parms);
            TweenAnimation _tween_animation = gameObject.AddComponent<TweenAnimation>();
            _tween_animation.setUpSequence(_sequence);
            StartCoroutine(_tween_animation.play(true));
        }



        public void ZoomOut(CinemaCamera camera)
        {
            if (1 == camera.anime_mode)
            {
                _onZoomOutAnimation(camera);
            }
            else
            {
                GameObject _avatar_group_gameObject = gameObject;
                // Restores the transform recorded in Awake.
                _avatar_group_gameObject.transform.localScale = default_view_scale;
                _avatar_group_gameObject.transform.localPosition = default_view_position;
            }
        }

        public void ZoomOut()
        {
            // Instant reset to the Awake transform, with no camera data and no completion
            // callback.
            GameObject _avatar_group_gameObject = gameObject;
            _avatar_group_gameObject.transform.localScale = default_view_scale;
            _avatar_group_gameObject.transform.localPosition = default_view_position;
        }

        public void DefaultZoom()
        {
            GameObject _avatar_group_gameObject = gameObject;
            // Sets a fixed scale of (1, 1, 0) and position of (1, 1, 0), not the values recorded
            // in Awake.
            _avatar_group_gameObject.transform.localScale = new Vector3(1, 1, 0);
            _avatar_group_gameObject.transform.localPosition = new Vector3(1, 1, 0);
        }


        /**
         *  フェードアウトです。
         */
        public void FadeOut(CinemaFadeOut fade_out)
        {
            CloseAvatarsClowds();
            // Turns the cover on before fading; FadeIn does not turn it on.
            fade_in_out_texture.gameObject.SetActive(true);
            TweenAnimation _tween_animation = gameObject.AddComponent<TweenAnimation>();

            bool _auto = false;

            if (CinemaSequence.TRAN_MODE.ON == fade_out.tran_mode)
            {
                _auto = true;
            }

            if (_auto)
            {
                // Differs from the FadeIn call only in the third argument, which is 1 here and 0
                // there.
                StartCoroutine(_tween_animation.FadeRoutine(fade_in_out_texture, 2, 1, Holoville.HOTween.EaseType.Linear, onCompleteAutoSequence));
            }
            else
            {
                StartCoroutine(_tween_animation.FadeRoutine(fade_in_out_texture, 2, 1, Holoville.HOTween.EaseType.Linear, onCompleteNormalSequence));
            }
        }

        /**
         *  フェードインです。
         */
        public void FadeIn(CinemaFadeIn fade_id)
        {
            CloseAvatarsClowds();
            // Adds another TweenAnimation component on each call, just as FadeOut does.
            TweenAnimation _tween_animation = gameObject.AddComponent<TweenAnimation>();
            bool _auto = false;
            if (CinemaSequence.TRAN_MODE.ON == fade_id.tran_mode)
            {
                _auto = true;
            }

            if (_auto)
            {
                StartCoroutine(_tween_animation.FadeRoutine(fade_in_out_texture, 2, 0, Holoville.HOTween.EaseType.Linear, onCompleteAutoSequence));
            }
            else
            {
                StartCoroutine(_tween_animation.FadeRoutine(fade_in_out_texture, 2, 0, Holoville.HOTween.EaseType.Linear, onCompleteNormalSequence));
            }
        }

        public void SetStage(Texture texture)
        {
            stage.mainTexture = texture;
        }
    }
}
