/*
 * Shows a chapter title over a curtain image, fades the text away, then plays the curtain
 * animation open; it can later play the curtain in reverse to close it. _init, called from Awake
 * and from Init, makes the view active with the curtain image shown, the text panel opaque and
 * both title texts transparent. PlayTitleAnimation fades in the chapter text, then the story text,
 * and reports onCompleteTitle. OpenTitleCurtain fades the panel out, plays the curtain once,
 * reports onCompleteCurtain and deactivates the view.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using App.Util.Animation;
using App.View.Common;

namespace App.View.StoryCinema
{
	public class TitleCurtainView : CinemaViewBase
	{
		[SerializeField]
		protected GameObject		imageTitleCurtain;
		[SerializeField]
		protected TextView textTitleChapter;
		[SerializeField]
		protected TextView textTitleStory;
		[SerializeField]
		protected CurtainView		curtainView;
		[SerializeField] protected UIPanel textPanel;

		/// <summary>
		/// Holds whichever sequence was started last, by PlayTitleAnimation or by OpenTitleCurtain,
		/// and this is what StopTitleAnimation pauses.
		/// </summary>
		TweenAnimation tween;

		private void _OnCompleteCurtain(SsSprite sprite) 
		{
			this.onCompleteCurtain();
			// Deactivating after the notification hides the whole view once the curtain has
			// opened; _init turns it back on.
			this.gameObject.SetActive(false);
		}

		private void _OnCompleteTitle()
		{
			this.onCompleteTitle();
		}

		/// <summary>
		/// Awake this instance.
		/// </summary>
		public override void Awake ()
		{
			base.Awake ();
			// initがコールされるまで透明状態にしておく
			this._init();
		}

		public override void UpdateView (){
		}
		
		public void PlayTitleAnimation()
		{
			this.tween = this.gameObject.AddComponent<TweenAnimation>();

			Sequence _title_anime = new Sequence();
			_title_anime.Append(HOTween.To(this.textTitleChapter, 1, new TweenParms().Prop("alpha", 1)
			                               .Ease(EaseType.Linear)));
			// onCompleteTitle fires when the story fade ends, about 2 s after start, because the 1
			// s chapter fade runs before it.
			_title_anime.Append(HOTween.To(this.textTitleStory, 1, new TweenParms().Prop("alpha", 1)
			                               .Ease(EaseType.Linear).OnComplete(_OnCompleteTitle)));
			
			this.tween.setUpSequence(_title_anime);
			StartCoroutine(this.tween.play(true));
		}

		public void StopTitleAnimation(GameObject animeObj)
		{
			if (this.tween != null && !this.tween.isFinished())
			{
				this.tween.pauseAnimation();
			}
		}

		public void Init()
		{
			this._init();
		}

		public void HideTitle()
		{
			this.textTitleChapter.alpha = 0;
			this.textTitleStory.alpha = 0;
		}
		
		private void _init()
		{
			this.gameObject.SetActive(true);
			this.imageTitleCurtain.SetActive(true);
			this.curtainView.InitCurtainAnimation();
			this.textPanel.alpha = 1;
			this.HideTitle();
		}

		/// <summary>
		/// 幕のアニメーション
		/// </summary>
		public void OpenTitleCurtain()
		{
			Sequence _title_anime = new Sequence();
			_title_anime.Append(HOTween.To(this.textPanel, 1, new TweenParms().Prop("alpha", 0)
				.Ease(EaseType.Linear).OnComplete(_OnCompleteTitleFadeout)));

			this.tween = this.gameObject.AddComponent<TweenAnimation>();
			this.tween.setUpSequence(_title_anime);
			StartCoroutine(this.tween.play(true));
		}

		/// <summary>
		/// フェードアウト演出後、カーテンアニメを表示
		/// </summary>
		private void _OnCompleteTitleFadeout()
		{
			// Plays the curtain once and routes its end to _OnCompleteCurtain.
			curtainView.SetPlayCount(1);
			curtainView.PlayAnimation();
			curtainView.SetAnimationCallback(_OnCompleteCurtain);
		}

		/// <summary>
		/// シネマ閉じるのと入れ替えで幕を閉じます
		/// </summary>
		public void CloseCurtaion(SsSprite.AnimationCallback _callback)
		{
			// The caller's callback is registered instead of _OnCompleteCurtain, and the curtain
			// plays once in reverse to close.
			curtainView.SetAnimationCallback(_callback);
			curtainView.SetPlayCount(1);
			curtainView.PlayReverseAnimation();
		}
	}
}
