/*
 * Drives three prelude effects of a story cinema screen: a START text that fades in and out, a
 * background picture and caption panel that fade, scale and slide in from configured start values,
 * and a next-chapter title that fades in over a curtain. Awake records each widget's inspector
 * transform, and the completion routines put the widgets back to those values so every run starts
 * from the same layout. Each effect ends with onCompleteAutoSequence when the CinemaPreAnime's
 * tran_mode is ON and with onCompleteNormalSequence otherwise. SkipPreAnimation jumps straight to
 * the matching completion routine.
 */
using System.Collections.Generic;
using App.Util.Animation;
using App.Model.StoryCinema;
using App.Model.StoryCinema.Event;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

namespace App.View.StoryCinema
{
	public class PreAreaView : CinemaViewBase
	{
		// 「START」演出の演出テキスト
		public Common.TextView start_title;
		// フェードインするPreの背景画像
		public UITexture pre_picture;
		// Preのキャプション
		public Common.TextView text_pre_cap;
		// プロローグタイトルのキャプション背景
		public UITexture text_pre_cap_back;
		// Preのキャプションパネル
		public UIPanel pre_cap;

		// 次のPreへ移行の章
		public Common.TextView text_pre_chapter;
		// 次のPreへ移行のサブタイトル
		public Common.TextView text_pre_story;
		// 「第一章 サブタイトル」のオブジェクト
		public GameObject next_pre_area;
		// Preへ移行する際に画面上に付与するカーテン
		public UITexture cover;

		// Preの背景とキャプションのタイプ
		private struct PreAreaStatus
		{
			/// <summary>
			/// These are the inspector layout values. The tween helpers below take a widget's
			/// current transform as the tween's destination, so the reset routines must restore
			/// these values before the next run.
			/// </summary>
			public Vector3 _DefaultPrePicturePosition;
			public Vector3 _DefaultPrePictureScale;
			public Vector3 _DefaultPreCapPosition;
			public Vector3 _DefaultPreCapScale;
			public Vector3 _DefaultPreChapterPosition;
			public Vector3 _DefaultPreStoryPosition;
			public Vector3 _DefaultNextPreAreaPosition;
			public Vector3 _DefaultCoverPosition;
			public Vector3 _DefaultCoverScale;
			public Vector3 _DefaultTextPreCapBackPosition;
			public Vector3 _DefaultTextPreCapBackScale;
		}

		// 初期化済みのFade系の値を記录しておく
		private PreAreaStatus _PreAreaStatus = new PreAreaStatus();

		// 移動順序のアニメーション
		protected MultiTweens multi_tweens;

		/// <summary>
		/// This must run before any Judge-based tween moves the widgets, because afterwards the
		/// live transforms hold animated values rather than the layout defaults.
		/// </summary>
		public override void Awake()
		{
			// xmlの値を上書きしたくないので、このタイミングでinspectorに入っているデフォルト値を記录しておく
			this._PreAreaStatus._DefaultPrePictureScale = this.pre_picture.transform.localScale;
			this._PreAreaStatus._DefaultPreCapScale = this.pre_cap.transform.localScale;
			this._PreAreaStatus._DefaultPrePicturePosition = this.pre_picture.transform.localPosition;
			this._PreAreaStatus._DefaultPreCapPosition = this.pre_cap.transform.localPosition;
			this._PreAreaStatus._DefaultPreChapterPosition = this.text_pre_chapter.transform.localPosition;
			this._PreAreaStatus._DefaultPreStoryPosition = this.text_pre_story.transform.localPosition;
			this._PreAreaStatus._DefaultNextPreAreaPosition = this.next_pre_area.transform.localPosition;
			this._PreAreaStatus._DefaultCoverPosition = this.cover.transform.localPosition;
			this._PreAreaStatus._DefaultCoverScale = this.cover.transform.localScale;
			this._PreAreaStatus._DefaultTextPreCapBackPosition = this.text_pre_cap_back.transform.localPosition;
			this._PreAreaStatus._DefaultTextPreCapBackScale = this.text_pre_cap_back.transform.localScale;
		}

		/// <summary>
		/// This is the shared ending of the START effect. The Normal and Auto wrappers add the
		/// sequence notification, so calling this alone only hides the text.
		/// </summary>
		private void _CallBackShowPreStartMessage()
		{
			this.start_title.gameObject.SetActive(false);
		}

		private void CallBackShowPreStartMessageNormal()
		{
			this._CallBackShowPreStartMessage();
			this.onCompleteNormalSequence();
		}

		private void CallBackShowPreStartMessageAuto()
		{
			this._CallBackShowPreStartMessage();
			this.onCompleteAutoSequence();
		}

		/// <summary>
		/// Hides the picture and caption panel and restores their recorded scale and position.
		/// Without this restore, the next ShowPrePicture would use the previous run's end values as
		/// its tween targets. The caption backing only gets its transform reset; its active state
		/// is left as it is.
		/// </summary>
		private void _CallBackShowPrePicture()
		{
			this.pre_picture.gameObject.SetActive(false);
			this.pre_picture.transform.localScale = this._PreAreaStatus._DefaultPrePictureScale;
			this.pre_picture.transform.localPosition = this._PreAreaStatus._DefaultPrePicturePosition;

			this.pre_cap.gameObject.SetActive(false);
			this.pre_cap.transform.localScale = this._PreAreaStatus._DefaultPreCapScale;
			this.pre_cap.transform.localPosition = this._PreAreaStatus._DefaultPreCapPosition;

			this.text_pre_cap_back.gameObject.transform.localScale = this._PreAreaStatus._DefaultTextPreCapBackScale;
			this.text_pre_cap_back.transform.localPosition = this._PreAreaStatus._DefaultTextPreCapBackPosition;
		}

		private void CallBackShowPrePictureNormal()
		{
			this._CallBackShowPrePicture();
			this.onCompleteNormalSequence();
		}

		private void CallBackShowPrePictureAuto()
		{
			this._CallBackShowPrePicture();
			this.onCompleteAutoSequence();
		}

		/// <summary>
		/// Hides the title texts and the curtain and restores positions, including next_pre_area,
		/// which _showNextTitle shifts by 100 in y before animating it back.
		/// </summary>
		private void _OnCompleteTitle()
		{
			this.text_pre_chapter.gameObject.SetActive(false);
			this.text_pre_story.gameObject.SetActive(false);
			this.cover.gameObject.SetActive(false);

			this.text_pre_chapter.transform.localPosition = this._PreAreaStatus._DefaultPreChapterPosition;
			this.text_pre_story.transform.localPosition = this._PreAreaStatus._DefaultPreStoryPosition;
			this.next_pre_area.transform.localPosition = this._PreAreaStatus._DefaultNextPreAreaPosition;
			this.cover.transform.localPosition = this._PreAreaStatus._DefaultCoverPosition;
			this.cover.transform.localScale = this._PreAreaStatus._DefaultCoverScale;
		}

		private void _OnCompleteTitleNormal()
		{
			this._OnCompleteTitle();
			this.onCompleteNormalSequence();
		}

		private void _OnCompleteTitleAuto()
		{
			this._OnCompleteTitle();
			this.onCompleteAutoSequence();
		}

		/// <summary>
		/// Cinemaの「START」演出を表示
		/// </summary>
		/// <param name="pre">Pre.</param>
		public void ShowPreStartMessage(CinemaPreAnime pre)
		{
			// ハイド状態からスタートする演出
			this.start_title.alpha = 0;
			this.start_title.gameObject.SetActive(true);

			// アニメーション
			TweenAnimation _anime = this.gameObject.AddComponent<TweenAnimation>();
			// The text fades in over 2 s to alpha 1, then out over 2 s to 0, so the callback runs
			// about 4 s after start. A new TweenAnimation component is added to this object on
			// every call.
			Sequence _fadein = TweenAnimation.getFadeSequence(this.start_title, 2f, 1f);
			Sequence _fadeout = TweenAnimation.getFadeSequence(this.start_title, 2f, 0f);
			
			_fadein.Append(_fadeout);

			// A tran_mode of ON picks the Auto callback and any other mode picks the Normal one.
			// The same choice recurs in every effect and skip routine below.
			if (pre.tran_mode == CinemaSequence.TRAN_MODE.ON)
			{
				_fadein.AppendCallback(this.CallBackShowPreStartMessageAuto);
			}
			else
			{
				_fadein.AppendCallback(this.CallBackShowPreStartMessageNormal);
			}

			_anime.setUpSequence(_fadein);
			StartCoroutine(_anime.play(true));
		}

		/// <summary>
		/// Cinemaの「Pre背景」演出を表示
		/// </summary>
		/// <param name="pre">Pre.</param>
		public void ShowPrePicture(CinemaPreAnime pre)
		{
			// 演出同時進行用の初期化
			this.multi_tweens = this.gameObject.AddComponent<MultiTweens>();

			// アニメーションのリストに同時進行させる画像とテキストのアニメーションを足していく
			var _parallel_sequence = this._getPrePictureSequence(pre);
			// The list ends up with four tweens, all played side by side: the picture's transform
			// and alpha tweens, followed by the caption's alpha and transform tweens.
			_parallel_sequence.AddRange(this._getPreCapSequence(pre));

			// The MultiTweens component is kept in the field so SkipPreAnimation can abort these
			// tweens. Each call adds a new MultiTweens component.
			this.multi_tweens.addTween(_parallel_sequence);
			if (pre.tran_mode == CinemaSequence.TRAN_MODE.ON)
			{
				this.multi_tweens.playParallelAnimes(CallBackShowPrePictureAuto);
			}
			else
			{
				this.multi_tweens.playParallelAnimes(CallBackShowPrePictureNormal);
			}
		}

		/// <summary>
		/// Cinemaの新規pre背景の設定
		/// </summary>
		/// <param name="texture">Texture.</param>
		public void SetPrePicture(Texture texture)
		{
			this.pre_picture.mainTexture = texture;
		}

		/// <summary>
		/// pre演出をSKIP
		/// </summary>
		/// <param name="pre">Pre.</param>
		public void SkipPreAnimation(CinemaPreAnime pre)
		{
			// multi_tweens stays null until ShowPrePicture has run once, and after that it is
			// aborted whichever effect is being skipped. An announce value of 3 then skips the
			// title, 1 skips the START text, and any other value skips the picture effect.
			if (this.multi_tweens != null)
			{
				this.multi_tweens.AbortParallelAnimes();
			}

			// SKIP演出
			if (3 == pre.announce)
			{
				// 次画面のタイトル演出
				this._SkipShowNextTitle(pre);
			}
			else if (1 == pre.announce)
			{
				// スタート演出
				this._SkipShowPreStartMessage(pre);
			}
			else
			{
				// Pre背景表示演出
				this._SkipShowPrePicture(pre);
			}
		}

		/// <summary>
		/// 「Pre背景」演出をスキップ
		/// </summary>
		/// <param name="pre">Pre.</param>
		private void _SkipShowPrePicture(CinemaPreAnime pre)
		{
			// Skipping calls the same completion routine the tween would call, so the widgets are
			// reset and the sequence is notified at once. The title and START skips work the same
			// way.
			if (pre.tran_mode == CinemaSequence.TRAN_MODE.ON)
			{
				this.CallBackShowPrePictureAuto();
			}
			else
			{
				this.CallBackShowPrePictureNormal();
			}
		}

		/// <summary>
		/// 次画面のタイトル演出を表示（SKIP） 
		/// </summary>
		/// <param name="pre">Pre.</param>
		private void _SkipShowNextTitle(CinemaPreAnime pre)
		{
			if (pre.tran_mode == CinemaSequence.TRAN_MODE.ON)
			{
				this._OnCompleteTitleAuto();
			}
			else
			{
				this._OnCompleteTitleNormal();
			}
		}

		/// <summary>
		/// 「START」演出をスキップ
		/// </summary>
		/// <param name="pre">Pre.</param>
		private void _SkipShowPreStartMessage(CinemaPreAnime pre)
		{
			if (pre.tran_mode == CinemaSequence.TRAN_MODE.ON)
			{
				this.CallBackShowPreStartMessageAuto();
			}
			else
			{
				this.CallBackShowPreStartMessageNormal();
			}
		}
				
		/// <summary>
		/// 「Pre背景」演出　アニメーションの設定
		/// </summary>
		/// <returns>演出アニメーションのリスト</returns>
		/// <param name="pre">Pre.</param>
		private List<ParallelTweenAnimation> _getPrePictureSequence(CinemaPreAnime pre)
		{
			// Builds two tweens for the picture. The first handles alpha: 2 s up to 1, a 2 s hold,
			// then a 2 s fade to 0, six seconds in all. The second moves and scales the transform
			// from the configured start values to its current layout over 2 s.
			var _parallel_sequence = new List<ParallelTweenAnimation>();

			// 画像を表示する
			this.pre_picture.gameObject.SetActive(true);

			// パラレルアニメの初期値を注入する
			TweenParms _alpha = this._dealAlphaTween(pre, CinemaPreAnime.TARGET.PRE_IMAGE, null, this.pre_picture);

			// 背景画像の透明度変更
			Sequence _tween_anime_1 = TweenAnimation.createToSequence(this.pre_picture, 2, _alpha);
			_tween_anime_1.AppendInterval(2f);
			Sequence _anime = TweenAnimation.getFadeSequence(this.pre_picture, 2f, 0);
			_tween_anime_1.Append(_anime);

			// 背景画像のスケール変更
			TweenParms _scale = this._dealScaleTween(pre, CinemaPreAnime.TARGET.PRE_IMAGE, null, this.pre_picture);
			// 背景画像の移動
			_scale = this._dealMoveTween(pre, CinemaPreAnime.TARGET.PRE_IMAGE, _scale, this.pre_picture);

			// イージングもセット
			_scale = TweenAnimation.setEaseType(_scale, EaseType.Linear);
			// The move parameters are added to the same parameter object as the scale, so one
			// linear tween drives both properties. Each helper reads the current value as the
			// destination before overwriting it with the start value.
			Sequence _tween_anime_2 = TweenAnimation.createToSequence(this.pre_picture.transform, 2, _scale);

			// 永続背景アニメーションをセット
			var _parallel_sequence_1 = this.gameObject.AddComponent<ParallelTweenAnimation>();
			_parallel_sequence_1.setUpSequence(_tween_anime_2, null);
			_parallel_sequence.Add(_parallel_sequence_1);

			// Pre背景アニメーションをセット
			var _parallel_sequence_2 = this.gameObject.AddComponent<ParallelTweenAnimation>();
			_parallel_sequence_2.setUpSequence(_tween_anime_1, null);
			_parallel_sequence.Add(_parallel_sequence_2);

			return _parallel_sequence;
		}

		/// <summary>
		/// タイトルのキャプションまわりの操作
		/// </summary>
		/// <param name="alpha">Alpha.</param>
		/// <param name="parms">Parms.</param>
		/// <param name="target_object">Target object.</param>
		private TweenParms _dealTweenAndTargetWithAlpha(float alpha, TweenParms parms, MonoBehaviour target_object)
		{
			// The start alpha is set directly on UIWidget or UIPanel targets; targets of other
			// types keep their alpha. Whatever the start value, the returned parameters always
			// tween alpha to 1.
			if (target_object is UIWidget)
			{
				var _target = target_object as UIWidget;
				_target.alpha = alpha;
			}
			else if (target_object is UIPanel)
			{
				var _target = target_object as UIPanel;
				_target.alpha = alpha;
			}

			return TweenAnimation.createAlphaParams(parms, 1);
		}

		/// <summary>
		/// tween値とアニメーションさせたいオブジェクトを登録する
		/// </summary>
		/// <param name="from_scale">From scale.</param>
		/// <param name="parms">Parms.</param>
		/// <param name="target_object">Target object.</param>
		private TweenParms _dealTweenAndTargetWithScale(Vector3 from_scale, TweenParms parms, MonoBehaviour target_object)
		{
			// 元データの設定
			var _target_scale = target_object.transform.localScale;

			// 座標値をセット
			TweenParms _tweenParams = TweenAnimation.createScaleProp(parms, _target_scale);

			// 初期値を変更しておく
			target_object.transform.localScale = from_scale;

			// The destination is the scale the object had on entry, and the object now starts at
			// from_scale. For example, with a current scale of (1,1,1) and a from_scale of
			// (1.2,1.2,1), the object jumps to 1.2 and shrinks back to 1.
			return _tweenParams;
		}

		/// <summary>
		/// tween値とアニメーションさせたいオブジェクトを登録する
		/// </summary>
		/// <param name="from_position">From Position.</param>
		/// <param name="parms">Parms.</param>
		/// <param name="target_object">Target object.</param>
		private TweenParms _dealTweenAndTargetWithPosition(Vector3 from_position, TweenParms parms, MonoBehaviour target_object)
		{
			// 元データの設定
			var _target_position = target_object.transform.localPosition;

			// 座標値をセット
			TweenParms _tweenParams = TweenAnimation.createMoveProp(parms, _target_position);

			// 初期値を変更しておく
			target_object.transform.localPosition = from_position;

			// Position follows the same pattern: the entry position becomes the destination and
			// from_position the immediate start. With an entry of (0,0,0) and a start of
			// (0,-50,0), the object slides 50 units along +y.
			return _tweenParams;
		}

		/// <summary>
		/// alpha値をドラマ設定ウィンドウで設定された値に変更する
		/// </summary>
		/// <returns>The alpha tween.</returns>
		/// <param name="pre">Pre.</param>
		/// <param name="_target">Target.</param>
		/// <param name="parms">Parms.</param>
		private TweenParms _dealAlphaTween(CinemaPreAnime pre, CinemaPreAnime.TARGET _target, TweenParms parms, MonoBehaviour target_object)
		{
			// JudgeAlpha gives the start alpha for the chosen target; the end alpha is fixed at 1
			// by the helper.
			float temp_value = pre.JudgeAlpha(_target);
			return this._dealTweenAndTargetWithAlpha(temp_value, parms, target_object);
		}

		/// <summary>
		/// scale値をドラマ設定ウィンドウで設定された値に変更する
		/// </summary>
		/// <returns>The scale tween.</returns>
		/// <param name="pre">Pre.</param>
		/// <param name="_target">Target.</param>
		/// <param name="parms">Parms.</param>
		/// <param name="target_object">Target object.</param>
		private TweenParms _dealScaleTween(CinemaPreAnime pre, CinemaPreAnime.TARGET _target, TweenParms parms, MonoBehaviour target_object)
		{
			// JudgeScale receives the current scale before the helper overwrites localScale, and
			// it returns the start scale.
			Vector3 temp_value = pre.JudgeScale(_target, target_object.transform.localScale);
			return this._dealTweenAndTargetWithScale(temp_value, parms, target_object);
		}

		/// <summary>
		/// 位置（position）値をドラマ設定ウィンドウで設定された値に変更する
		/// </summary>
		/// <returns>The move tween.</returns>
		/// <param name="pre">Pre.</param>
		/// <param name="_target">Target.</param>
		/// <param name="parms">Parms.</param>
		/// <param name="target_object">Target object.</param>
		private TweenParms _dealMoveTween(CinemaPreAnime pre, CinemaPreAnime.TARGET _target, TweenParms parms, MonoBehaviour target_object)
		{
			// The position is read before the helper moves the object, so JudgeMoveFrom sees the
			// layout position, and that position also becomes the slide's end point.
			var _before_local_position = target_object.transform.localPosition;
			var _temp_value = pre.JudgeMoveFrom(_target, _before_local_position);
			return this._dealTweenAndTargetWithPosition(_temp_value, parms, target_object);
		}

		/// <summary>
		/// pre背景にキャプションの文言を入れ込む
		/// </summary>
		/// <param name="pre">Pre.</param>
		private List<ParallelTweenAnimation> _getPreCapSequence(CinemaPreAnime pre)
		{
			// This is the caption counterpart of _getPrePictureSequence. It applies the same
			// six-second alpha run and the same 2 s linear move and scale to the pre_cap panel,
			// after setting the caption text from pre.cap.
			var _parallel_sequence = new List<ParallelTweenAnimation>();

			// キャプションのアニメーション
			this.text_pre_cap.text = pre.cap;
			this.pre_cap.gameObject.SetActive(true);

			TweenParms _alpha = this._dealAlphaTween(pre, CinemaPreAnime.TARGET.PRE_CAP, null, this.pre_cap);

			// 背景画像の透明度変更
			Sequence _tween_anime_1 = TweenAnimation.createToSequence(this.pre_cap, 2, _alpha);
			_tween_anime_1.AppendInterval(2f);
			Sequence _anime = TweenAnimation.getFadeSequence(this.pre_cap, 2f, 0);
			_tween_anime_1.Append(_anime);

			// 背景画像のスケール変更
			TweenParms _scale = this._dealScaleTween(pre, CinemaPreAnime.TARGET.PRE_CAP, null, this.pre_cap);
			// 背景画像の移動
			_scale = this._dealMoveTween(pre, CinemaPreAnime.TARGET.PRE_CAP, _scale, this.pre_cap);

			// イージングもセット
			_scale = TweenAnimation.setEaseType(_scale, EaseType.Linear);
			Sequence _tween_anime_2 = TweenAnimation.createToSequence(this.pre_cap.transform, 2, _scale);

			// Pre背景アニメーション
			var _parallel_sequence_1 = this.gameObject.AddComponent<ParallelTweenAnimation>();
			_parallel_sequence_1.setUpSequence(_tween_anime_1, null);
			_parallel_sequence.Add(_parallel_sequence_1);

			// 永続背景アニメーションをセット
			var _parallel_sequence_2 = this.gameObject.AddComponent<ParallelTweenAnimation>();
			_parallel_sequence_2.setUpSequence(_tween_anime_2, null);
			_parallel_sequence.Add(_parallel_sequence_2);

			return _parallel_sequence;
		}

		/// <summary>
		/// 次画面のタイトルを表示（Preのタイトルはここで差し替えを行う）
		/// </summary>
		/// <param name="pre">Pre.</param>
		public void ShowNextTitle(CinemaPreAnime pre)
		{
			// Public entry point for the title effect; the work is done in _showNextTitle.
			this._showNextTitle(pre);
		}

		/// <summary>
		/// 「タイトル演出」を入れる（次画面のタイトルを差し込む）
		/// </summary>
		/// <param name="pre">Pre.</param>
		private void _showNextTitle(CinemaPreAnime pre)
		{
			// 表示
			this.text_pre_chapter.alpha = 0;
			this.text_pre_story.alpha = 0;
			this.cover.alpha = 0;
			this.text_pre_chapter.gameObject.SetActive(true);
			this.text_pre_story.gameObject.SetActive(true);
			this.cover.gameObject.SetActive(true);

			this.text_pre_chapter.text = pre.cap;
			this.text_pre_story.text = pre.text1;

			// The position captured before the +100 y shift is the destination of the 1 s slide
			// back.
			var _before_next_pre_area_position = this.next_pre_area.transform.localPosition;
			this.next_pre_area.transform.localPosition = new Vector3(
				_before_next_pre_area_position.x, 
				_before_next_pre_area_position.y + 100, 
				_before_next_pre_area_position.z);

			// アニメーション
			TweenAnimation _anime = this.gameObject.AddComponent<TweenAnimation>();
			Sequence _all_title_anime = new Sequence();
			// These steps run in series: chapter fade-in 1 s, story fade-in 1 s, slide 1 s, 3 s
			// hold, then curtain to alpha 1 in 1 s. That is seven seconds before the completion
			// callback hides and resets everything.
			_all_title_anime.Append(HOTween.To(this.text_pre_chapter, 1, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear)));
			_all_title_anime.Append(HOTween.To(this.text_pre_story, 1, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear)));
			_all_title_anime.Append(TweenAnimation.createToSequence(this.next_pre_area.transform, 1, TweenAnimation.createMoveParams(null, _before_next_pre_area_position)));
			_all_title_anime.AppendInterval(3);
			// カーテンの値
			var _cover_sequence = TweenAnimation.createToSequence(this.cover, 1, TweenAnimation.createAlphaParams(null, 1));
			_all_title_anime.Append(_cover_sequence);

			if (pre.tran_mode == CinemaSequence.TRAN_MODE.ON)
			{
				_all_title_anime.AppendCallback(this._OnCompleteTitleAuto);
			}
			else
			{
				_all_title_anime.AppendCallback(this._OnCompleteTitleNormal);
			}
			_anime.setUpSequence(_all_title_anime);
			StartCoroutine(_anime.play(true));
		}

		/// <summary>
		/// Calls the reset routines directly so every widget sits at its recorded default. The Auto
		/// title ending it uses also fires onCompleteAutoSequence once during initialization.
		/// </summary>
		public void InitPreAreaView()
		{
			// それぞれの初期値を入れるための初期化
			this._CallBackShowPreStartMessage();
			this._CallBackShowPrePicture();

			// 次画面のタイトル演出の初期化（章を含め各初期化）
			this._OnCompleteTitleAuto();

			this.pre_cap.alpha = 255;
			this.pre_picture.alpha = 255;
			this.cover.alpha = 0;
		}
	}
}
