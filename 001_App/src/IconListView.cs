/*
 * Sets up each icon of the bound list through the shared manager, skipping updates that bring the
 * same list instance again.
 */
using UnityEngine;
using System.Collections.Generic;

using App.Model;
using App.Model.Quest;

using App.View;
using App.Controller;


public class IconListView : ViewBase {
	//Iconデータプロパティ
	private List<MyIcon> list;
	//各Iconを管理するマネージャ
	public IconManager mng;


	public override void UpdateView () {
		List<MyIcon> p = Get("IconList") as List<MyIcon>;
		if(p != null && p != list) {
			list = p;
			foreach(MyIcon icon in list) {
				mng.SetupIcon(icon);
			}
		}
	}
}
