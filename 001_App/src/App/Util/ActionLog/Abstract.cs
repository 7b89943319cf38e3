using System.Collections.Generic;
using Sollevik;

namespace App.Util.ActionLog
{
	/// <summary>
	/// Base of the action logs sent through the platform's action log service: a subclass names
	/// its log, the caller fills parameters and calls Send. The static Log sends a named log
	/// with ready-made parameters.
	/// </summary>
	public abstract class Abstract
	{
		protected Dictionary<string, string> parameters = new Dictionary<string, string>();

		protected Abstract()
		{
		}

		protected abstract string getLogName();

		public void SetParam(string key, string value)
		{
			parameters[key] = value;
		}

		public void Send()
		{
			Log(getLogName(), parameters);
		}

		public static void Log(string actionName, Dictionary<string, string> logParams)
		{
			IActionLogService service = Sollevik.Service.GetService<IActionLogService>();
			if (service != null) {
				service.LogEvent(actionName, logParams);
			}
		}
	}
}
