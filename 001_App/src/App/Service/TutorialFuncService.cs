/*
 * Loads the unread tutorial-function entry and marks an entry as read on the server. isLoaded is
 * false while RequestLoad runs and true once it finishes, whether or not a response was parsed, so
 * it signals completion rather than success.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

using App.Model;
using App.Model.Tutorial;

namespace App.Service
{
	/// <summary>
	/// JSに基づくチュートリアル機能説明サービス
	/// </summary>
	public class TutorialFuncService : ServiceBase
	{
		protected class ResponseLoad
		{
			public TutorialFunc unread = null;
		}

		protected class ResponseList
		{
			public List<TutorialFuncIntro> list = null;
		}

		
		public TutorialFunc unread { get; private set; }
		public List<TutorialFuncIntro> introList { get; private set; }

		public bool isLoaded { get; private set; }

		public TutorialFuncService()
		{
		}

		/// <summary>
		/// 未読情報を取得する
		/// </summary>
		public IEnumerator RequestLoad()
		{
			isLoaded = false;
			
			var url = "/tutorialfunc/load";

			HttpClient client = new HttpClient();

			yield return client.Execute(url);

			var response = client.GetResult<ResponseLoad>();
			if (response != null)
			{
				// A null response keeps the previous unread value.
				unread = response.unread;
			}

			isLoaded = true;
		}

		/// <summary>
		/// 既読登録する
		/// </summary>
		public IEnumerator RequestDone(int id)
		{
			var url = string.Format("/tutorialfunc/done?id={0}", id);

			HttpClient client = new HttpClient();

			// The response is not read.
			yield return client.Execute(url);
		}
	}
}
