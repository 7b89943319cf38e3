/*
 * Test controller that, on load, requests sale data from FloorService and adds five table views
 * under the container, each initialized with a Table in a different status. It then publishes the
 * server's first-view tables through the dispatcher.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using App.Util;
using App.Model;
using App.Model.Floor;
using App.Model.Floor.Events;
using App.Controller;
using App.Service;
using App.View.Common;
using App.View.Floor;

public class TestTablesController : ControllerBase {

	public TableContainerView container;
	public GameObject TestTable;
	
	public override IEnumerator OnLoad(ControllerRequest request) {
		var svc = new FloorService();
		yield return StartCoroutine(svc.RequestSale());
		// The index picks the status, e.g. i = 3 gives a "serve" table, so each of the five
		// statuses appears once.
		for (var i = 0; i < 5; i++) {
			var newContainer = NGUITools.AddChild(TestTable, container.gameObject);
			var setTable = new Table ();
			switch(i){
				case 0:
						setTable.status = "free";
						break;
				case 1:
						setTable.status = "adding";
						break;
				case 2:
						setTable.status = "lock";
						break;
				case 3:
						setTable.status = "serve";
						break;
				case 4:
						setTable.status = "upgrading";
						break;
			}
			newContainer.GetComponent<TableContainerView>().Initialize(setTable);
			newContainer.gameObject.SetActive(true);
		}
		dispatcher.Set("Tables", svc.SaleResponse.first_view.tables);
		dispatcher.Notify();
	}
}
