/*
 * Plays the level-up effect dialog. It lowers the BGM, puts the done callback and the result
 * dialog object into a new request, and runs the base effect with SE_006 and VC_002. After the
 * closing animation it instantiates the result dialog with that request. Loading also clears the
 * recipe paginator and cache.
 */
using System.Collections;
using UnityEngine;
using Sy.Util;
using App.Util;
using App.Controller;

namespace App.Controller.Common
{
	// レベルアップ演出クラス。自分自身の表示と破棄を行う。
	public class ChefLevelupDialogController : EffectDialogController
	{
		// 子供たち（リザルトダイアログ）の登録
		[SerializeField]
		public ChefLevelupResultDialogController levelupResultDialog;

		[SerializeField]
		private GameObject levelupAnimation;

		private ControllerRequest request = null;

		public ChefLevelupDialogController()
		{
		}

		// このクラスに飛んできた時の画面表示処理
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			// BGMを下げる
			SyAudio.FadeInOutBgmVolume (0.2f, 3f, 0f, 60f);

			// This stored request, not the incoming one, is handed to the result dialog once the
			// closing animation completes.
			this.request = ControllerRequest.Create (new object[] {
				// レベルアップリザルトに渡すもの
				"OnLevelupDone", request.Get <System.Action>("OnLevelupDone"),
				// 自分自身の破棄用
				"levelupResultPrefab", levelupResultDialog.gameObject,
			});

			yield return StartCoroutine(base.OnLoad(request));

			// 表示の切替通知
			Dispatcher.Notify ();

			Global.RecipeService.Paginator.Clear ();
			Global.RecipeService.ClearCache ();
		}

		// SEとVCの名前をセットする
		protected override void Setup()
		{
			se = "SE_006";
			vc = "VC_002";
		}
		
		// 演出をリセット
		protected override void Init()
		{
			base.Init ();
			
			// アニメーションを止める
			this.levelupAnimation.SetActive(false);
		}
		
		// 演出の開始
		protected override IEnumerator Play()
		{
			// アニメーションを始める
			this.levelupAnimation.SetActive(true);
			
			// 本来の演出へ
			yield return StartCoroutine(base.Play ());
		}
		
		// 演出終了画面をロードする
		protected override IEnumerator OnUnloadAnimationCompleted()
		{
			// The base completion is started without waiting for it, so the result dialog is
			// instantiated right away.
			base.StartCoroutine(base.OnUnloadAnimationCompleted());

			// 親子関係で控えておいたリザルトをインスタンス化する
			Global.SceneManager.InstantiateDialog(levelupResultDialog.gameObject, request);
			
			yield break;
		}
	}
}
