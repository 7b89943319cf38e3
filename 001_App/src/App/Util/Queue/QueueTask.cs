/*
 * Runs an optional user action on the response and then calls the completion callback passed in by
 * ServiceQueue. That callback restarts the queue's timer so the next request can run.
 */
namespace App.Util.Queue{

	using App.Util.Queue.Model;
	using System;
	using App.Util;


	/// <summary>
	/// キュータスク
	/// </summary>
	public class QueueTask : IQueueTask{

		private Action<QueueResponse> _userAction;

		public QueueTask():base() {}

		public System.Action<QueueResponse> UserAction{
			set{
				_userAction=value;
			}
		}

		public void doTask(QueueResponse res,Action callback){
			if(_userAction!=null){
				_userAction(res);
			}
			_doTask(res,callback);
		}

		private void _doTask(QueueResponse _response,Action callback){
			callback();
		}

	}
}
