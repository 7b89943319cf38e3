/*
 * Shows one FAQ entry. OnLoad requests the details for the id in the request, then publishes that
 * entry's title and note and notifies the view.
 */
using System.Collections;
using UnityEngine;
using App;
using App.Model;
using App.Service;

namespace App.Controller{
	public class FaqDetailController : DialogController {
		// ============================================================
		// パブリックメソッド
		// ============================================================
		#region PublicMethod
		public override IEnumerator OnLoad(ControllerRequest request) {
			int id = request.Get<int>("id");

			yield return StartCoroutine(FaqService.instance.RequestDetail(id));

			// The entry is read by id only after RequestDetail has finished.
			Faq faq = FaqService.instance.FaqList[id];
			dispatcher.Set("Note", faq.note);
			dispatcher.Set("Title", faq.title);
			dispatcher.Notify();
		}
		#endregion
	}
}
