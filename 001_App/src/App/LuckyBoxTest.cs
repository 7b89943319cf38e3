/*
 * Integration test scene: once the base scene startup finishes, it requests another user by a
 * fixed uid and passes if the service returned a lucky box, otherwise fails.
 */
namespace App
{
using System.Collections;

using UnityEngine;
using App.Controller;
using App.Service;

	public class LuckyBoxTest : SceneController {

		public override IEnumerator Start () 
		{
			// Waits for base startup so the scene is ready before the request runs.
			yield return StartCoroutine(base.Start());
			yield return StartCoroutine(TestLuckBoxAppear());
		}
		

		private IEnumerator TestLuckBoxAppear()
		{
			var service = new UserService();
			yield return StartCoroutine(service.RequestOtherUser("3236", false));
			Debug.Log (service.OtherUser.uid);
			if (service.LuckyBox != null)
			{
				IntegrationTest.Pass(gameObject);
			} 
			else
			{
				IntegrationTest.Fail(gameObject);
			}
		}
	}
}
