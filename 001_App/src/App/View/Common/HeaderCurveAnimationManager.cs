/*
 * Base class for a numeric pickup that travels along a Bezier curve to a mark in the header. Drop
 * adds a copy of this object under a parent through AnimationRoot, shows the value in its text and
 * offsets its position. The Play variants set the curve's end target and a completion callback.
 * That callback credits the value to the header as experience, peco or diamond, runs the stored
 * finished delegate and hides the effect target. If an effect prefab is set, it is spawned beside
 * the effect target, and this object is destroyed when that effect's particles are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Util;
using App.Model;
using App.View.Navi;

namespace App.View.Common
{
	[RequireComponent(typeof(BezierCurveMoveQuad))]
	public abstract class HeaderCurveAnimationManager : MonoBehaviour
	{
		[SerializeField]
		protected GameObject effect;
		[SerializeField]
		protected GameObject effectTarget;
		[SerializeField]
		protected SingleText singleText;

		public delegate void OnFinished();
		protected OnFinished onFinished;

		protected BezierCurveMoveQuad curve;

		/// <summary>
		/// Holds the amount last given to SetValue, which is passed to the header function when the
		/// curve completes.
		/// </summary>
		int value;

		public abstract void Play ();

		// Use this for initialization
		void Awake ()
		{
			curve = GetComponent<BezierCurveMoveQuad> ();
		}

		// Use this for initialization
		void Start ()
		{

		}

		public HeaderCurveAnimationManager SetValue (int value)
		{
			this.value = value;
			singleText.SetText (value.ToString ());

			return this;
		}



		/// <summary>
		/// Drop the specified parent, value and pos.(drop T)
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="value">Value.</param>
		/// <param name="pos">Position.</param>
		/// <typeparam name="T"></typeparam>
		public T Drop<T> (GameObject parent, int value, Vector3 pos) where T : HeaderCurveAnimationManager
		{
			return Drop (parent, value, pos) as T;
		}

		public T DropRand<T> (GameObject parent, int value) where T : HeaderCurveAnimationManager
		{
			return DropRand (parent, value) as T;
		}

		public HeaderCurveAnimationManager Drop (GameObject parent, int value, Vector3 pos)
		{
			GameObject obj = AnimationRoot.GetInstance ().AddChild (parent, gameObject);
			HeaderCurveAnimationManager script = obj.GetComponent<HeaderCurveAnimationManager> ();
			script.SetValue (value);
			obj.SetActive (true);
			/**
			 * できるだけ大まかでいいからランダムに飛んでいってほしい
			 */
			obj.transform.localPosition += pos;

			return script;
		}

		public HeaderCurveAnimationManager DropRand (GameObject parent, int value)
		{
			// This gives x from -60 to 60 and y from -15 to 15; for example, a roll of 0.75 gives
			// x = 90 - 60 = 30.
			float x = Random.Range (0f, 1f) * 120f - 60f;
			float y = Random.Range (0f, 1f) * 30f - 15f;
			return Drop (parent, value, new Vector3 (x, y));
		}

		/// <summary>
		/// Waits the and play.
		/// </summary>
		/// <returns>The and play.</returns>
		public IEnumerator WaitAndPlay ()
		{
			// With no callback, this clears onFinished to null before the abstract Play runs.
			yield return StartCoroutine (WaitAndPlay (null));
		}

		public IEnumerator WaitAndPlay (OnFinished onFinished)
		{
			yield return new WaitForSeconds (0.8f);
			Play (onFinished);
		}

		/// <summary>
		/// Calls the abstract Play directly, so any onFinished stored earlier is kept.
		/// </summary>
		public IEnumerator WaitAndPlay_CallHeader ()
		{
			yield return new WaitForSeconds (0.8f);
			Play ();
		}

		public void PlayExp ()
		{
			curve.EndTarget = GetHeaderController ().GetLevelMark ();
			Play (new System.Action<int> (GetHeaderController ().IncreaseExp));
		}

		public void PlayPeco ()
		{
			curve.EndTarget = GetHeaderController ().GetPecoMark ();
			Play (new System.Action<int> (GetHeaderController ().IncreasePeco));
		}

		public void PlayDiamond ()
		{
			curve.EndTarget = GetHeaderController ().GetDiamondMark ();
			Play (new System.Action<int> (GetHeaderController ().IncreaseDiamond));
		}

		public void Play (OnFinished onFinished)
		{
			this.onFinished = onFinished;
			Play ();
		}

		// simple callback
		public void Play (System.Action<int> headerFunc)
		{
			// The lambda reads value only when the curve finishes, so a later SetValue changes the
			// amount credited.
			Play ((BezierCurveMoveBase obj, int id) => {
				headerFunc (value);
				if (onFinished != null) {
					onFinished ();
				}
				effectTarget.SetActive (false);
			});
		}

		public void Play (BezierCurveMoveBase.OnCompleteAction callback)
		{
			if (effect != null) {
				// The effect is added under the effect target's parent, so effectTarget must have
				// a parent whenever effect is set.
				ParticleDestroyer p = NGUITools.AddChild(effectTarget.transform.parent.gameObject, effect).GetComponent<ParticleDestroyer> ();
				if (p != null) {
					p.onParticleDestroy += () => {
						Destroy(this.gameObject);
					};
				}
			}

			curve.Play (callback);
		}

		HeaderNavi GetHeaderController ()
		{
			return HeaderNavi.GetInstance ();
		}
	}
}
