/*
 * Implements IActionLogService by writing each call as one Debug.Log line tagged with the current
 * userId, which prints empty until SetUserId runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Usage logging without a log server: each entry goes to the console.
	/// </summary>
	public class ActionLogMockService : IActionLogService
	{
		private string userId;

		public void LogBoot()
		{
			Debug.Log("ActionLog boot user=" + userId);
		}

		public void SetUserId(string userId)
		{
			this.userId = userId;
		}

		public void LogTap(string src, string dst)
		{
			Debug.Log("ActionLog tap " + src + " -> " + dst + " user=" + userId);
		}

		public void LogEvent(string type, Dictionary<string, string> parameters)
		{
			// Example: parameters a=1 and b=2 print as {a=1, b=2} in the dictionary's enumeration
			// order, and null parameters print {}.
			string values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
			Debug.Log("ActionLog event " + type + " {" + values + "} user=" + userId);
		}
	}
}
