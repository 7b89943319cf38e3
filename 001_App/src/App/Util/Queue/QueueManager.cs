/*
 * Finds or creates a tagged GameObject that holds a QueueManager component and survives scene
 * loads. On its first Init, the manager adds a ServiceQueue to the same object and starts that
 * queue's timer. EnQueue forwards requests to the ServiceQueue and can skip requests whose
 * RequestId is already waiting. StopQueue and ReStartQueue pause and resume the timer. These
 * methods do nothing while queue is still null, which is the case before Init.
 */
using UnityEngine;
using App.Util;
using App.Util.Queue.Model;

namespace App.Util.Queue{
	/// <summary>
	/// キューマネージャ
	/// </summary>
	public class QueueManager:MonoBehaviour{
		
		protected ServiceQueue queue;
		
		public bool IsInit{
			get{
				return _isInit;
			}
		}
		
		protected bool _isInit=false;
		
		/// <summary>
		/// キューを初期化する
		/// </summary>
		public virtual void Init(){
			if(!_isInit){
				// Keeps the manager, and the ServiceQueue added to it, alive across scene loads.
				DontDestroyOnLoad(transform.gameObject);
				
				queue=gameObject.AddComponent<ServiceQueue>();

				// キューを起動
				queue.StartTimer();
				
				_isInit=true;
			}
		}
		
		/// <summary>
		/// キューを停止させる
		/// </summary>
		public void StopQueue(){
			if(queue==null){
				return;
			}
			queue.StopTimer();
		}
		
		/// <summary>
		/// キューを再開させる
		/// </summary>
		public void ReStartQueue(){
			if(queue==null){
				return;
			}
			if(!_isInit){
				return;
			}
			queue.StartTimer();
		}

		/// <summary>
		/// リクエストのキューを走らせる（先着取得）
		/// </summary>
		public void EnQueue(QueueRequest req,bool overlapable){
			
			if(queue==null){
				return;
			}
			
			if(overlapable){

				queue.EnQueue(req);

			}else{

				// Duplicates are checked by RequestId against waiting requests only. A request
				// that is currently running has already been dequeued, so a request with the same
				// id can be queued again.
				if(!queue.IsContain(req)){
					queue.EnQueue(req);
				}
		
			}
			
		}
		
		
		/// <summary>
		/// Queueマネージャの取得
		/// </summary>
		public static QueueManager GetQueueManager(string tagName, string componentName){
			
			QueueManager g=_CreateQueueManager(tagName,componentName);
			
			return g;
		}
		
		protected static QueueManager _CreateQueueManager(string tagName,string componentName){
			
			QueueManager g=null;
			
			GameObject obj=GameObject.FindGameObjectWithTag(tagName);
			
			if(obj==null){
				obj=new GameObject(tagName);
				obj.tag=tagName;
				
				// The object is looked up again on the next line in both branches, so this line
				// matters only for adding the component.
				g=obj.AddComponent(componentName) as QueueManager;
				
			}
			
			// The object found by tag must carry a component of this name that derives from
			// QueueManager; otherwise g is null here.
			g=obj.GetComponent(componentName) as QueueManager;
			
			if(!g.IsInit){
				g.Init();
			}
			
			return g;
			
		}
		
	}
}
