using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Service;

namespace App.Controller.Tutorial
{
	/// <summary>
	/// A tutorial scene shown as a row of steps, one at a time. A step's objects send
	/// "OnNextStep" to move on; after the last step Finish runs, which by default loads
	/// nextSceneName. index is shared by the tutorial scenes, so a scene can tell which step of
	/// the tutorial it has been opened at.
	/// </summary>
	public abstract class TutorialStepController : SceneController
	{
		public static int index;

		[SerializeField] protected List<GameObject> steps = new List<GameObject>();
		[SerializeField] protected string nextSceneName;

		protected bool isStep;

		/// <summary>
		/// The tutorial progress step recorded when this scene is reached; empty records none.
		/// </summary>
		protected abstract string GetTutorial();

		/// <summary>
		/// Puts the scene's objects in their starting places before the first step shows.
		/// </summary>
		protected virtual void Setup()
		{
		}

		public override IEnumerator OnLoad(ControllerRequest request)
		{
			string tutorial = GetTutorial();
			if (!string.IsNullOrEmpty(tutorial)) {
				yield return StartCoroutine(new TutorialService().RequestStepDone(tutorial));
				if (Global.SceneManager.IsErrorChangeScene) {
					yield break;
				}
			}

			Setup();
			ShowStep();
			yield return StartCoroutine(base.OnLoad(request));
		}

		/// <summary>
		/// Moves to the next step, or finishes the scene after the last one. Ignored while a step
		/// change is running.
		/// </summary>
		protected virtual IEnumerator OnNextStep()
		{
			if (isStep) {
				yield break;
			}
			isStep = true;
			index++;
			if (index >= steps.Count) {
				yield return StartCoroutine(Finish());
			} else {
				ShowStep();
			}
			isStep = false;
		}

		public virtual IEnumerator Finish()
		{
			LoadNextScene();
			yield break;
		}

		public void LoadNextScene()
		{
			Global.SceneManager.LoadScene(nextSceneName);
		}

		protected void ShowStep()
		{
			for (int i = 0; i < steps.Count; i++) {
				if (steps[i] != null) {
					steps[i].SetActive(i == index);
				}
			}
		}
	}
}
