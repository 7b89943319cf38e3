using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Service;

namespace App.Controller.Tutorial
{
	/// <summary>
	/// A tutorial scene shown as a row of steps, one at a time. A step's objects send
	/// "OnNextStep" to move on; after the last step Finish runs, which by default loads
	/// nextSceneName. index is static, so a scene's own code can read the step it stands at.
	/// </summary>
	public abstract class TutorialStepController : SceneController
	{
		public static int index;

		[SerializeField] protected List<GameObject> steps;
		[SerializeField] protected string nextSceneName;

		protected bool isStep;

		/// <summary>
		/// The tutorial progress step recorded when this scene is reached; empty records none.
		/// </summary>
		protected abstract string GetTutorial();

		public override void Awake()
		{
			base.Awake();
			// A step scene opens at its first step, as it does on a new start from the progress.
			index = 0;
		}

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

		/// <summary>
		/// Without a next scene the tutorial stays here, until a new start loads the progress.
		/// </summary>
		public void LoadNextScene()
		{
			if (!string.IsNullOrEmpty(nextSceneName)) {
				Global.SceneManager.LoadScene(nextSceneName);
			}
		}

		protected void ShowStep()
		{
			App.UnityWrap.Debug.Log(string.Format("tutorial step {0} of {1}", index + 1, steps.Count));
			for (int i = 0; i < steps.Count; i++) {
				if (steps[i] != null) {
					steps[i].SetActive(i == index);
				}
			}
		}
	}
}
