/*
 * Drives a debug search panel that lists items by registration date range or by ID. Start fills
 * the "to" popups with today's date and the "from" popups with the date 14 days earlier. The
 * search coroutines build "YYYY-MM-DD" strings from the popups' Label children or read an ID. They
 * send the request to DebugPanelService and publish any returned items through the owning scene
 * controller's dispatcher. The request type and dispatcher key depend on whether that controller's
 * object is named "SceneDecoRoomEdit".
 */
using UnityEngine;
using System.Collections;
using App.Service;
using System;

namespace App.Controller.DebugTool {
	public class DebugPanelController : PanelController {

		public SceneController controller;

		public GameObject frm_year;
		public GameObject frm_month;
		public GameObject frm_day1;
		public GameObject frm_day2;
		public GameObject to_year;
		public GameObject to_month;
		public GameObject to_day1;
		public GameObject to_day2;
		public GameObject id;
		
		/// <summary>
		/// Writes strings into the popups; each day is split into a tens popup and a ones popup, so
		/// day 23 becomes "2" and "3" and day 7 becomes "0" and "7".
		/// </summary>
		public override IEnumerator Start() {
			UIPopupList fromYear = frm_year.GetComponent<UIPopupList>();
			UIPopupList fromMonth = frm_month.GetComponent<UIPopupList>();
			UIPopupList fromDay1 = frm_day1.GetComponent<UIPopupList>();
			UIPopupList fromDay2 = frm_day2.GetComponent<UIPopupList>();
			UIPopupList toYear = to_year.GetComponent<UIPopupList>();
			UIPopupList toMonth = to_month.GetComponent<UIPopupList>();
			UIPopupList toDay1 = to_day1.GetComponent<UIPopupList>();
			UIPopupList toDay2 = to_day2.GetComponent<UIPopupList>();

			//toとして今日の日付を入れる
			var currentDate = DateTime.Now;
			toYear.value = currentDate.Year.ToString();
			toMonth.value = currentDate.Month.ToString();
			var day1 = currentDate.Day / 10;
			var day2 = currentDate.Day % 10;
			toDay1.value = day1.ToString();
			toDay2.value = day2.ToString();


			//fromとしてtoの2週間前のデータを検索する
			var twoWeekAgo = currentDate.Subtract(TimeSpan.FromDays(14));
			fromYear.value = twoWeekAgo.Year.ToString();
			fromMonth.value = twoWeekAgo.Month.ToString();
			day1 = twoWeekAgo.Day / 10;
			day2 = twoWeekAgo.Day % 10;
			fromDay1.value = day1.ToString();
			fromDay2.value = day2.ToString();
			yield return 0;
		}

		/// <summary>
		/// Reads each popup's child "Label" text rather than the popup value. Only the month is
		/// padded, so "3" becomes "03", while the two day digits are joined as they stand.
		/// </summary>
		public IEnumerator searchByDate() {
			//打ち込んだ日付を取得する
			string fromYear     = frm_year.transform.FindChild("Label").GetComponent<UILabel>().text;
			// 取得した月を2桁に変換　※0を加える
			string fromMonth    = frm_month.transform.FindChild("Label").GetComponent<UILabel>().text.PadLeft(2, '0');
			string fromDay1     = frm_day1.transform.FindChild("Label").GetComponent<UILabel>().text;
			string fromDay2     = frm_day2.transform.FindChild("Label").GetComponent<UILabel>().text;
			string toYear       = to_year.transform.FindChild("Label").GetComponent<UILabel>().text;
			// 取得した月を2桁に変換　※0を加える
			string toMonth      = to_month.transform.FindChild("Label").GetComponent<UILabel>().text.PadLeft(2, '0');
			string toDay1       = to_day1.transform.FindChild("Label").GetComponent<UILabel>().text;
			string toDay2       = to_day2.transform.FindChild("Label").GetComponent<UILabel>().text;

			string fromTime = fromYear + "-" + fromMonth + "-" + fromDay1 + fromDay2;
			string toTime   = toYear + "-" + toMonth + "-" + toDay1 + toDay2;

			var service = new DebugPanelService();
			// The scene controller's GameObject name picks between interior and avatar lists and
			// the matching dispatcher key.
			if (controller.name == "SceneDecoRoomEdit") {
				yield return StartCoroutine (service.RequestListByDate("interiorlist", fromTime, toTime));
				SetResultItems (service, "InteriorItems");
			} else {
				yield return StartCoroutine (service.RequestListByDate("avatarlist", fromTime, toTime));
				SetResultItems (service, "ClosetItems");
			}
		}

		public IEnumerator searchByID() {
			//打ち込んだIDを取得する
			string input_id = id.transform.FindChild("Label").GetComponent<UILabel>().text;

			// An empty ID label ends the coroutine without sending any request.
			if (input_id == string.Empty) {
				yield break;
			}

			var service = new DebugPanelService();
			if (controller.name == "SceneDecoRoomEdit") {
				yield return StartCoroutine (service.RequestListByID ("interiorlist", input_id));
				SetResultItems (service, "InteriorItems");
			} else {
				yield return StartCoroutine (service.RequestListByID ("avatarlist", input_id));
				SetResultItems (service, "ClosetItems");
			}
		}
		
		/// <summary>
		/// Reloads the closet list with RequestPaginator(1, 20) and always publishes under
		/// "ClosetItems", whichever scene owns the panel; a null item list leaves the view
		/// unchanged.
		/// </summary>
		public IEnumerator btnResetClicked() {
			var service = new App.Service.ClosetService();
			yield return StartCoroutine(service.RequestPaginator(1, 20));

			if (service.closetPaginator.items != null) {
				controller.Dispatcher.Set("ClosetItems", service.closetPaginator.items);
				controller.Dispatcher.Notify();
			}

		}

		public void Back() {
			Global.SceneManager.LoadScene("DebugTool");
		}

		/// <summary>
		/// Publishes only non-null results, so a request that yields no Items keeps the previously
		/// displayed list.
		/// </summary>
		protected void SetResultItems(DebugPanelService service, string key) {
			if(service.Items != null) {
				controller.Dispatcher.Set(key, service.Items);
				controller.Dispatcher.Notify();
			}
		}




	}

} // end namespace
