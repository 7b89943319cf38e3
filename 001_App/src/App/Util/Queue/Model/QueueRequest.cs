/*
 * Carries a task to run, a numeric id used to spot duplicates, and an error callback that is set
 * through a write-only property.
 */
namespace App.Util.Queue.Model{
	using System;
	using App.Model;

	public class QueueRequest : ModelBase{
		
		public int RequestId;
		public IQueueTask Task;
		
		private Action<QueueResponse> _errorHandling;

		public QueueRequest():base() {}

		public System.Action<QueueResponse> ErrorHandling{
			set{
				_errorHandling=value;
			}
		}
		
		public void doErrorHandling(QueueResponse res){
			_errorHandling(res);
		}

	}
}
