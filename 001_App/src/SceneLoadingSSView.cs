/*
 * Single persistent loading view with two uses. Hide and Show fade a full scene-loading cover in
 * and out. WaitAndShow and CancelAndHide keep a queue of pending requests, showing the spinner
 * only if one is still pending two seconds after scheduling. Setting locked makes all four calls
 * do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneLoadingSSView : SceneLoadingBaseView {
	private const string PREFAB_PATH = "SceneLoadingSSView";

	private static SceneLoadingSSView component;

	public static SceneLoadingSSView GetInstance() {
		if (component == null) {
			component = GetInstance<SceneLoadingSSView>(PREFAB_PATH);
		}

		return component;
	}

	[SerializeField] protected SsSprite _ssSprite;
	[SerializeField] protected FadeAnimation fadeAnimation;
	[SerializeField] protected UITexture mask;

	private bool isLoadingScene = false;

	public bool locked = false;

	private Queue<bool> loadingQueue = new Queue<bool>();

	void Awake() {
		// The first instance persists across scenes; an instance woken after the static reference
		// is set destroys itself.
		if (component == null) {
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public override void Show(Action complete = null) {
		if (locked) {
			return;
		}

		fadeAnimation.isOnDisableCallback = true;
		fadeAnimation.PlayCallback(() => {
			gameObject.SetActive(false);
			_ssSprite.Pause();
			isLoadingScene = false;

			if (complete != null) complete();
		}, FadeAnimation.FadeType.OUT);
	}

	public override void Hide(Action complete = null) {
		if (locked) {
			return;
		}

		isLoadingScene = true;
		// Starting a scene load drops pending spinner requests, and WaitAndShow is ignored until
		// Show or ForceIsLoadingSceneFalse clears isLoadingScene.
		loadingQueue.Clear();

		gameObject.SetActive(true);
		_ssSprite.Play();

		fadeAnimation.isOnDisableCallback = true;
		fadeAnimation.PlayCallback(() => {
			if (complete != null) complete();
		}, FadeAnimation.FadeType.IN);
	}

	public void WaitAndShow() {
		if (locked || !IsShowLoadingIndicator()) {
			return;
		}

		loadingQueue.Enqueue(true);

		if (!IsInvoking("ShowLoadingIndicator")){
			// For example, three requests within two seconds schedule one call, and three
			// CancelAndHide calls before it fires cancel it.
			Invoke("ShowLoadingIndicator", 2);
		}
	}

	public void CancelAndHide() {
		if (locked || loadingQueue.Count == 0) {
			return;
		}

		loadingQueue.Dequeue();

		if (loadingQueue.Count == 0) {
			CancelInvoke("ShowLoadingIndicator");
			gameObject.SetActive(false);
			_ssSprite.Pause();
		}
	}

	private void ShowLoadingIndicator() {
		if (loadingQueue.Count > 0) {
			mask.alpha = 0;
			gameObject.SetActive(true);
			_ssSprite.Play();
		}
	}

	private bool IsShowLoadingIndicator() {
		return !isLoadingScene && App.AppInitialize.done;
	}

	public void ForceIsLoadingSceneFalse() {
		isLoadingScene = false;
	}
}
