/*
 * Plays a celebration dialog. OnLoad lowers the mask texture's depth, runs the Setup hook, resets
 * the avatar, plays the SE, publishes the player's avatar and registers OnAnimationCompleted. When
 * the open animation ends, the subtitle plays. Play then brings the avatar in, waits half a
 * second, runs the chosen one-shot animation followed by dancing, and plays a voice clip.
 * Subclasses tune se, vc, __animation and showAvatar, and OnUnload sets the avatar back to
 * standing.
 */
using System.Collections;
using UnityEngine;
using App.View;
using App.View.Common;
using App.View.Common.Bind;
using Sy.Util;

namespace App.Controller {
	/// <summary>
	/// 演出ダイアログコントローラ.
	/// </summary>
	public class EffectDialogController : DialogController {
		// ============================================================
		// フィールド
		// ============================================================
		#region Fields

		[SerializeField] protected AvatarContainerViewBase avatarContainer = null;				// アバターコンテナ.
		[SerializeField] protected Subtitle subtitle = null;									// 字幕.
		[SerializeField] protected SsSprite titleSsSprite = null;								// タイトル.
		[SerializeField] protected GameObject hanabiParticle = null;							// 花火パーティクル.
		[SerializeField] protected GameObject kamifubukiParticle = null;						// 紙吹雪パーティクル.
		/// <summary>
		/// Played once by Play before the avatar falls back to DANCE; a subclass can replace it in
		/// Setup.
		/// </summary>
		protected AvatarAnimation __animation = AvatarAnimation.GLAD;							// 演出アニメーション.
		protected string se = "SE_006";															// 演出SE.
		protected string vc = "VC_002";															// 演出VC.
		protected bool showAvatar = true;														// アバター表示するか.
		
		#endregion
		// ============================================================
		// パブリックメソッド
		// ============================================================
		#region PublicMethod

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="request">Request.</param>
		public override IEnumerator OnLoad(ControllerRequest request) {
			// マスク用のテクスチャは最小サイズ.
			DialogMaskController mask = GetComponentInChildren<DialogMaskController>();
			if (mask != null) {
				UITexture tex = mask.GetComponent<UITexture>();
				if (tex != null) {
					tex.depth = -1;
				}
			}

			// サブクラスの初期化処理.
			Setup();
			// Setup runs before the sound and avatar checks below, so a subclass that changes se
			// or showAvatar there affects this same load.
			Init();

			// サウンド.
			if (!string.IsNullOrEmpty(se)) {
				// A null or empty se skips the sound.
				SyAudio.PlaySE(se);
			}
			// アバター.
			if (showAvatar) {
				Dispatcher.Set("MyAvatar", Global.UserService.OwnUser.avatar);
			}

			// Kept as a callback rather than run here, so the avatar effect starts only after the
			// dialog's open animation.
			loadAnimationCompleted = OnAnimationCompleted;

			// Yielding 0 waits one frame.
			yield return 0;
		}

		/// <summary>
		/// セットアップ.
		/// </summary>
		protected virtual void Setup() {
		}

		protected virtual IEnumerator OnAnimationCompleted() {
			if (subtitle != null) {
				subtitle.Play();
			}

			yield return StartCoroutine(Play());
		}

		/// <summary>
		/// 終了.
		/// </summary>
		public override IEnumerator OnUnload() {
			// Leaves the avatar initialised and standing for the next load.
			Init();
			yield break;
		}
		#endregion
		// ============================================================
		// プライベートメソッド
		// ============================================================
		#region PrivateMethod
		/// <summary>
		/// 初期化.
		/// </summary>
		protected virtual void Init() {
			avatarContainer.Init();
			avatarContainer.AvatarView.PlayAnimation(AvatarAnimation.STAND);
		}

		/// <summary>
		/// 演出開始.
		/// </summary>
		protected virtual IEnumerator Play() {
			// アバターを上からスッと出す
			yield return StartCoroutine(avatarContainer.Appear());

			// アバターのアニメーション.
			yield return new WaitForSeconds(0.5f);
			// __animation plays once, and then the avatar switches to DANCE.
			avatarContainer.AvatarView.PlayOneShot(__animation, AvatarAnimation.DANCE);
			if (!string.IsNullOrEmpty(vc)) {
				SyAudio.PlayCV(vc);
			}
		}
		
		#endregion
	}
}
