/*
 * Base show and hide hooks for controllers: both call complete at once and ignore isBack, and
 * subclasses such as DialogAnimation override them to animate.
 */
using System;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// コントローラーの表示・非表示の演出。このクラス自体は演出なしで、すぐに完了を呼ぶ
	/// </summary>
	public class ControllerAnimation : MonoBehaviour
	{
		public virtual void Show(Action complete, bool isBack)
		{
			if (complete != null) {
				complete();
			}
		}

		public virtual void Hide(Action complete, bool isBack)
		{
			if (complete != null) {
				complete();
			}
		}
	}
}
