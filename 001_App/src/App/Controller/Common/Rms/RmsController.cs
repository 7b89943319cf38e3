using System.Collections.Generic;
using UnityEngine;
using App.Model.Common.Rms;
using App.View.Common.Rms;

namespace App.Controller.Common.Rms
{
	/// <summary>
	/// The client of the game's notices (news, help, quest): it lives across scenes and shows
	/// each notice pushed to it in the message dialog, one after another in the order they came.
	/// </summary>
	public class RmsController : MonoBehaviour
	{
		private static RmsController instance;

		[SerializeField] protected RMSDialogView dialog;

		private readonly Queue<RMSResponse> notices = new Queue<RMSResponse>();
		private bool isShowing;

		/// <summary>
		/// Makes the client from its prefab the first time; later calls keep the one made.
		/// </summary>
		public static void Spawn(GameObject prefab)
		{
			if (instance != null || prefab == null) {
				return;
			}
			GameObject go = (GameObject)Instantiate(prefab);
			go.SetActive(true);
			DontDestroyOnLoad(go);
			instance = go.GetComponentInChildren<RmsController>();
		}

		public void PushNewNotify(RMSResponse response)
		{
			if (response == null) {
				return;
			}
			notices.Enqueue(response);
			if (!isShowing) {
				ShowNext();
			}
		}

		private void ShowNext()
		{
			if (notices.Count == 0 || dialog == null) {
				isShowing = false;
				return;
			}
			isShowing = true;
			dialog.response = notices.Dequeue();
			dialog.gameObject.SetActive(true);
			dialog.UpdateView();
			dialog.PlayAnimation(ShowNext);
		}

		void OnDestroy()
		{
			if (instance == this) {
				instance = null;
			}
		}
	}
}
