/*
 * Keeps requests in a first-in, first-out queue and runs them one at a time on a repeating Unity
 * timer. Every interval seconds, dealReq checks for work. If there is any, it stops the timer,
 * dequeues one request and hands it to that request's task with _OnComplete as the callback. The
 * timer restarts only when that callback runs, so a task that never calls back leaves the queue
 * stopped. App pause and destroy events stop or restart the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using App.Util;
using App.Util.Queue.Model;

namespace App.Util.Queue{
	using System.Collections;
	
	
	/// <summary>
	/// キュー制御
	/// </summary>
	public class ServiceQueue:MonoBehaviour{
		
		//キューレコード格納先
		protected Queue<QueueRequest> queue=new Queue<QueueRequest>();
		
		/// <summary>
		/// Guards StartTimer so that repeated calls do not reset the schedule that is already
		/// running.
		/// </summary>
		private bool isPlaying=false;
		
		public float interval=1f;

		/// <summary>
		/// リクエストキューに含まれているかを判断する
		/// </summary>
		public bool IsContain(QueueRequest req){
			
			if(queue==null){
				return false;
			}
			
			QueueRequest[] reqs=queue.ToArray();
			
			foreach(QueueRequest request in reqs){
				
				if(request.RequestId == req.RequestId){
					return true;
				}

			}
			
			return false;
			
		}
		

		/// <summary>
		/// リクエストのキューを走らせる
		/// </summary>
		public void EnQueue(QueueRequest req){

			if(queue==null){
				return;
			}
			
			queue.Enqueue (req);

		}

		/// <summary>
		/// キュー先入れを取得する
		/// </summary>
		protected QueueRequest DeQueue(){
			
			if(queue==null){
				return null;
			}

			return queue.Dequeue();

		}

		
		/// <summary>
		/// キューの個数を返す
		/// </summary>
		public int CountQueue(){
			if(queue==null){
				return 0;
			}
			return queue.Count;
		}
		
		/// <summary>
		/// キューをクリアする
		/// </summary>
		public void ClearQueue(){
			if(queue==null){
				return;
			}
			queue.Clear ();
		}
		
		
		/// <summary>
		/// タイマー再開
		/// </summary>
		public void StartTimer(){
			
			//連続起動を防ぐ
			if(!isPlaying){
				CancelInvoke("dealReq");
				// The first check runs at once and later checks run every interval seconds.
				// Interval is read only here, so a new value takes effect at the next start.
				InvokeRepeating("dealReq",0f,interval);
			}
			
			isPlaying=true;
			
		}
		
		/// <summary>
		/// タイマー停止
		/// </summary>
		public void StopTimer(){
			
			if(isPlaying){
				CancelInvoke("dealReq");
			}
			
			isPlaying=false;
			
		}
		
		
		
		/// <summary>
		/// リクエスト処理を行う
		/// </summary>
		protected void dealReq(){
			
			//すでにキューがなければ何もしない
			if(CountQueue()==0){
				ClearQueue();
				return;
			}
			
			//Timerを止める（Completeされたらまた起動）
			StopTimer();

			onDealReq();

		}
		
		protected virtual void onDealReq(){
			
			QueueRequest req=this.DeQueue();
			
			req.DebugPrint();
			
			IQueueTask task=req.Task;
			
			QueueResponse res=new QueueResponse();
			
			res.queueReq=req;
			
			task.doTask(res,_OnComplete);
			
		}
		
		
		protected void _OnComplete(){
			//次のタスクへ
			StartTimer();
		}

		void OnApplicationPause(bool isPause) {
			if(!isPause){
				// Resuming starts the timer even if a task is still running, so a second request
				// can begin before the first one calls back.
				StartTimer();
			}else{
				StopTimer();
			}
		}
		
		void OnDestroy(){
			StopTimer();
		}
		
		
	}
	
}
