/*
 * Posts one serial code to the server and keeps the parsed reply in SerialCode. Init chooses which
 * API later posts go to; without a call to Init they use the default API.
 */
using System.Collections;
using System.Collections.Generic;

using App.Model.SettingMenu;

namespace App.Service
{
	/// <summary>
	/// シリアルコードの入力
	/// </summary>
	public class SerialCodeService : ServiceBase
	{
		/// <summary>
		/// どのシリアルコードAPIに送るか（旧版のコードは旧API）
		/// </summary>
		public enum Mode
		{
			Default,
			Old,
		}

		private Mode mode = Mode.Default;

		public SerialCode SerialCode { get; private set; }

		public SerialCodeService() : base()
		{
		}

		public void Init(Mode mode)
		{
			this.mode = mode;
		}

		public IEnumerator RequestInput(string serialCode)
		{
			// Cleared first, so a caller never reads an earlier code's reply while this one is
			// pending or after it fails.
			SerialCode = null;
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("code", serialCode);
			HttpClient client = new HttpClient();
			yield return client.Execute(mode == Mode.Old ? ServerConfig.serialcodeOldApiUrl : ServerConfig.serialcodeApiUrl, post);
			SerialCode = client.GetResult<SerialCode>();
		}
	}
}
