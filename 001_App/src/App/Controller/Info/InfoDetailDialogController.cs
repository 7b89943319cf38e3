/*
 * Shows one notice in a dialog. The body text and image URL go through the base
 * InformationDialogController. The scroll area is then resized depending on whether the notice has
 * a link path. OnLoad reads "Info" and "IsBack" and forwards them to base.OnLoad. OnLoadDetail
 * builds a MultiTransition from the notice's path and the inspector dialog list, then loads it.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using App.Controller.Common;
using App.Service;
using App.View.Common.Bind;
using App.View.Common;

namespace App.Controller.Info
{
	/// <summary>
	/// お知らせダイアログコントローラー
	/// </summary>
	public class InfoDetailDialogController : InformationDialogController
	{
		/// <summary>
		/// 通知情報
		/// </summary>
		protected Model.MyNotice info;

		[SerializeField]
		protected UIDraggablePanel draggablePanel;

		/// <summary>
		/// リンクへのボタン
		/// </summary>
		[SerializeField]
		protected GameObject button;

		// 遷移先のダイアログリスト
		[SerializeField]
		protected List<DialogController> dialogs;

		// 読み込み
		public override IEnumerator OnLoad(ControllerRequest request) {
			info = request.Get<Model.MyNotice>("Info");
			isBack = request.Get<bool>("IsBack");

			yield return StartCoroutine (
				base.OnLoad(ControllerRequest.Create(
					"Text", info.body,
					"ImageUrl", info.image_url,
					"IsBack", isBack
				))
			);

			// ボタンの表示
			button.SetActive(info.HasPath());
			// With a link button the clip rect is (0, 30, 600, 640). Without one it is (0, 0, 600,
			// 700). The scrollbar background height always matches the clip height.
			if(info.HasPath()){
				draggablePanel.panel.clipRange = new Vector4(0, 30, 600, 640);
				draggablePanel.verticalScrollBar.background.height = 640;
			}else{
				draggablePanel.panel.clipRange = new Vector4(0, 0, 600, 700);
				draggablePanel.verticalScrollBar.background.height = 700;
			}
			draggablePanel.panel.transform.localPosition = Vector3.zero;
		}
		// ボタンを押したときの挙動
		void OnLoadDetail(){
			MultiTransition trans = new MultiTransition(info.path, dialogs);
			if (trans != null) {
				trans.Load();
			}
		}
	}
}
