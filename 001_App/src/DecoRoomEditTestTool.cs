/*
 * Debug tool placed beside a DecoRoomEditController that loads the interior item list and then
 * places each item in turn. One centered on-screen button first runs Initialize, which fetches the
 * list from the shared InteriorItemService. Once initialized, the same spot shows CheckAll, which
 * walks every loaded item through the controller's set, flip and remove steps. The loading and
 * checking flags hide the button while either run is in progress.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using App.Service;
using App.Controller.DecoRoomEdit;
using App.Model.ItemBox;

public class DecoRoomEditTestTool : MonoBehaviour
{
	private App.Service.InteriorItemService service;
	DecoRoomEditController decoRoomController;
	
	private string[] items;
	
	private bool initialized = false;
	private bool loading = false;
	
	private void StartInitialize ()
	{
		StartCoroutine (Initialize ());
	}
	
	private IEnumerator Initialize ()
	{
		decoRoomController = GetComponent<DecoRoomEditController> ();
		service = App.Service.InteriorItemService.Instance;
		loading = true;
		yield return StartCoroutine (service.RequestPaginateList (0, 1000));
		loading = false;
		items = new string[service.InteriorPaginator.Items.Count];
		for (int i = 0; i < items.Length; i++) {
			items [i] = service.InteriorPaginator.Items [i].item_id;
		}
		initialized = true;
	}
	
	public void StartTestAllInterior ()
	{
		StartCoroutine (TestAllInterior ());
	}

	bool checking = false;
	private IEnumerator TestAllInterior ()
	{
		checking = true;
		foreach (IBoxItem item in service.InteriorPaginator.Items) {
			if (!item.isInteriorUnmovable ()) {
				// Coroutines are started on the controller by name, so these strings must match
				// its method names; unmovable items go through the wall-or-floor path instead of
				// the common one.
				yield return decoRoomController.StartCoroutine ("SetInteriorCommon", item);
			} else {
				yield return decoRoomController.StartCoroutine ("SetInteriorWallOrFloor", item);
			}
			yield return decoRoomController.StartCoroutine ("FlipInteriorRoutine", false);
			decoRoomController.OnClickRemoveButton ();
		}
		checking = false;
	}

	public void TestInterior(IBoxItem item){
		decoRoomController.OnClickInteriorIcon (item);
	}
	
	private void OnGUI ()
	{
		if (initialized) {
			if (!checking &&
				GUI.Button (new Rect (Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), "CheckAll")) {
				StartTestAllInterior ();
			}
		} else {
			if (!loading &&
				GUI.Button (new Rect (Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 100), "Init")) {
				StartInitialize ();
			}
		}
	}
}
