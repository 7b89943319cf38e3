/*
 * Shows a bound model list with a fixed pool of prefab instances, giving pooled objects only to
 * items near the visible window. Init builds the pool (visible rows plus two) and an array that
 * maps each model index to its transform, and UpdateView fills the first visible rows. Each
 * FixedUpdate works out the visible index range from the panel's y position, fills empty slots
 * from the pool through AddItem, and EnqueueLess and EnqueueGreater each return at most one
 * out-of-range item to the pool. OnDragFinishedEvent starts the pull-next or pull-previous
 * coroutine when the panel is dragged past its bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using UnityEngine;

namespace App.View.Common.Bind
{
    public class BindPoolFixedListView : BindListViewBase
    {
        public delegate IEnumerator OnLoadList(object param, UIDraggablePanel.PulldownType pulldownType, Action complete);
        public OnLoadList onLoadList;

		public delegate IEnumerator OnPullNextEvent();
		/// <summary>
		/// Awake sets this to a coroutine that only clears _isRunning; a replacement must also
		/// clear it, or every later drag end is ignored.
		/// </summary>
		public OnPullNextEvent _onPullNextEvent;

		public delegate IEnumerator OnPullPreviousEvent();
		public OnPullPreviousEvent _onPullPreviousEvent;

		public int					_goPoolQueueCount;

		public int 					_indexFirst, _indexLast;

		private int					_poolCnt;
		private Queue<GameObject>	_goPoolQueue;
		private bool				_isRunning;

		private Transform			_lowestT;
		private Transform			_highestT;
		private Vector3				_currentDir;
		private Vector3				_currentListSize;
		/// <summary>
		/// Search cursors: EnqueueLess walks up from the minimum toward _indexFirst, and
		/// EnqueueGreater walks down from the maximum toward _indexLast, one slot per call.
		/// </summary>
		public int 					_transFirstSearchMinIndex;
		public int 					_transFirstSearchIndex;
		public int 					_transLastSearchIndex;
		public int 					_transLastSearchMaxIndex;
		/// <summary>
		/// One slot per model; null means the model has no pooled object.
		/// </summary>
		public Transform[]			_transArray;

        public override void Awake()
        {
			base.Awake();

			_onPullNextEvent		= CoOnPullNextEvent;
			_onPullPreviousEvent	= CoOnPullPreviousEvent;
        }

		void FixedUpdate()
		{
			int cnt			= cacheModels.Count;
			Vector3 pos		= draggablePanel.transform.localPosition;

			// With cellHeight 100, y 250 and a clipping height of 600, the range is 2..8; the fill
			// loop below uses <, so index 8 is not filled in this pass.
			_indexFirst		= Mathf.FloorToInt(pos.y/this.cellHeight);
			_indexLast		= Mathf.FloorToInt((pos.y + cacheClipping.w)/this.cellHeight);

			if(_indexFirst < 0)		_indexFirst	= 0;
			if(_indexLast > cnt - 1)	_indexLast = cnt - 1;

			for(int i = _indexFirst; i < _indexLast; i++)
			{
				if(_transArray[i] == null)
				{
					AddItem(i);
				}
			}

			EnqueueLess();
			EnqueueGreater();
		}

		/// <summary>
		/// Once the cursor reaches the window it restarts from the minimum; a filled slot is
		/// cleared, its object goes back to the pool, and that index becomes the new minimum.
		/// </summary>
		private void EnqueueLess()
		{
			// At index 0 there is nothing above the window to reclaim.
			if(_indexFirst == 0)	return;

			if(_transFirstSearchMinIndex >= _indexFirst)
				_transFirstSearchMinIndex   = _indexFirst;
			if(_transFirstSearchIndex >= _indexFirst)	
				_transFirstSearchIndex		= _transFirstSearchMinIndex;
			if(_transArray[_transFirstSearchIndex] != null)
			{
				Transform trans                 = _transArray[_transFirstSearchIndex];
				_transArray[_transFirstSearchIndex] = null;
				_goPoolQueue.Enqueue(trans.gameObject);
				_transFirstSearchMinIndex       = _transFirstSearchIndex;
			}

			_transFirstSearchIndex++;
		}

		private void EnqueueGreater()
		{
			if(_indexLast < 0)	return;

			// Also resets when the maximum is past the end of the array, so the lookup below stays
			// within bounds.
			if(_transLastSearchMaxIndex <= _indexLast || _transLastSearchMaxIndex >= _transArray.Length)
				_transLastSearchMaxIndex    = _indexLast;
			if(_transLastSearchIndex <= _indexLast)		
				_transLastSearchIndex       = _transLastSearchMaxIndex;
			if(_transArray[_transLastSearchIndex]  != null)  
			{
				Transform trans                 = _transArray[_transLastSearchIndex];
				_transArray[_transLastSearchIndex]  = null;
				_goPoolQueue.Enqueue(trans.gameObject);
				_transLastSearchMaxIndex        = _transLastSearchIndex;
			}

			_transLastSearchIndex--;
		}

		protected override void Init(IList models)
		{
			base.Init(models);
			InitPool();
		}

		protected virtual void InitPool()
		{
			_currentDir			= Vector3.up;
			if(draggablePanel.horizontalScrollBar != null)
				_currentDir		= Vector3.right;

			maxListNum			= Mathf.CeilToInt(this.cacheClipping.w/this.cellHeight);	//整数轻易转换成浮点数，浮点转换成整数，小数部分大于零时（1.1）则+1； 
			// Two spare objects beyond the visible rows.
			_poolCnt			= maxListNum + 2;

			_transArray			= new Transform[cacheModels.Count];
			_goPoolQueue		= new Queue<GameObject>(_poolCnt);

			this._transLastSearchMaxIndex   = this.maxListNum - 1;

			GameObject d;
			int i; 
			for(i = 0; i < _poolCnt; i++)
			{
				d				= NGUITools.AddChild(this.gameObject, listPrefab);
				d.SetActive(false);
				_goPoolQueue.Enqueue(d);
			}
			
			_lowestT			= new GameObject("_lowestT", typeof(UISprite)).transform;
			// Placed at the top and at cellHeight*count below it, marking the full height of the
			// list.
			_highestT			= new GameObject("_highestT", typeof(UISprite)).transform;
			
			_lowestT.parent			= this.transform;
			_lowestT.localPosition	= Vector3.zero;
			_lowestT.localRotation	= Quaternion.identity;
			_lowestT.localScale		= Vector3.one;
			_lowestT.gameObject.layer	= this.gameObject.layer;
			
			_highestT.parent		= this.transform;
			_highestT.localPosition	= Vector3.down*cellHeight*cacheModels.Count;
			_highestT.localRotation	= Quaternion.identity;
			_highestT.localScale	= Vector3.one;
			_highestT.gameObject.layer	= this.gameObject.layer;
		}

		protected override void OnDragFinishedEvent ()
		{
			if (_isRunning)		return;

            base.OnDragFinishedEvent();
			// A nonzero offset means the panel was dragged beyond its content; a positive x or y
			// is treated as pulling for the next items, anything else as previous.
			Vector3 constraint = this.draggablePanel.panel.CalculateConstrainOffset(this.draggablePanel.bounds.min, this.draggablePanel.bounds.max);
			if (constraint.magnitude > .001f)
			{
				if(constraint.y > 0 || constraint.x > 0)
				{
					_isRunning		= true;
					StartCoroutine(_onPullNextEvent());
				}
				else
				{
					_isRunning		= true;
					StartCoroutine(_onPullPreviousEvent());
				}
			}
		}

		protected IEnumerator CoOnPullNextEvent()
		{
			_isRunning			= false;
			yield return null;
		}
		
		protected IEnumerator CoOnPullPreviousEvent()
		{
			_isRunning			= false;
			yield return null;
		}

		public override void UpdateView ()
		{
			IList list			= Get(BindPath) as IList;
			if(list	== null)		return;

			if(ChangeModels(list))
			{
				Init(list);

				int initEntryPointX	= 0;
				int count			= 0;

				// A maxListNum of 0 fills every model; otherwise at most maxListNum items.
				if(maxListNum == 0)
				{
					count			= cacheModels.Count;
				}
				else
				{
					count			= maxListNum <= cacheModels.Count ? maxListNum : cacheModels.Count;
				}

				for(int i = initEntryPointX; i < count; i++)
				{
					AddItem(i);
				}
			}
		}

		public virtual void UpdateModels<T>(List<T> updateList)
		{
		}

		protected virtual void AddItem(int index)
		{
			// With the pool empty the item is skipped; its slot stays null, so a later FixedUpdate
			// tries again.
			if(_goPoolQueue.Count == 0)	return;

			GameObject go		= _goPoolQueue.Dequeue();
			go.SetActive(true);

			ListViewBase listViewBase		= go.GetComponentInChildren(typeof(ListViewBase)) as ListViewBase;
			listViewBase.UpdateWidget(cacheModels[index]);

			Vector3 listViewSize			= NGUIMath.CalculateRelativeWidgetBounds(listViewBase.transform).size;
			// Vertically this gives (0, -cellHeight*index); horizontally, with _currentDir set to
			// right, it gives x = cellWidth*index and y = 0.
			listViewBase.transform.localPosition	= new Vector3(_currentDir.x*cellWidth*index, -_currentDir.y*cellHeight*index, 0);

			_transArray[index]				= go.transform;
			this._currentListSize			+= listViewSize;
		}
    }
}
