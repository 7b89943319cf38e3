/*
 * Shows or hides a target object to match Global.CanDisplayDebugObject. The last value applied is
 * cached in IsShow, and Update compares it every frame, so a change to the global flag is picked
 * up within one frame.
 */
#region

using UnityEngine;

#endregion

namespace App.View.Common
{
	public class DebugToolObject : ViewBase {
		[SerializeField]
		protected GameObject target;

		protected bool IsShow;

		public override void Awake() {
			IsShow = Global.CanDisplayDebugObject;
			Process();
		}

		private void OnEnable() {
			Process();
		}

		/// <summary>
		/// The cache is updated together with the target so that Update stops calling this until
		/// the flag changes again.
		/// </summary>
		protected void Process() {
			target.gameObject.SetActive(Global.CanDisplayDebugObject);
			IsShow = Global.CanDisplayDebugObject;
		}

		private void Update() {
			if (IsShow != Global.CanDisplayDebugObject) {
				Process();
			}
		}
	}
}
