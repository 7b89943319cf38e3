/*
 * Abstract only: each step subclass supplies both directions, and callers run them as coroutines,
 * for example through StartCoroutine.
 */
using System.Collections;
using UnityEngine;

namespace App.View.Tutorial
{
	/// <summary>
	/// チュートリアルで本物の画面の代わりに見せる演出の一段。Playで進め、PlayReverseで戻す。
	/// どちらも終わるまで待てるコルーチン
	/// </summary>
	public abstract class MockAnimation : MonoBehaviour
	{
		public abstract IEnumerator Play();

		public abstract IEnumerator PlayReverse();
	}
}
