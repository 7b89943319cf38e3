using System;
using App.Util.Queue.Model;

namespace App.Util.Queue
{
	/// <summary>
	/// Work run for a queued request once its response is in; it calls callback when done so
	/// the queue takes the next request.
	/// </summary>
	public interface IQueueTask
	{
		void doTask(QueueResponse res, Action callback);
	}
}
