using UnityEngine;
using System;
using App.View;
using Util;

namespace App.View.FriendList {
	
	public class SearchFromView : ViewBase {
		
		#region Assets
		
		/// <summary>
		/// Input nickname.
		/// </summary>
		[SerializeField]
		UIInputCustom nickname;
		
		#endregion
		
		#region Constants
		
		/// <summary>
		/// The error message empty.
		/// </summary>
		string errorMessageEmpty;
		
		/// <summary>
		/// The error message out of range.
		/// </summary>
		string errorMessageOutOfRange;
		
		/// <summary>
		/// The max length.
		/// </summary>
		public int maxLength = 20;
		
		#endregion
		
		public override void Awake()
		{
			base.Awake();
			
			// The out-of-range text is formatted once, so changing maxLength after Awake leaves
			// the old number in it.
			string format = Localization.instance.Get("FriendListScene_Tab_Search_Alert_Format_OutOfRange");
			
			this.errorMessageEmpty      = Localization.instance.Get("FriendListScene_Tab_Search_Alert_Empty");
			this.errorMessageOutOfRange	= string.Format(format, this.maxLength);
		}
		
		/// <summary>
		/// Raises the search event.
		/// </summary>
		private void OnSearch()
		{
			// Empty input shows an error and never sends a search.
			if (this.nickname.value.Length == 0) {
				GetController().SendMessage("OnLoadErrorDialog", errorMessageEmpty);
				return;
			}
			// The limit counts bytes from StringHelper, not characters, so multi-byte text can
			// reach it with fewer than 20 characters.
			if (StringHelper.ByteLength(this.nickname.value) > this.maxLength) {
				GetController().SendMessage("OnLoadErrorDialog", errorMessageOutOfRange);
				return;
			}
			GetController().SendMessage("OnSearch", this.nickname.value);
		}

		/// <summary>
		/// Raises the clear event.
		/// </summary>
		private void OnClear()
		{
			nickname.value = String.Empty;
		}
	}
}
