using System;
using System.Collections;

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
	/// it keeps its configuration and open state, and closing it tells the listeners.
	/// </summary>
	public class StampPicker
	{
		private static StampPicker instance;

		public static StampPicker Instance
		{
			get {
				if (instance == null) {
					instance = new StampPicker();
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
