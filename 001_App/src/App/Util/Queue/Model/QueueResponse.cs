/*
 * Links a result back to the request being handled, so a task can reach that request.
 */
namespace App.Util.Queue.Model{
	using App.Model;

	public class QueueResponse : ModelBase{
		
		public QueueRequest queueReq;

		public QueueResponse():base() {}

	}
}
