/*
 * Fetches the quest board list into quests and sends a finish request for one quest id. A failed
 * fetch leaves quests as it was, null until the first success, and Finish never reads the
 * response.
 */
using System.Collections;
using System.Collections.Generic;
using App.Service;

namespace App.Questboard
{
	public class QuestboardService : ServiceBase
	{
		public List<Quest> quests { get; private set; }

		public IEnumerator Request()
		{
			var client = new HttpClient();
			yield return client.Execute(ServerConfig.questBoard);
			var response = client.GetResult<ResponseList>();
			if (response == null)
			{
				yield break;
			}
			quests = response.list;
		}

		// 達成したクエストのごほうびを受け取る
		public IEnumerator Finish(int id)
		{
			var client = new HttpClient();
			yield return client.Execute(ServerConfig.questBoardFinish + "?id=" + id);
		}

		protected class ResponseList
		{
			public List<Quest> list;
		}
	}
}
