/*
 * Passes Show and Hide, with their callbacks, straight to the mask camera component.
 */
using System;
using UnityEngine;

public class SceneLoadingView : SceneLoadingBaseView {
	[SerializeField] private SceneLoadingMaskCamera _scr;

	public override void Show(Action complete = null) {
		_scr.Show(complete);
	}

	public override void Hide(Action complete = null) {
		_scr.Hide(complete);
	}
}
