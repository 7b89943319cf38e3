/*
 * Base for navigation components that postpones Initialize until the app-wide AppInitialize.done
 * flag is set, and runs DeInitialize when the object is disabled or destroyed. Awake and OnEnable
 * both start the initialization coroutine, and the three-value state keeps that from initializing
 * twice.
 */
using UnityEngine;
using System.Collections;

namespace App.View.Navi
{
	/// <summary>
	/// 「ナビ」の基本クラス
	/// </summary>
	/// <remarks>
	/// シーン遷移前はナビが存在しないので
	/// 初期化処理を「待つ」ようにする
	/// </remarks>
	public abstract class NaviBase : MonoBehaviour
	{
		private enum State
		{
			Initial			= 0,
			Run				= 1,
			Initialized		= 2,
		}

		private State state = State.Initial;

		/// <summary>
		/// 初期化処理
		/// </summary>
		protected abstract void Initialize();

		/// <summary>
		/// 「非」初期化(Initializeの反対)処理
		/// </summary>
		protected abstract void DeInitialize();

		private IEnumerator RunInitialize()
		{
			// 初期状態以外は中断
			if (state != State.Initial) yield break;
			// Set before the wait, so a second coroutine started during the wait stops at the
			// check above.
			state = State.Run;

			// アプリケーションの初期化が終わるまで待つ
			while (!AppInitialize.done) {
				yield return new WaitForFixedUpdate();
			}

			// ここから実際の初期化処理
			Initialize();

			state = State.Initialized;
		}

		private void RunDeInitialize()
		{
			// Returning to Initial lets the next OnEnable initialize again.
			state = State.Initial;
			DeInitialize();
		}


		#region Unity API
		private void Awake()
		{
			this.StartCoroutine(this.RunInitialize());
		}

		private void OnEnable()
		{
			this.StartCoroutine(this.RunInitialize());
		}

		private void OnDisable()
		{
			RunDeInitialize();
		}

		private void OnDestroy()
		{
			RunDeInitialize();
		}
		#endregion
	}
}
