/*
 * Binds a fixed Japanese test string under "LangTest" and waits for the dispatcher's asynchronous
 * notify to finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sy;
using App.Model;
using App.Service;

namespace App.Controller.LangTest {
	public class LangTestController : SceneController
	{
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			dispatcher.Set("LangTest","バインドテスト");
			yield return StartCoroutine(dispatcher.NotifyAsync());
		}
	}
}
