/*
 * Pages a bound model list into fixed-size page containers under an NGUI draggable panel and snaps
 * the panel to one page at a time. UpdateView reads the total count and the list, calls Init
 * (which runs PrepareData to work out items per page, page size and marker sprites), then queues
 * the first two pages. Item creation is spread over frames: the queue methods append ListQueue
 * entries to _queueList and CoCheckQueue handles one entry per frame, filling a list view or
 * deactivating a page. When a touch is released, Recenter picks the neighbouring page from the
 * drag direction, queues it and the page after it, fetches more models through onLoadList when the
 * cache runs short, and springs the panel onto the chosen page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using UnityEngine;

namespace App.View.Common.Bind
{
    public class BindPaginatorView : BindListViewBase
	{
    	/// <summary>
    	/// Coroutine supplied by the owner to fetch more models; OnLoadEvent passes maxListNum as
    	/// perpage, and the complete callback re-reads the models and queues the waiting views.
    	/// </summary>
    	public delegate IEnumerator OnLoadList(int page, int perpage, Action complete);
    	public OnLoadList onLoadList;

		public delegate void UpdateSelectedDelegate(ListViewBase listViewBase);
		/// <summary>
		/// Called from CoCheckQueue after each list view has been given its model and repainted.
		/// </summary>
		public UpdateSelectedDelegate _onUpdateSelected;

		/// <summary>
		/// One deferred step for CoCheckQueue: with _isAdd false it deactivates page _pageIndex;
		/// with _isAdd true it fills item _index, using _listViewBase if set or else creating a
		/// view under _trans at _position.
		/// </summary>
		public class ListQueue
		{
			public bool				_isAdd;
			public Transform		_trans;
			public int				_pageIndex;
			public int				_index;
			public Vector3			_position;
			public ListViewBase		_listViewBase;

			public ListQueue(int pageIndex)
			{
				_isAdd		= false;
				_pageIndex	= pageIndex;
			}

			public ListQueue(int pageIndex, int index, ListViewBase listViewBase)
			{
				_isAdd			= true;
				_pageIndex		= pageIndex;
				_index			= index;
				_listViewBase	= listViewBase;
			}

			public ListQueue(bool isAdd, Transform trans, int pageIndex, int index, Vector3 position)
			{
				this._isAdd		= isAdd;
				this._trans		= trans;
				_pageIndex		= pageIndex;
				this._index		= index;
				this._position	= position;
			}
		}

		/// <summary>
		/// Path that UpdateView reads for the total item count; if it yields null, UpdateView
		/// returns at once and nothing is rebuilt.
		/// </summary>
		public string 			pathOfTotalCount = "Total";
		protected int 			page;
		protected int 			maxPage;

		protected int			startPage = 1;
		protected int			totalCount;
		/// <summary>
		/// Recenter deactivates the pages this many indices before and after the page it settles
		/// on.
		/// </summary>
		protected int           _destroyAfter = 2;
		/// <summary>
		/// Maps a page index to its "offset" child transform; the page root is that transform's
		/// parent, and the root is what gets activated, deactivated or destroyed.
		/// </summary>
		private Dictionary<int, Transform>  _pageDic = new Dictionary<int,Transform>();
		private Dictionary<int, List<ListViewBase> >  _listViewDic = new Dictionary<int,List<ListViewBase>>();

		public SpringPanel.OnFinished 	onFinished;
		[SerializeField]
		protected int 		_itemCountPerPage	= 0;
		[SerializeField]
		protected SpringPanel 	_spring;
		[SerializeField]
		protected bool			_destroyInvisiblePage;
		protected UIPanel 		_panel;
		/// <summary>
		/// Two 1x1 marker sprites: the movement of _spTopLeft against _lastPosition gives the drag
		/// direction, and _spBottomRight is placed at the far end of the last page.
		/// </summary>
		protected UISprite		_spTopLeft;
		protected UISprite		_spBottomRight;
		protected UIGrid 		_grid;
		private Vector3			_lastPosition		= Vector3.zero;
		protected int		   _currentPageIndex;

		private int			_maxPerLine;
		private int 		_pageCount;
		private float		_pageSize;
		/// <summary>
		/// Direction in which successive pages are laid out; PrepareData forces y to -1 for
		/// vertical scrolling so pages stack downward.
		/// </summary>
		private Vector3		_mulVec				= Vector3.zero;
		/// <summary>
		/// Keeps a second drain coroutine from starting; OnEnable restarts the drain while this
		/// flag is still set.
		/// </summary>
		private bool		_isCheckingQueue;
		private List<ListQueue>		_queueList	= new List<ListQueue>();
		private bool		_isTouchDown		= false;

		public override void Awake()
		{
			base.Awake();

			if(_grid == null)
			{
				_grid = GetComponent<UIGrid>();
			}

			if(_panel == null)
			{
				_panel = draggablePanel.GetComponent<UIPanel>();
			}

			// Pull-down loading is turned off here; further pages are requested from Recenter
			// instead.
			draggablePanel.onPulldown	= null;
		}

		protected override void Init(IList models)
		{
			// Paging restarts at startPage before PrepareData, so maxPage counts pages requested
			// from this point on.
			page		= startPage;
			maxPage		= page;

			PrepareData();
			base.Init(models);
		}

		public override void UpdateView()
		{
			object total	= Get(pathOfTotalCount);
			if(total	!= null) this.totalCount	= (int)total;
			if(total	== null) return;

			IList list	= Get(BindPath) as IList;
			// An empty list also rebuilds, so PrepareData clears the pages of an earlier,
			// non-empty result.
			if(ChangeModels(list) || (list != null && list.Count == 0))
			{
				Init(list);

				if(list.Count > 0)
				{
					// With 10 items per page and totalCount 15, page 0 covers 0..9 and page 1
					// covers 10..14; with totalCount 5, page 1 gets start 10 and last 4, so it is
					// created but queues nothing.
					for(int i = 0; i < 2; i++)	// load page 1, 2
					{
						int startIndex	= _itemCountPerPage*i;
						int lastIndex	= startIndex + _itemCountPerPage >= totalCount ? totalCount - 1 : startIndex + _itemCountPerPage - 1;
						QueueNextList(CreatePage(i), i, startIndex, lastIndex);
					}
                    
				}
			}

			if(_panel == null) return;

			if(_spring != null)
			{
				_spring.enabled = false;
			}
		}

		public List<T> GetList<T>() where T : UnityEngine.Component
		{
			// Searches from the parent so every page is covered; GetComponentsInChildren without
			// includeInactive skips deactivated pages.
			return new List<T>(transform.parent.GetComponentsInChildren<T>());
		}

		public List<T> GetModels<T>() where T : ModelBase
		{
			// Models that are not of type T become null through the as-cast in cvs.
			return this.cacheModels.ConvertAll<T>(cvs<T>);
		}

		public List<ModelBase> GetBaseModels()
		{
			return this.cacheModels;
		}

		public void CheckQueue()
		{
			// Entries added while a drain is running are still handled, because the loop checks
			// the count again on each pass.
			if(!_isCheckingQueue)
			{
				_isCheckingQueue		= true;

				StartCoroutine(CoCheckQueue());
			}
		}

		public int GetQueueCount()
		{
			return _queueList.Count;
		}

		private void OnEnable()
		{
			if(_isCheckingQueue)
			{
				StartCoroutine(CoCheckQueue());
			}
		}

		/// <summary>
		/// Handles one entry per frame, after that frame's rendering; if no view can be obtained it
		/// stops and clears the flag, and the remaining entries stay queued until the next
		/// CheckQueue.
		/// </summary>
		private IEnumerator CoCheckQueue()
		{
			while(_queueList.Count > 0)
			{
				yield return new WaitForEndOfFrame();

				if(_queueList.Count == 0)
				{
					break;
				}

				ListQueue q		= _queueList[0];
				_queueList.RemoveAt(0);

				if(q._isAdd)
				{
					ListViewBase listView = null;
					if(q._listViewBase == null && q._trans != null)
					{
						listView 			= CreateListView(q._trans.gameObject, q._index.ToString(), q._position);
					}
					else if(q._listViewBase != null)
					{
						listView			= q._listViewBase;
					}

					if(listView == null)
					{
						_isCheckingQueue	= false;
						yield break;
					}

					// An index past the loaded models keeps its created view, but the view gets no
					// model and is not recorded in _listViewDic.
					if(q._index > cacheModels.Count - 1)
					{}
					else
					{
						listView.UpdateWidget(cacheModels[q._index]);
						listView.Repaint(this);

						if (this._onUpdateSelected != null)
							this._onUpdateSelected(listView);

						// CreatePage must already have added the page's list, or this lookup
						// throws.
						_listViewDic[q._pageIndex].Add(listView);
					}
				}
				else
				{
					DeactivatePage(q._pageIndex);
				}
			}

			_isCheckingQueue		= false;
			yield return null;

		}

		/// <summary>
		/// Rebuilds the layout from the clipping size and grid cells, clears all pages and queued
		/// entries, and positions the markers and spring.
		/// </summary>
		protected void PrepareData()
		{
			float size			= 0;
			_pageSize			= 0;
			_currentPageIndex	= 0;
			_mulVec				= draggablePanel.scale.normalized;

			if(draggablePanel.horizontalScrollBar != null)
			{
				_pageSize		= cacheClipping.z;
				size 			= _grid.cellWidth;
			}

			if(draggablePanel.verticalScrollBar != null)
			{
				_mulVec.y		= -1;
				_pageSize		= cacheClipping.w;
				size 			= _grid.cellHeight;
			}

			// Clamped to at least 1 because it is used as a divisor below.
			_maxPerLine			= Mathf.Max(1, _grid.maxPerLine);

			if(_itemCountPerPage == 0)
			{
				// For example, clipping 600, cellHeight 100 and 2 per line give FloorToInt(6)*2 =
				// 12 items.
				_itemCountPerPage	= Mathf.FloorToInt(_pageSize/size)*_maxPerLine;
			}
			// Integer division snaps the page to whole lines: 100*(12/2) = 600.
			_pageSize			= size*(_itemCountPerPage/_maxPerLine);
			// The integer division gives the count of full pages, and the remainder term adds one
			// partial page: 25 items at 12 per page gives 2 + 1 = 3.
			_pageCount			= Mathf.CeilToInt(totalCount/_itemCountPerPage) + (totalCount%_itemCountPerPage == 0 ? 0 : 1);

			// Old page roots are destroyed before the dictionaries are cleared; clearing the queue
			// keeps old entries from pointing at destroyed pages.
			foreach(var item in _pageDic)
			{
				Destroy(_pageDic[item.Key].parent.gameObject);
			}

			_listViewDic.Clear();
			_pageDic.Clear();
			_queueList.Clear();

			// The markers are made once and reused on later rebuilds.
			if(_spBottomRight == null)
			{
				_spTopLeft		= NGUITools.AddSprite(_grid.transform.parent.gameObject, null, "TopLeft");
				_spBottomRight	= NGUITools.AddSprite(_grid.transform.parent.gameObject, null, "BottomRight");

				_spTopLeft.height	= _spTopLeft.width		= _spBottomRight.height	= _spBottomRight.width	= 1;
				_spTopLeft.gameObject.isStatic		= _spBottomRight.gameObject.isStatic		= true;
			}

			if(draggablePanel.horizontalScrollBar != null && _pageCount > 0)
			{
				_pageSize		= size*(_itemCountPerPage/_maxPerLine);
				_spTopLeft.cachedTransform.localPosition	= Vector3.right*(_grid.transform.localPosition.x - (cellWidth*(0.5f)));
				_spBottomRight.transform.localPosition		= Vector3.right*(_pageSize*(0.5f) + (_mulVec*_pageSize*(_pageCount - 1)).x);
			}
			else if(draggablePanel.verticalScrollBar != null && _pageCount > 0)
			{
				_pageSize		= size*(_itemCountPerPage/_maxPerLine);
				_spTopLeft.cachedTransform.localPosition	= Vector3.down*(_grid.transform.localPosition.y - (cellHeight*(0.5f)));
				_spBottomRight.transform.localPosition		= Vector3.down*(_pageSize*(_pageCount - 1));
			}

			// A spring is added if none was assigned and stays disabled until Recenter gives it a
			// target.
			if(_spring == null)
			{
				_spring		= draggablePanel.gameObject.AddComponent<SpringPanel>();
				_spring.enabled		= false;
			}

			if(_spring != null)
			{
				_spring.onFinished	= OnSpringFinished;
			}

			// Baseline for the first drag-direction test in Recenter.
			_lastPosition	= _spTopLeft.cachedTransform.position;
		}

		protected Transform CreatePage(int pageIndex)
		{
			// An existing page is reactivated and returned as it is; a new page gets a root named
			// like page_0002 at _mulVec*_pageSize*pageIndex (page 2 with a 600 page size
			// vertically sits at y = -1200) and a child "offset" at the grid's local position,
			// which is returned.
			if(_pageDic.ContainsKey(pageIndex))
			{
				Transform page = _pageDic[pageIndex];
				page.parent.gameObject.SetActive(true);

				if(_destroyInvisiblePage)
				{
					_listViewDic[pageIndex].ForEach(obj =>
					    {
							obj.Repaint(this);
						});
				}

				return page;
			}

			GameObject go 				= NGUITools.AddChild(_panel.gameObject);
			Transform goTransform		= go.transform;
			go.name						= string.Format("page_{0:0000}", pageIndex);
			goTransform.localPosition	= _mulVec*_pageSize*pageIndex;
			go.isStatic					= true;

			GameObject go2				= NGUITools.AddChild(go);
			goTransform					= go2.transform;
			go2.name					= "offset";
			goTransform.localPosition	= _grid.transform.localPosition;

			_pageDic.Add(pageIndex, goTransform);
			_listViewDic.Add(pageIndex, new List<ListViewBase>());

			go2.isStatic				= true;

			return goTransform;
		}

		protected void DestroyPage(int pageIndex)
		{
			// Removes only the _pageDic entry; the _listViewDic entry for the page is left in
			// place.
			if(_pageDic.ContainsKey(pageIndex))
			{
				Transform page	= _pageDic[pageIndex];
				_pageDic.Remove(pageIndex);

				Destroy(page.parent.gameObject);
			}
		}

		private IEnumerator CoDestroyPage(int pageIndex)
		{
			if(_pageDic.ContainsKey(pageIndex))
			{
				Transform trans	= _pageDic[pageIndex];
				_pageDic.Remove(pageIndex);

				Destroy(trans.parent.gameObject);
			}
			yield return null;
		}

		private void DeactivatePage(int pageIndex)
		{
			// Indices that were never created are ignored, so callers may pass out-of-range pages
			// such as -1.
			if(_pageDic.ContainsKey(pageIndex))
			{
				_pageDic[pageIndex].parent.gameObject.SetActive(false);

				if(_destroyInvisiblePage)
				{
					foreach (ListViewBase obj in _listViewDic[pageIndex])
						obj.UnloadRequest();
				}
			}
		}

		protected Transform GetPage(int pageIndex)
		{
			if(_pageDic.ContainsKey(pageIndex))
			{
				return _pageDic[pageIndex];
			}

			return null;
		}

		protected int Page()
		{
			return page;
		}

		protected int FirstPage()
		{
			return 1;
		}

		protected int LastPage()
		{
			// Ceiling division: 25 items at 12 per page gives 3.
			return (int)Math.Ceiling((double)totalCount / (double)_itemCountPerPage);
		}

		protected bool isLast()
		{
			// True once the pages requested so far reach the last page.
			return maxPage >= LastPage();
		}

		protected bool isPrevious()
		{
			return Page() > FirstPage();
		}

		protected bool isNext()
		{
			return Page() < LastPage();
		}

		protected bool HavePaginate()
		{
			return LastPage() > 1;
		}

		
		private bool CheckNextPageAvailable(int newPageIndex)
		{
			// True when the models for this page are already cached: at 12 per page and total 25,
			// page 2 needs min(36, 25) = 25 models.
			return Mathf.Min(_itemCountPerPage * newPageIndex + _itemCountPerPage, totalCount) <= cacheModels.Count;
		}
		
		private bool CheckPreviousPageAvailable(int newPageIndex)
		{
			// Earlier pages were loaded on the way forward, so any non-negative index counts as
			// available.
			return newPageIndex >= 0;
		}

		protected virtual void OnLoadEvent(int page, Action onComplete)
		{
			StartCoroutine(onLoadList.Invoke(page, maxListNum, onComplete));
		}

		protected override void OnPress(GameObject go, bool state)
		{
			// Wired to every list view by CreateListView; a press records the baseline, and a
			// release snaps to a page while the component is enabled.
			_isTouchDown	= state;
			
			if(_isTouchDown)
			{
				_lastPosition	= _spTopLeft.cachedTransform.position;
			}
			else
			{
				if(enabled)	Recenter();
			}
		}

		private void Recenter()
		{
			// Chooses the page to show from how far and in which direction the top-left marker
			// moved since the press, then queues, loads and deactivates pages around it.
			draggablePanel.currentMomentum	= Vector3.zero;

			int pageIndex			= _currentPageIndex;
			Transform closestPage	= GetPage(pageIndex);

			// Squared distance, so moves of 0.1 units or less leave the current page in place.
			float distanced			= (_spTopLeft.cachedTransform.position - _lastPosition).sqrMagnitude;
			bool isHorizontal		= _mulVec.y == 0;
			float leftVec, right;
			if(isHorizontal)
			{
				leftVec	= _spTopLeft.cachedTransform.position.x;
				right	= _lastPosition.x;
			}
			else
			{
				// The y values are negated so the same less-than test means "moved forward" for
				// vertical lists.
				leftVec	= -_spTopLeft.cachedTransform.position.y;
				right	= -_lastPosition.y;
			}

			if(leftVec < right && distanced > 0.01f)
			{
				// Clamped so that dragging past the end stays on the last page.
				pageIndex					= Mathf.Min(_currentPageIndex + 1, _pageCount - 1);
				closestPage					= CreatePage(pageIndex);

				int nextPageIndex			= pageIndex + 1;
				
				if(CheckNextPageAvailable(pageIndex))
				{
					QueueNextList(closestPage, pageIndex, _itemCountPerPage*pageIndex);
					
					if(CheckNextPageAvailable(nextPageIndex))
					{
						Transform nextPage	= CreatePage(nextPageIndex);
						QueueNextList(nextPage, nextPageIndex, _itemCountPerPage*nextPageIndex);
					}
				}
				
				// When the page after the new one lacks models, its views are created now and the
				// models are fetched; maxPage advances unless the last page was already requested.
				if(!CheckNextPageAvailable(nextPageIndex))
				{
					Transform nextPage		= CreatePage(nextPageIndex);
					
					int startIndex			= _itemCountPerPage*nextPageIndex;
					int lastIndex			= startIndex + _itemCountPerPage >= totalCount ? totalCount - 1 : startIndex + _itemCountPerPage - 1;
					
					PrepareAndLoadList(nextPage, nextPageIndex, startIndex, lastIndex);
					if(!isLast())	page=++maxPage;
				}
				
				if(pageIndex != _pageCount - 1)	DeactivatePage(_currentPageIndex - 1);
			}
			else if(leftVec > right && distanced > 0.01f)
			{
				pageIndex					= Mathf.Max(_currentPageIndex - 1, 0);
				closestPage					= CreatePage(pageIndex);

				int previousPageIndex		= pageIndex - 1;

				// Going back needs no fetch, so the page and the one before it are simply queued.
				QueuePreviousList(closestPage, pageIndex, _itemCountPerPage*pageIndex);

				if(CheckPreviousPageAvailable(previousPageIndex))
				{
					Transform previousPage	= CreatePage(previousPageIndex);
					QueuePreviousList(previousPage, previousPageIndex, _itemCountPerPage*previousPageIndex);
				}

				if(pageIndex != 0)	DeactivatePage(_currentPageIndex + 1);
			}
			
			if(isHorizontal)
			{
				// Moves the panel so that the chosen page's root lines up with the view, keeping
				// the other axis unchanged.
				_spring.target	= new Vector3(-closestPage.parent.localPosition.x + cacheLocalPosition.x, draggablePanel.transform.localPosition.y, 0);
			}
			else
			{
				_spring.target	= new Vector3(draggablePanel.transform.localPosition.x, -closestPage.parent.localPosition.y + cacheLocalPosition.y, 0);
			}
			_spring.enabled		= true;

			// Settling on page 4 with _destroyAfter 2 deactivates pages 2 and 6.
			DeactivatePage(pageIndex - _destroyAfter);
			DeactivatePage(pageIndex + _destroyAfter);

			this._currentPageIndex	= pageIndex;

			CheckQueue();
		}

		protected void PrepareAndLoadList(Transform closestPage, int pageIndex, int startIndex, int lastIndex)
		{
			// Views are created empty first; after the loader completes, the models are re-read
			// and each view is queued with its model index.
			List<ListViewBase> nextList	= PrepareNextList(closestPage, startIndex, lastIndex);

			this.OnLoadEvent(maxPage + 1, () =>
			{
				IList iList	= Get(BindPath) as IList;
				ChangeModels(iList);

				// Recomputed from the cached count because the fetch can return fewer models than
				// totalCount implies.
				lastIndex = startIndex + _itemCountPerPage >= cacheModels.Count ? cacheModels.Count - 1 : startIndex + _itemCountPerPage - 1;

				for(int i = startIndex; i <= lastIndex && nextList.Count > 0; i++)
				{
					_queueList.Add(new ListQueue(pageIndex, i, nextList[0]));
					nextList.RemoveAt(0);
				}

				CheckQueue();
			});
		}

		protected List<ListViewBase> PrepareNextList(Transform closestPage, int startIndex, int lastIndex)
		{
			List<ListViewBase> tempList	= new List<ListViewBase>();
			int maxPerLine				= 0;
			int column					= 0;

			for(int i = startIndex; i <= lastIndex; i++)
			{
				// With a non-horizontal arrangement and 2 per line, items go to (0,0), (0,-h),
				// (w,0), (w,-h); wrapping to a new column happens only while the inherited
				// maxPerLine is positive.
				ListViewBase listViewBase = CreateListView(closestPage.gameObject, i.ToString(), arrangement != UIGrid.Arrangement.Horizontal ? new Vector3(cellWidth*column, -cellHeight*maxPerLine, 0) : new Vector3(cellWidth*maxPerLine, -cellHeight*column, 0));
				tempList.Add(listViewBase);

				if(++maxPerLine >= _maxPerLine && this.maxPerLine > 0)
				{
					maxPerLine	= 0;
					column++;
				}
			}

			return tempList;
		}

		protected void QueueNextList(Transform trans, int pageIndex, int startIndex)
		{
			QueueNextList(trans, pageIndex, startIndex, -1);
		}

		protected void QueueNextList(Transform trans, int pageIndex, int startIndex, int lastIndex)
		{
			// A page that already has children queues nothing, so revisiting a filled page adds no
			// duplicates.
			if(trans.childCount > 0)	return;

			if(lastIndex == -1)
			{
				// -1 means the last index is taken from totalCount and _itemCountPerPage.
				lastIndex = startIndex + _itemCountPerPage >= totalCount ? totalCount - 1 : startIndex + _itemCountPerPage - 1;	
			}

			int maxPerLine			= 0;
			int column				= 0;
			
			for(int i = startIndex; i <= lastIndex; i++)
			{
				_queueList.Add(new ListQueue(true, trans, pageIndex, i, arrangement != UIGrid.Arrangement.Horizontal ? new Vector3(cellWidth*column, -cellHeight*maxPerLine, 0) : new Vector3(cellWidth*maxPerLine, -cellHeight*column, 0)));
				
				if(++maxPerLine >= _maxPerLine && this.maxPerLine > 0)
				{
					maxPerLine	= 0;
					column++;
				}
			}

			CheckQueue();
		}

		protected void QueuePreviousList(Transform trans, int pageIndex, int startIndex)
		{
			QueuePreviousList(trans, pageIndex, startIndex, -1);
		}

		protected void QueuePreviousList(Transform trans, int pageIndex, int startIndex, int lastIndex)
		{
			if(trans.childCount > 0)	return;

			if(lastIndex == -1)
			{
				lastIndex = startIndex + _itemCountPerPage >= totalCount ? totalCount - 1 : startIndex + _itemCountPerPage - 1;	
			}

			int maxLine				= _maxPerLine - 1;
			int maxColumn			= _itemCountPerPage/_maxPerLine - 1;
			int maxPerLine			= maxLine;
			int column				= maxColumn;

			for(int i = lastIndex; i >= startIndex; i--)
			{
				_queueList.Add(new ListQueue(true, trans, pageIndex, i, arrangement != UIGrid.Arrangement.Horizontal ? new Vector3(cellWidth*column, -cellHeight*maxPerLine, 0) : new Vector3(cellWidth*maxPerLine, -cellHeight*column, 0)));
				
				if(--maxPerLine < 0 && this.maxPerLine > 0)
				{
					maxPerLine	= this._maxPerLine - 1;
					column--;
				}
			}
			
			CheckQueue();
		}

		private void OnSpringFinished()
		{
		}

		private ListViewBase CreateListView(GameObject parent, string name, Vector3 pos)
		{
			// Each view's press is hooked to OnPress, so pressing any item drives the paging.
			GameObject gObject			= NGUITools.AddChild(parent, listPrefab);
			gObject.name				= name;
			gObject.transform.localPosition	= pos;

			ListViewBase listViewBase	= gObject.GetComponent<ListViewBase>();
			
			UIEventListener uiEventListener = UIEventListener.Get(listViewBase.gameObject);
			uiEventListener.onPress			+= OnPress;
			
			return listViewBase;
		}

		private static T cvs<T>(ModelBase input) where T : ModelBase
		{
			return input as T;
		}
	}
}
