/*
 * Shows up to MAX_RATING stars. Feature stars fill the lowest slots first, then normal stars
 * follow. Gains are animated by spawning an effect per star, with a sound and a 0.1 s pause, then
 * redrawing. Draw destroys the effect objects the coroutines created and recomputes lastIndex. The
 * coroutines must be run through StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sy.Util;

namespace App.View.Common
{
	public class StarsView : ViewBase
	{
		// -------------------------------------------------- //
		//
		// Constant
		//
		// -------------------------------------------------- //

		protected const int MAX_RATING = 4;



		// -------------------------------------------------- //
		//
		// Variables
		//
		// -------------------------------------------------- //

		const string NORMAL_STAR_NAME = "otetusdai_star2";
		const string FEATURE_STAR_NAME = "otetusdai_star3";

		// 星
		[SerializeField]
		protected List <UISprite> stars;

		[SerializeField]
		// 星エフェクト 通常
		protected GameObject starEffect;

		[SerializeField]
		// 星エフェクト 特別メニュー
		protected GameObject starEventEffect;

		//現在の評価
		[HideInInspector]
		public int currentRating;
		// 現在の特別メニュー評価
		[HideInInspector]
		public int currentFeatureRating;

		/// <summary>
		/// One past the last star that was drawn or given an effect. PlayAddFeatureRating starts
		/// its search here.
		/// </summary>
		int lastIndex = 0;

		List <GameObject> effectObjects = new List <GameObject>();

		// -------------------------------------------------- //
		//
		// Override Method
		//
		// -------------------------------------------------- //

		public override void UpdateView ()
		{
		}


		// -------------------------------------------------- //
		//
		// Method
		//
		// -------------------------------------------------- //

		/// <summary>
		/// 現在の評価の表示を更新
		/// </summary>
		public void Draw ()
		{
			foreach (GameObject obj in effectObjects) {
				Destroy (obj);
			}

			effectObjects.Clear ();
			lastIndex = 0;

			// The stars list needs at least MAX_RATING entries. Example: rating 3 and feature 1
			// give star 0 feature, stars 1 and 2 normal, and star 3 hidden.
			for (int i = 0; i < MAX_RATING; i++) {
				UISprite star = stars [i];

				if (star == null) {
					continue;
				}

				if (currentFeatureRating > i) {
					star.spriteName = FEATURE_STAR_NAME;

					star.gameObject.SetActive (true);

					lastIndex = i + 1;
					continue;
				}

				if (currentRating > i) {
					star.spriteName = NORMAL_STAR_NAME;

					star.gameObject.SetActive (true);

					lastIndex = i + 1;
					continue;
				}

				star.gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// 星のDrawアニメーション
		/// </summary>
		/// <returns>Update.</returns>
		public IEnumerator PlayUpdateRating (int rating, int featureRating, int addRating, int addFeatureRating)
		{
			int ratingOld = currentRating;
			int featureRatingOld = currentFeatureRating;
			currentRating = Mathf.Min (MAX_RATING, rating);
			currentFeatureRating = Mathf.Min (MAX_RATING, featureRating);

			// The passed add values are overwritten. They are recomputed as the clamped new value
			// minus the old one, e.g. old 1 and rating 6 clamp to 4, giving an add of 3.
			addRating = currentRating - ratingOld;
			addFeatureRating = currentFeatureRating - featureRatingOld;

			if (addRating <= 0 && addFeatureRating <= 0) {
				yield break;
			}

			// Slots below the feature rating are drawn as feature stars, so normal effects start
			// above them. Example: old rating 1, feature 2, rating 4 gives effects at 2 and 3.
			for (int i = Mathf.Max (ratingOld, currentFeatureRating); i < currentRating; i++) {
				yield return StartCoroutine (Effect (i, starEffect));
			}

			for (int i = featureRatingOld; i < currentFeatureRating; i++) {
				yield return StartCoroutine (Effect (i, starEventEffect));
			}

			yield return new WaitForSeconds (0.8f);

			Draw ();
		}

		public IEnumerator PlayAddRating (int addRating)
		{
			if (addRating <= 0) {
				yield break;
			}

			// Plays effects without redrawing. currentRating is updated only after all effects
			// finish.
			int rating = currentRating + addRating;
			if (rating > 4) {
				rating = 4;
			}

			for (int i = currentRating; i < rating; i++) {
				yield return StartCoroutine (Effect (i, starEffect));
			}

			currentRating = rating;
		}

		public IEnumerator PlayAddFeatureRating (int addRating)
		{
			if (addRating <= 0) {
				yield break;
			}

			int rating = addRating;
			if (rating > MAX_RATING) {
				rating = MAX_RATING;
			}
			
			// Circular scan from lastIndex that wraps to 0. It visits each star at most once and
			// plays an effect on every non-feature star until the clamped count is used up.
			// Example: lastIndex 3 with 4 stars checks 3, 0, 1 and 2.
			int i = lastIndex;

			int count = stars.Count;
			i = (i >= count) ? 0 : i;

			while (count-- > 0) {
				if (stars [i].spriteName != FEATURE_STAR_NAME) {
					yield return StartCoroutine (Effect (i, starEventEffect));

					if (--rating <= 0) {
						break;
					}
				}

				if (++i >= stars.Count) {
					i = 0;
				}
			}

			// The unclamped addRating is added here and then clamped to MAX_RATING. currentRating
			// is raised by the same amount without a clamp.
			currentFeatureRating += addRating;
			if (currentFeatureRating > MAX_RATING) {
				currentFeatureRating = MAX_RATING;
			}
			yield return new WaitForSeconds (0.8f);

			currentRating += addRating;

			Draw ();
		}

		/// <summary>
		/// 星のエフェクト
		/// </summary>
		/// <returns>The effect.</returns>
		/// <param name="index">Index.</param>
		IEnumerator Effect (int index, GameObject effect)
		{
			// The effect becomes a child of the star's parent and is recorded so the next Draw can
			// destroy it.
			lastIndex = index + 1;

			effectObjects.Add (NGUITools.AddChild (stars [index].gameObject.transform.parent.gameObject, effect));
			
			Sy.Util.SyAudio.PlaySE ("SE_008");

			yield return new WaitForSeconds (0.1f);
		}

		private IEnumerator TestRoutine ()
		{
			// Demo sequence that draws 2 normal and 1 feature star, then plays adding 2 normal and
			// 3 feature stars.
			yield return new WaitForSeconds (2f);

			currentRating = 2;
			currentFeatureRating = 1;
			Draw ();

			yield return new WaitForSeconds (3.0f);

			yield return StartCoroutine (PlayAddRating (2));

			yield return new WaitForSeconds (0.2f);

			yield return StartCoroutine (PlayAddFeatureRating (3));

			yield return new WaitForSeconds (0.5f);
		}
	}
}
