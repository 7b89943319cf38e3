using System;
using System.Collections;
using UnityEngine;

namespace Sy
{
	public class StampPickerConfig
	{
		private readonly IEnumerable categories;

		public StampPickerConfig(IEnumerable categories)
		{
			this.categories = categories;
		}
	}

	/// <summary>
	/// The native picker of stamps and text over the BBS screens. There is no native view here:
	/// it keeps its configuration and open state; what the native side sends to its object
	/// (DidSendText, DidSendStamp) and closing it tell the listeners.
	/// </summary>
	public class StampPicker : MonoBehaviour
	{
		private static StampPicker instance;

		public static StampPicker Instance
		{
			get {
				if (instance == null) {
					GameObject go = new GameObject("StampPicker");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<StampPicker>();
				}
				return instance;
			}
		}

		public event Action didCloseEvent;
		public event Action<string> didSendTextEvent;
		public event Action<string> didSendStampEvent;
		public event Action<float> didUpdatePosition;

		private StampPickerConfig config;
		private bool isOpen;

		public void Setup(StampPickerConfig config)
		{
			this.config = config;
		}

		public void Open()
		{
			isOpen = true;
		}

		/// <summary>
		/// The native side's send of the typed text.
		/// </summary>
		private void DidSendText(string text)
		{
			if (didSendTextEvent != null) {
				didSendTextEvent(text);
			}
		}

		/// <summary>
		/// The native side's send of a stamp, as "group,stamp".
		/// </summary>
		private void DidSendStamp(string stamp)
		{
			if (didSendStampEvent != null) {
				didSendStampEvent(stamp);
			}
		}

		/// <summary>
		/// Closes the picker if it is open; the listeners hear of it.
		/// </summary>
		public void Teardown()
		{
			if (!isOpen) {
				return;
			}
			isOpen = false;
			if (didCloseEvent != null) {
				didCloseEvent();
			}
		}
	}
}
