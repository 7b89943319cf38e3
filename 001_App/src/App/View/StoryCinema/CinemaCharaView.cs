/*
 * Controls one character in a story cinema scene. It sizes the avatar and sets its facing, shows
 * speech in one of two clowd bubbles, plays actions, and moves the character in, out or between
 * cells with HOTween. Talk lines, actions and moves finish through _doCallBack, which tells the
 * controller the step is done so it can advance. InitializeAvatar must run before most other
 * methods, because they read cinema_character and _avatar_view. The positions of the parent cell
 * and of that cell's parent are cached and refreshed after each move. Distances and the choice of
 * bubble side are derived from that cache.
 */
using UnityEngine;
using App.Util;
using static App.Model.StoryCinema.CinemaSequence;
using App.Model.StoryCinema.Event;
using Holoville.HOTween;
using App.View.Common;
using App.Util.Animation;
using App.View.Common.Bind;

namespace App.View.StoryCinema
{
    public class CinemaCharaView : CinemaViewBase {
		public const string BIND_PATH_MY_AVATAR = "MyAvatar";
		public const string BIND_PATH_MY_CHARA = "MyChara";

		/// <summary>
		/// Depth set on the avatar while PlayAct runs. _doCallBack replaces it with the character's
		/// computed depth once the action completes.
		/// </summary>
		private const int FORE_FRONT_DEPTH = 17;

        /// <summary>
        /// Pairs a typewriter effect with the text view of the bubble it types into, so the running
        /// effect can be reached again after TalkLine returns.
        /// </summary>
        struct CurrentTalk
        {
            public TypeWriterTextView effect;
            public TextView text_view;
        }

        /// <summary>
        /// Bubbles on each side of the avatar. _getClowdObject picks one of them per line, and
        /// _closeTalkClowd hides both.
        /// </summary>
        public GameObject left_clowd;
        public GameObject right_clowd;
        public GameObject avatar;
        public CinemaCharacter cinema_character;

        private TweenAnimation tween;

        /// <summary>
        /// Cached local positions of the parent cell and of its parent table. They are taken in
        /// Awake and again after each completed move. Their x values are summed to give the
        /// avatar's horizontal place on stage.
        /// </summary>
        private Vector3 parent_cell_position;
        private Vector3 position_table_position;
        private AvatarViewBase _avatar_view;
        private CurrentTalk _currentTalk;

        /// <summary>
        /// Ends a completed step. It first restores the depth computed for the character, undoing
        /// the forefront depth used by actions, then reports to the controller. Mode ON is reported
        /// as the auto sequence; any other mode is reported as the normal sequence.
        /// </summary>
        private void _doCallBack(TRAN_MODE mode)
        {
            SetDepth();
            if (mode == TRAN_MODE.ON)
            {
                onCompleteAutoSequence();
            }
            else {
                onCompleteNormalSequence();
            }
        }

        private void _saveCellPosition() {
            parent_cell_position = transform.parent.localPosition;
            position_table_position = transform.parent.parent.localPosition;
        }

        /// <summary>
        /// Sums the cached cell and table x values. For example, a cell at -120 in a table at 20
        /// gives -100. A result of exactly 0 means the avatar stands at the center.
        /// </summary>
        private float _calcXValForAvatarPositionTakeAwayTopGameObject() {
            float gameObject_postionX = parent_cell_position.x;
            float table_positionX = position_table_position.x;
            float result = gameObject_postionX + table_positionX;
            return result;
        }

        public override void Awake()
        {
            base.Awake();
            // Caches the cell position before any move or talk line reads it.
            _saveCellPosition();
        }
        /// <summary>
        /// Rescales the avatar's y offset from its current scale to character_scale, rounded to a
        /// whole unit. For example, y 100 at scale 1 with character_scale 1.5 becomes 150. It
        /// divides by the old scale, so it must run before _setScale writes the new one.
        /// </summary>
        private float _calcOffsetByScale()
        {
            float offset = 0.0f;
            float y, current_position, scale;
            y = avatar.transform.localScale.y;
            current_position = avatar.transform.localPosition.y;
            scale = cinema_character.character_scale;
            offset = Mathf.Round(current_position * scale / y);
            return offset;
        }
        /// <summary>
        /// Applies the avatar formula the other way round: the bubble's y is multiplied by the
        /// avatar's current y scale and divided by character_scale. For example, y 200 at scale 1
        /// with character_scale 2 becomes 100.
        /// </summary>
        private float _calcClowdOffsetByScale(GameObject clowd)
        {
            float offset = 0.0f;
            float y, current_position, scale;
            y = avatar.transform.localScale.y;
            current_position = clowd.transform.localPosition.y;
            scale = cinema_character.character_scale;
            offset = Mathf.Round(current_position * y / scale);
            return offset;
        }
        private void _setDirection()
        {
            _setDirection(cinema_character.character_direction);
        }
        /// <summary>
        /// Value 2 turns the avatar left and 1 turns it right; any other value keeps its facing.
        /// Nothing happens before InitializeAvatar has set the avatar view, or when that view has
        /// no SsSprite.
        /// </summary>
        private void _setDirection(int character_direction)
        {
            var av = _avatar_view;
            if (av == null) return;
            SsSprite avatar_sprite = av.GetComponent<SsSprite>();
            if (avatar_sprite == null) return;
            if (character_direction == 2)
            {
                av.TurnLeft();
            }
            else if (character_direction == 1)
            {
                av.TurnRight();
            }
        }
        private void _turnLeft()
        {
            _setDirection(2);
        }
        private void _turnRight()
        {
            _setDirection(1);
        }
        /// <summary>
        /// Maps character_status to the opening state. 0 hides the avatar. 1 places it off stage on
        /// the right, ready to run in. 2, 3 and 4 show it looping sit, stand or bow. Other values
        /// change nothing.
        /// </summary>
        private void _setStatus()
        {
            switch (cinema_character.character_status)
            {
                case 0:
                    avatar.SetActive(false);
                    break;
                case 1:
                    // With the cached x sum at -100, this gives 650. Offset inside its cell, the
                    // avatar then sits at stage x 550.
                    float x = _calcComeInDistRightX(CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_RIGHT);
                    Vector3 position = new Vector3(x, gameObject.transform.localPosition.y, gameObject.transform.localPosition.z);
                    gameObject.transform.localPosition = position;
                    avatar.SetActive(true);
                    break;
                case 2:
                    _setLoopAction(AvatarAnimation.SEAT);
                    avatar.SetActive(true);
                    break;
                case 4:
                    _setLoopAction(AvatarAnimation.BOW);
                    avatar.SetActive(true);
                    break;
                case 3:
                    _setLoopAction(AvatarAnimation.STAND);
                    avatar.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// The offsets are recomputed first because they read the avatar's old scale. The root is
        /// then reset to unit scale, so only the avatar carries character_scale.
        /// </summary>
        private void _setScale() {
            _setClowdOffsetByScale(left_clowd);
            _setClowdOffsetByScale(right_clowd);
            _setOffsetByScale();
 
            float size = cinema_character.character_scale;
            avatar.transform.localScale = new Vector3(size, size, 1.0f);
            gameObject.transform.localScale = Vector3.one;
        }
        private void _setOffsetByScale()
        {
            float offset = _calcOffsetByScale();
            avatar.transform.localPosition = new Vector3(avatar.transform.localPosition.x, offset, avatar.transform.localPosition.z);
        }
        private void _setClowdOffsetByScale(GameObject clowd)
        {
            float offset = _calcClowdOffsetByScale(clowd);
            clowd.transform.localPosition = new Vector3(clowd.transform.localPosition.x, offset, 1.0f);
        }

        /// <summary>
        /// Raises the avatar to the forefront depth, then plays the action. With loop 2, the
        /// animation loops and the step completes at once. Any other value plays the animation
        /// once, returns the avatar to standing and completes from the animation's finish callback.
        /// </summary>
        public void PlayAct(CinemaAction cinema_action, TRAN_MODE mode) {
            SetAnimationDepth();
            AvatarAnimation action = cinema_action.getPlayAction((CinemaAction.PLAY_ACTION)cinema_action.action);
            if (cinema_action.loop == 2)
            {
                _setLoopActionWithCallback(action, mode);
            }
            else {
                _setOnceActionAndPlay(action, mode);
            }
        }

        /// <summary>
        /// Shows a line in the bubble chosen by _getClowdObject and colors it. talk_mode 2 shows
        /// the question plate; any other value shows the normal name plate. With use_effect false,
        /// the text is cleared, the bubble is shown, the full line is written at once and the step
        /// completes straight away.
        /// </summary>
        public void TalkLine(CinemaText cinema_text, TRAN_MODE mode)
        {
            GameObject clowd = _getClowdObject();
            _setClowdColor(clowd, cinema_text);
            TalkClowdView view_script = clowd.GetComponent<TalkClowdView>();
            if (cinema_text.talk_mode == 2)
            {
                view_script.question_name_plate.SetActive(true);
                view_script.name_plate.SetActive(false);
            }
            else { 
                view_script.name_plate.SetActive(true);
                view_script.question_name_plate.SetActive(false);
            }


			GameObject label = view_script.label.gameObject;
			TextView textView = label.GetComponent<TextView> ();

			textView.text = string.Empty;

            clowd.SetActive(true);

            bool use_effect = false;
            if (use_effect) {
                TypeWriterTextView effect = _TalkLineEffect(cinema_text, mode, label);
                _currentTalk = new CurrentTalk();
                _currentTalk.effect = effect;
				_currentTalk.text_view = textView;

            }
            else
            {
                textView.text = cinema_text.text;
                _doCallBack(mode);
            }
        }

        /// <summary>
        /// Keeps a live TypeWriterTextView on the label, or swaps a finished one for a new
        /// component. It then sets the typing speed from the line, hooks the completion message for
        /// the mode, and hands over the text to type.
        /// </summary>
        private TypeWriterTextView _TalkLineEffect(CinemaText cinema_text, TRAN_MODE mode, GameObject label)
        {
			TypeWriterTextView effect = label.GetComponent<TypeWriterTextView>();
            if (effect == null)
            {
                effect = label.AddComponent<TypeWriterTextView>();
            }
            else if (!effect.isAlive)
            {
                Destroy(effect);
                effect = label.AddComponent<TypeWriterTextView>();
            }
            effect.charsPerSecond = cinema_text.GetMsgNumPerSecond();
            if (mode == TRAN_MODE.ON)
            {
                effect.setOnCompleteTypeWrite(new OnCompleteTypeWrite(onCompleteAutoSequence));
            }
            else
            {
                effect.setOnCompleteTypeWrite(new OnCompleteTypeWrite(onCompleteNormalSequence));
            }
            effect.mText = cinema_text.text;
            return effect;
        }

        public void SkipTalkLine(CinemaText cinema_text, TRAN_MODE mode) {
            bool skip_effect = false;
            if (!skip_effect)
            {
                return;
            }

            if (_currentTalk.effect.isAlive)
            {
                _currentTalk.effect.isAlive = false;
				TextView textView = _currentTalk.text_view;
				textView.text = cinema_text.text;
                _doCallBack(mode);
            }
        }

        /// <summary>
        /// Picks the bubble on the side facing stage center. An avatar left of center (for example
        /// at x -100) uses right_clowd, and one right of center uses left_clowd. At exactly 0, the
        /// choice follows the avatar's current facing.
        /// </summary>
        private GameObject _getClowdObject() {
            GameObject clowd = null;
            AvatarViewBase av = _avatar_view;
            float avatar_position_x = _calcXValForAvatarPositionTakeAwayTopGameObject();
            if (avatar_position_x < 0.0f)
            {
                //左に居るアバターは、右を見てる
                clowd = right_clowd;
            }
            else if (avatar_position_x > 0.0f)
            {
                //右に居るアバターは、左を見てる
                clowd = left_clowd;
            }
            else
            {
                if (av.isTurnLeft())
                {
                    clowd = left_clowd;
                }
                else
                {
                    clowd = right_clowd;
                }
            }
            return clowd;
        }

        /// <summary>
        /// Hides each bubble that exists and is active; missing bubbles are skipped.
        /// </summary>
        private void _closeTalkClowd() {
            if (
                left_clowd != null &&
                left_clowd.activeSelf
            )
            {
                left_clowd.SetActive(false);
            }
            if (
                right_clowd != null &&
                right_clowd.activeSelf
            )
            {
                right_clowd.SetActive(false);
            }
        }

        public void CloseTalkLine() {
            _closeTalkClowd();
        }

        private void _setOnceActionAndPlay(AvatarAnimation _animation, TRAN_MODE mode) {
            AvatarViewBase av = _setOnceAction(_animation, mode);
            av.PlayAnimation(_animation);
        }

        /// <summary>
        /// Sets a single play and a finish callback that returns the avatar to its standing loop
        /// and then completes the step. _setOnceActionAndPlay starts the animation only after this,
        /// so the callback is already in place.
        /// </summary>
        private AvatarViewBase _setOnceAction(AvatarAnimation _animation, TRAN_MODE mode) {
            AvatarViewBase av = _avatar_view;
            av.setPlayCount(1);
            av.setAnimationCallback(delegate(SsSprite sprite) {
                _stand();
                _doCallBack(mode);
            });
            return av;
        }

        private void _setLoopActionWithCallback(AvatarAnimation _animation, TRAN_MODE mode)
        {
            _setLoopAction(_animation);
            _doCallBack(mode);
        }

        /// <summary>
        /// Play count 0 is what the loop helpers pass, against 1 for one-shot actions.
        /// </summary>
        private void _setLoopAction(AvatarAnimation _animation) {
            AvatarViewBase av = _avatar_view;
            av.setPlayCount(0);
            av.PlayAnimation(_animation);
        }

        private void _playTween(Sequence sequence)
        {
            tween = gameObject.AddComponent<TweenAnimation>();
            tween.setUpSequence(sequence);
            StartCoroutine(tween.play(true));
        }

        /// <summary>
        /// Returns the local x that puts the avatar at stage x 550 for entries from the right, and
        /// at -550 for any other way, by subtracting the cached offset. For example, with an x sum
        /// of 200, an entry from the left gives -750.
        /// </summary>
        private float _calcComeInDistRightX(CinemaMove.IN_OUT_WAY in_out_way) {
            float dist_posX = 550.0f;
            if(in_out_way == CinemaMove.IN_OUT_WAY.COME_IN_WALK_FROM_RIGHT || in_out_way == CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_RIGHT)
            {
                dist_posX = 550.0f - _calcXValForAvatarPositionTakeAwayTopGameObject();
            }
            else {
                dist_posX = -550.0f - _calcXValForAvatarPositionTakeAwayTopGameObject();
            }
            return dist_posX;
        }

        /// <summary>
        /// Only the two to-right exits turn the avatar right; every other way turns it left.
        /// </summary>
        private void _determineGoOutDirection(CinemaMove.IN_OUT_WAY in_out_way) {
            if( in_out_way == CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_RIGHT || in_out_way == CinemaMove.IN_OUT_WAY.GO_OUT_WALK_TO_RIGHT)
            {
                _turnRight();
            }
            else {
                _turnLeft();
            }
        }

        /// <summary>
        /// Faces the direction of travel. A zero x distance counts as right.
        /// </summary>
        private void _determineMoveDirection(Vector3 _dist) {
            if (_dist.x < 0.0f)
            {
                _turnLeft();
            }
            else {
                _turnRight();
            }
        }

        private void _comeInFrom(CinemaMove cinema_move, CinemaMove.IN_OUT_WAY in_out_way, AvatarAnimation action, TRAN_MODE mode) {
            avatar.SetActive(true);
            float dist_posX = _calcComeInDistRightX(in_out_way);
            
            Vector3 endValue = new Vector3(dist_posX, 0, 0);
            int speed = cinema_move.GetMoveSpeed();


			TweenParms _param = new TweenParms()
				.Prop("localPosition", endValue)
				.Ease(EaseType.Linear)
				.SpeedBased()
				.OnComplete(delegate () {
                    _stand();
                    _doCallBack(mode);
				});
			HOTween.From(gameObject.transform, speed, _param);

			_setLoopAction(action);
        }

        /// <summary>
        /// Jumps the avatar to its off-stage start, then tweens localPosition back to zero, its
        /// place in the cell, while looping the move animation. SpeedBased makes HOTween treat
        /// speed as units per second, so longer trips take longer. On completion, the avatar
        /// stands, the cell position is re-cached and the step completes.
        /// </summary>
        private void _comeIn(CinemaMove cinema_move, CinemaMove.IN_OUT_WAY in_out_way, AvatarAnimation action, TRAN_MODE mode)
        {
            avatar.SetActive(true);
            float dist_posX = _calcComeInDistRightX(in_out_way);
            
            Vector3 position = new Vector3(dist_posX, 0, 0);
            gameObject.transform.localPosition = position;


            Vector3 targetPosition = Vector3.zero;
            int speed = cinema_move.GetMoveSpeed();

			TweenParms _param = new TweenParms()
				.Prop("localPosition", targetPosition)
				.Ease(EaseType.Linear)
				.SpeedBased()
				.OnComplete(delegate () {
					_stand ();
                    _saveCellPosition();
                    _doCallBack(mode);
				});
			HOTween.To(gameObject.transform, speed, _param);

            _setLoopAction(action);

        }

        /// <summary>
        /// Uses the same arithmetic as the entry distance, keyed on the two to-right exits. For
        /// example, an x sum of -100 going right gives 650.
        /// </summary>
        private float _calcGoOutDistRightX(CinemaMove.IN_OUT_WAY in_out_way)
        {
            float dist_posX = 550.0f;
            if(
                in_out_way == CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_RIGHT ||
                in_out_way == CinemaMove.IN_OUT_WAY.GO_OUT_WALK_TO_RIGHT
            )
            {
                dist_posX = 550.0f - _calcXValForAvatarPositionTakeAwayTopGameObject();
            }
            else{
                dist_posX = -550.0f - _calcXValForAvatarPositionTakeAwayTopGameObject();
            }
            return dist_posX;
        }

        /// <summary>
        /// Turns toward the exit side, then tweens from the current spot to stage x 550 or -550
        /// while looping the move animation. The avatar is left active and off stage when the tween
        /// ends.
        /// </summary>
        private void _goOut(CinemaMove cinema_move, CinemaMove.IN_OUT_WAY in_out_way, AvatarAnimation action, TRAN_MODE mode) {
            avatar.SetActive(true);

            float dist_posX = _calcGoOutDistRightX(in_out_way);
            _determineGoOutDirection(in_out_way);

            Vector3 endValue = new Vector3(dist_posX, 0, 0);
            int speed = cinema_move.GetMoveSpeed();

			TweenParms _param = new TweenParms()
				.Prop("localPosition", endValue)
				.Ease(EaseType.Linear)
				.SpeedBased()
				.OnComplete(delegate () {
                    _stand();
                    _saveCellPosition();
                    _doCallBack(mode);
				});
			HOTween.To(gameObject.transform, speed, _param);

			_setLoopAction(action);
        }

        private void _stand() {
            _setLoopAction(AvatarAnimation.STAND);
        }

        /// <summary>
        /// Turns toward the target, then tweens by the offset between the current cell and the
        /// target cell. For example, going from a cell at x -100 to one at 200 tweens localPosition
        /// to 300. On completion, the avatar stands and the panel's ChangeCell gets the target
        /// coordinates. The new cell position is re-cached before the step completes.
        /// </summary>
        private void _moveToOtherPoint(CinemaMove _cinema_move, AvatarsPanelView _avatarPanelView, CinemaMove.IN_OUT_WAY in_out_way, AvatarAnimation action, TRAN_MODE mode) {
            avatar.SetActive(true);

            Vector3 _dist = _calcTargetPosition(_cinema_move, _avatarPanelView);

            _determineMoveDirection(_dist);


            int speed = _cinema_move.GetMoveSpeed();

			TweenParms _param = new TweenParms()
				.Prop("localPosition", _dist)
				.Ease(EaseType.Linear)
				.SpeedBased()
				.OnComplete(delegate () {
                    _stand();
                    _avatarPanelView.ChangeCell(gameObject, _cinema_move.character_position1, _cinema_move.character_position2);
                    _saveCellPosition();
                    _doCallBack(mode);
				});
			HOTween.To(gameObject.transform, speed, _param);

			_setLoopAction(action);
            

        }

        /// <summary>
        /// Subtracts the cached cell position from the target cell's local position, so both are
        /// taken in the same parent space.
        /// </summary>
        private Vector3 _calcTargetPosition(CinemaMove _cinema_move, AvatarsPanelView _avatarPanelView)
        {
            GameObject target_cell = _avatarPanelView.GetCell(_cinema_move.character_position1, _cinema_move.character_position2);
            Vector3 _dist = target_cell.transform.localPosition - parent_cell_position;
            return _dist;
        }



        /// <summary>
        /// A move action of 0 keeps the default walk or run animation. Any other value is mapped to
        /// a play action through a new CinemaAction.
        /// </summary>
        private AvatarAnimation _selectMoveAction(CinemaMove cinema_move, AvatarAnimation default_motion) {
            AvatarAnimation motion = default_motion;
            if (cinema_move.action != 0)
            {
                CinemaAction cinema_action = new CinemaAction();
                motion = cinema_action.getPlayAction((CinemaAction.PLAY_ACTION)cinema_move.action);

            }
            return motion;
        }
        /// <summary>
        /// Dispatches on inout_way. The four entries go to _comeIn, the four exits go to _goOut,
        /// and the two point-to-point ways go to _moveToOtherPoint. Walking ways default to WALK
        /// and running ways default to SERVE. An unmatched value does nothing, so no completion
        /// message is sent.
        /// </summary>
        public void MoveChara(
				CinemaMove cinema_move,
				TRAN_MODE mode,
				AvatarsPanelView _avatarPanelView
		) {
            if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.COME_IN_WALK_FROM_RIGHT)
            {
                _comeIn(cinema_move, CinemaMove.IN_OUT_WAY.COME_IN_WALK_FROM_RIGHT, _selectMoveAction(cinema_move, AvatarAnimation.WALK), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.COME_IN_WALK_FROM_LEFT)
            {
                _comeIn(cinema_move, CinemaMove.IN_OUT_WAY.COME_IN_WALK_FROM_LEFT, _selectMoveAction(cinema_move, AvatarAnimation.WALK), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_RIGHT)
            {
                _comeIn(cinema_move, CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_RIGHT, _selectMoveAction(cinema_move, AvatarAnimation.SERVE), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_LEFT)
            {
                _comeIn(cinema_move, CinemaMove.IN_OUT_WAY.COME_IN_RUN_FROM_LEFT, _selectMoveAction(cinema_move, AvatarAnimation.SERVE), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_LEFT)
            {
                _goOut(cinema_move, CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_LEFT, _selectMoveAction(cinema_move, AvatarAnimation.SERVE), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_RIGHT)
            {
                _goOut(cinema_move, CinemaMove.IN_OUT_WAY.GO_OUT_RUN_TO_RIGHT, _selectMoveAction(cinema_move, AvatarAnimation.SERVE), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.GO_OUT_WALK_TO_LEFT)
            {
                _goOut(cinema_move, CinemaMove.IN_OUT_WAY.GO_OUT_WALK_TO_LEFT, _selectMoveAction(cinema_move, AvatarAnimation.WALK), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.GO_OUT_WALK_TO_RIGHT)
            {
                _goOut(cinema_move, CinemaMove.IN_OUT_WAY.GO_OUT_WALK_TO_RIGHT, _selectMoveAction(cinema_move, AvatarAnimation.WALK), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.POINT_TO_POINT_RUN)
            {
                _moveToOtherPoint(cinema_move, _avatarPanelView, CinemaMove.IN_OUT_WAY.POINT_TO_POINT_RUN, _selectMoveAction(cinema_move, AvatarAnimation.SERVE), mode);
            }
            else if (cinema_move.inout_way == (int)CinemaMove.IN_OUT_WAY.POINT_TO_POINT_WALK)
            {
                _moveToOtherPoint(cinema_move, _avatarPanelView, CinemaMove.IN_OUT_WAY.POINT_TO_POINT_WALK, _selectMoveAction(cinema_move, AvatarAnimation.WALK), mode);
            }
        }

        public void SetDirection() {
            _setDirection();
        }
        public void SetStatus() {
            _setStatus();
        }
        public void SetScale() {
            _setScale();
        }

        /// <summary>
        /// Writes the nickname on the name plates of both bubbles, since either can be chosen for a
        /// later line. Each plate sprite is then resized to fit its label.
        /// </summary>
        public void SetUpNamePlate() {
            _setUpNamePlate(left_clowd);
            _setUpNamePlate(right_clowd);
        }

        private void _setUpNamePlate(GameObject clowd) {
            TalkClowdView view_script = clowd.GetComponent<TalkClowdView>();
			GameObject name_label = view_script.label_name.gameObject;
            GameObject sprite_name_plate = view_script.sprite_name_plate.gameObject;
			TextView textView = name_label.GetComponent<TextView> ();
			textView.text = cinema_character.nickname;
            _resizeNamePlate(sprite_name_plate, name_label, textView);
        }

        /// <summary>
        /// The line's single frame color tints the bubble, the name plate and the question plate
        /// alike, so switching plates keeps the same color.
        /// </summary>
        private void _setClowdColor(GameObject clowd, CinemaText cinema_text)
        {
            TalkClowdView view_script = clowd.GetComponent<TalkClowdView>();
            UISprite talk = view_script.sprite_clowd;
            talk.color = cinema_text.getColor((CinemaText.FRAME_COLOR)cinema_text.frame_color);
            GameObject name_plate_object = view_script.sprite_name_plate.gameObject;
            UISprite name_plate = name_plate_object.GetComponent<UISprite>();
            name_plate.color = cinema_text.getColor((CinemaText.FRAME_COLOR)cinema_text.frame_color);

            UISprite question_name_plate = view_script.question_sprite_name_plate;
            question_name_plate.color = cinema_text.getColor((CinemaText.FRAME_COLOR)cinema_text.frame_color);
        }

        private void _resizeNamePlate(GameObject sprite_name_plate, GameObject label_name, UILabel text_label_name) {
            SpriteUtil.ResizeWidthSpriteFitLabel(
                sprite_name_plate,
                label_name,
                text_label_name,
                30);
        }

        /// <summary>
        /// Changes only the avatar's z, to the value computed by the character; x and y are kept.
        /// </summary>
        public void SetZIndex() {
            float z = cinema_character.CalcZ();
            avatar.transform.localPosition = new Vector3(
                avatar.transform.localPosition.x,
                avatar.transform.localPosition.y,
                z);
        }
        public void SetDepth() {
            var depth = 0;
            depth = cinema_character.CalcDepth();
            _avatar_view.setDepth(depth);
        }

        public void SetAnimationDepth() {
            var depth = FORE_FRONT_DEPTH;
            _avatar_view.setDepth(depth);
        }

		/// <summary>
		/// Stores the character data and fetches the AvatarViewBase that most other methods use, so
		/// it must run first.
		/// </summary>
		public void InitializeAvatar(CinemaCharacter chara) {
			cinema_character = chara;
			_avatar_view = avatar.GetComponent<AvatarViewBase>();
			_avatar_view._activateAfterDressUp = true;
		}

    }
}
