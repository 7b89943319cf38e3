/*
 * Browses a two-level FAQ list. OnLoad fetches the top list, then either draws it or jumps
 * straight to a supplied entry. parentId holds the id of the open parent entry, with 0 meaning the
 * top list; Transition and Return change it and redraw through DrawFaq, which publishes the list
 * and an IsChildList flag. Ids 90000, 85000 and 86000 close this dialog and open the inquiry, term
 * or privacy policy dialog once the close animation ends. Other leaf entries open the detail
 * dialog on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App;
using App.Model;
using App.Service;

namespace App.Controller{
	public class FaqController : DialogController {
		// ============================================================
		// フィールド
		// ============================================================
		#region Fields
		[SerializeField] protected DialogController detail = null;
		[SerializeField] protected DialogController inquiry = null;
		[SerializeField] protected DialogController term = null;
		[SerializeField] protected DialogController privacypolicy = null;
		protected int parentId = 0;
		#endregion
		// ============================================================
		// パブリックメソッド
		// ============================================================
		#region PublicMethod
		public override IEnumerator OnLoad(ControllerRequest request) {
			Faq faq = request.Get<Faq>("Faq");

			// Cleared so that a callback left from an earlier close does not fire when this dialog
			// next closes normally.
			unloadAnimationCompleted = null;

			// The top list is requested even when jumping to an entry, so Return can fall back to
			// it.
			yield return StartCoroutine(FaqService.instance.RequestTop());
			if(faq == null){
				yield return StartCoroutine(DrawFaq());
			} else {
				yield return StartCoroutine(Transition(faq));
			}
		}

		public override IEnumerator OnUnload() {
			// The next open then starts from the top list.
			parentId = 0;
			yield break;
		}
		#endregion
		// ============================================================
		// プライベートメソッド
		// ============================================================
		#region PrivateMethod
		public void LoadToDetail(string argument) {
			// int.Parse throws FormatException for a non-numeric argument, before any dialog is
			// opened.
			ControllerRequest req = ControllerRequest.Create(
				"id", int.Parse(argument)
			);
			Global.SceneManager.InstantiateDialog(detail.gameObject, req);
		}

		// 詳細/子リスト遷移
		public IEnumerator Transition(Faq faq){
			if(faq.has_child){
				// An entry with children becomes the new parent, and its child list replaces the
				// one shown.
				parentId = faq.id;
				yield return StartCoroutine(DrawFaq());
			} else if(faq.id == 90000){
				// お問い合わせ
				unloadAnimationCompleted = OnUnloadAnimationCompletedLoadInquiry;
				Global.SceneManager.CloseDialog(this);
			} else if(faq.id == 85000){
				unloadAnimationCompleted = OnUnloadAnimationCompletedLoadTerm;
				Global.SceneManager.CloseDialog(this);
			} else if(faq.id == 86000){
				unloadAnimationCompleted = OnUnloadAnimationCompletedLoadPrivacyPolicy;
				Global.SceneManager.CloseDialog(this);
			} else {
				Global.SceneManager.InstantiateDialog(detail.gameObject, ControllerRequest.Create(
					"id", faq.id
				));
			}
			yield return 0;
		}

		private IEnumerator DrawFaq(){
			if(parentId == 0){
				Dispatcher.Set("FaqList", FaqService.instance.TopList);
				Dispatcher.Set("IsChildList", false);
			} else {
				yield return StartCoroutine(FaqService.instance.RequestChildren(parentId));
				List<Faq> childList;
				// If no list is stored for parentId, childList stays null and null is published as
				// FaqList.
				FaqService.instance.ChildList.TryGetValue(parentId, out childList);
				Dispatcher.Set("FaqList", childList);
				Dispatcher.Set("IsChildList", true);
			}
			Dispatcher.Notify();
		}

		// 戻る
		public IEnumerator Return(){
			// From a child list this goes back to the top list; at the top it only waits a frame.
			if(parentId != 0) {
				parentId = 0;
				yield return StartCoroutine(DrawFaq());
			}
			yield return 0;
		}

		private IEnumerator OnUnloadAnimationCompletedLoadInquiry() {
			// The inquiry dialog is opened with IsBack set to true.
			Global.SceneManager.InstantiateDialog(inquiry.gameObject, ControllerRequest.Create("IsBack", true));
			yield return 0;
		}

		private IEnumerator OnUnloadAnimationCompletedLoadTerm() {
			Global.SceneManager.InstantiateDialog(term.gameObject);
			yield return new WaitForFixedUpdate();
		}

		private IEnumerator OnUnloadAnimationCompletedLoadPrivacyPolicy() {
			Global.SceneManager.InstantiateDialog(privacypolicy.gameObject);
			yield return new WaitForFixedUpdate();
		}
		#endregion
	}
}
