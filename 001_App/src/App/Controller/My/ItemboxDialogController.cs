/*
 * Fills the item box: builds the item list from master data through the consume service, publishes
 * it as "Items", then moves the scroll panel back to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.ItemBox;
using UnityEngine;

namespace App.Controller.My {
  public class ItemboxDialogController : DialogController {
    [SerializeField] protected UIPanel scrollPanel;

    public override IEnumerator OnLoad(ControllerRequest request) {
      var items = Global.UserConsumeService.CreateItemListByMaster();
      Dispatcher.Set("Items", items);
      Dispatcher.Notify();

      scrollPanel.transform.localPosition = Vector3.zero;

      yield return 0;
    }
  }
}
