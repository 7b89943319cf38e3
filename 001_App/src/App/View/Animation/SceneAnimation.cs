/*
 * Sends scene-transition hide and show to a loading view chosen by a static type shared by all
 * instances. TYPE_JONNY uses the prefab view, TYPE_LOADING the singleton view, and any other type
 * a plain view created when first needed. Both directions pass complete on to the chosen view, and
 * isBack is ignored.
 */
using System;
using UnityEngine;

namespace App.View.Animation
{
	/// <summary>
	/// シーン切り替えの演出。Hideでローディング画面を出し、Showで消す。
	/// どのローディング画面を使うかは SetTransitionType で決める（Sy.Global.LoadingTypeAttribute の値）
	/// </summary>
	public class SceneAnimation : ControllerAnimation
	{
		private const string TYPE_JONNY   = "Jonny";
		private const string TYPE_LOADING = "Loading";
		private const string JONNY_PREFAB_PATH = "SceneLoadingJonnyView";

		/// <summary>
		/// Static, so a type set for one transition stays in force for all later ones until it is
		/// set again.
		/// </summary>
		private static string transitionType = TYPE_JONNY;

		public static void SetTransitionType(string type)
		{
			transitionType = type;
		}

		public override void Show(Action complete, bool isBack)
		{
			GetLoadingView().Show(complete);
		}

		public override void Hide(Action complete, bool isBack)
		{
			GetLoadingView().Hide(complete);
		}

		private static SceneLoadingBaseView GetLoadingView()
		{
			switch (transitionType) {
			case TYPE_JONNY:
				// The prefab is loaded from Resources on every call and passed to
				// SceneLoadingBaseView.GetGameObject.
				GameObject jonny = SceneLoadingBaseView.GetGameObject(Resources.Load(JONNY_PREFAB_PATH));
				return jonny.GetComponent<SceneLoadingBaseView>();
			case TYPE_LOADING:
				return SceneLoadingSSView.GetInstance();
			}
			// An unknown type has no loading screen; the base view completes at once.
			return PlainLoadingView();
		}

		private static SceneLoadingBaseView plainView;

		private static SceneLoadingBaseView PlainLoadingView()
		{
			if (plainView == null) {
				GameObject go = new GameObject("SceneLoadingBaseView");
				// Kept across scene loads, so one plain view is reused rather than a new one being
				// created for each transition.
				DontDestroyOnLoad(go);
				plainView = go.AddComponent<SceneLoadingBaseView>();
			}
			return plainView;
		}
	}
}
