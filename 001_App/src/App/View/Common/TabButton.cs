using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common
{
	/// <summary>
	/// タブのボタン。押すと自分のタブを選択表示に、他のタブを非選択表示に切り替え、コントローラーにメッセージを送る。
	/// 選択中はこのボタン（非選択の表示）が隠れ、selectedObjが出る
	/// </summary>
	public class TabButton : ViewBase
	{
		/// <summary>
		/// このタブが選ばれているときに出すもの
		/// </summary>
		[SerializeField]
		protected GameObject selectedObj;

		/// <summary>
		/// このタブが選ばれたときに隠すもの（他のタブの選択表示）と出すもの（他のタブのボタン）
		/// </summary>
		[SerializeField]
		protected List<GameObject> hideObjs = new List<GameObject>();

		[SerializeField]
		protected List<GameObject> showObjs = new List<GameObject>();

		/// <summary>
		/// 押されたときにコントローラーへ送るメッセージ（空なら送らない）と引数
		/// </summary>
		[SerializeField]
		protected string message = string.Empty;

		[SerializeField]
		protected string argument = string.Empty;

		/// <summary>
		/// タップと同じく、タブを切り替える
		/// </summary>
		public void OnClick()
		{
			foreach (GameObject obj in hideObjs) {
				if (obj != null) {
					obj.SetActive(false);
				}
			}
			foreach (GameObject obj in showObjs) {
				if (obj != null) {
					obj.SetActive(true);
				}
			}
			if (selectedObj != null) {
				selectedObj.SetActive(true);
				// The button itself stands for the unselected tab, so it hides once its tab is
				// selected.
				gameObject.SetActive(false);
			}
			if (!string.IsNullOrEmpty(message) && controller != null) {
				controller.SendMessage(message, argument, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// <summary>
		/// 押せるようにし、selectedなら選択表示にする
		/// </summary>
		public void EnableTab(bool selected)
		{
			SetColliderEnabled(true);
			if (selectedObj != null) {
				selectedObj.SetActive(selected);
				gameObject.SetActive(!selected);
			}
		}

		/// <summary>
		/// 押せなくする
		/// </summary>
		public void DisableTab()
		{
			SetColliderEnabled(false);
		}

		private void SetColliderEnabled(bool enable)
		{
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null) {
				box.enabled = enable;
			}
		}
	}
}
