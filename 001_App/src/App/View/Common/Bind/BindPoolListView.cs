/*
 * Uses the same pooled scrolling as the grid view, but for a single line of cells: vertical by
 * default, horizontal when Horizontal is set. A model's position in the copied list is its cell
 * index. FixedUpdate maps the panel position to an index, and after a large enough move
 * UpdateCells moves cells outside halfCellCount around that index into the pool and spawns the
 * ones inside it. UpdateModels copies the models on the first change and redraws the window. Drag
 * ends past either end start the refresh or next-page coroutine, guarded by the loading flag.
 */
using App.Controller;
using App.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common.Bind
{
    public partial class BindPoolListView : BindSingleView
    {
        public delegate IEnumerator OnPullToGetEvent(int pageNum);

        public delegate IEnumerator OnPullToRefreshEvent();

        /// <summary>
        /// UIDraggablePanel
        /// </summary>
        public UIDraggablePanel DragContainer;
        /// <summary>
        /// CellPrefabを配置する親のTransform
        /// </summary>
        public Transform CellContainer;
        /// <summary>
        /// セルをクローンするプレハブ
        /// </summary>
        public GameObject CellPrefab;
        /// <summary>
        /// trueの場合は横に並べる
        /// </summary>
        public bool Horizontal = false;
        /// <summary>
        /// 配置するセルの数
        /// </summary>
        public int CellCount;
        /// <summary>
        /// 読み込む1ページ毎のセル数
        /// </summary>
        public int CellCountPerPage;
        /// <summary>
        /// セルの大きさ
        /// </summary>
        public float CellSize;

        /// <summary>
        /// Set by Setup from CellCount and CellCountPerPage using integer division.
        /// </summary>
        private int halfCellCountPerPage;
        private int halfCellCount;
        /// <summary>
        /// Smallest index move that makes FixedUpdate redraw. Example: CellCount 20 and
        /// CellCountPerPage 10 give halves of 10 and 5 and a limit of 10 - 5 + 1 = 6.
        /// </summary>
        private int limit;

        /// <summary>
        /// Centre of the shown window; Setup starts it at halfCellCountPerPage minus one.
        /// </summary>
        private int currentCellIndex = 0;
        private bool initialized = false;

        /// <summary>
        /// 次のページ
        /// </summary>
        [HideInInspector]
        public int PageIndex = 1;

        /// <summary>
        /// 最終ページ
        /// </summary>
        public int MaxPageIndex = 100;

        /// <summary>
        /// 次のページがあるかどうか
        /// </summary>
        [HideInInspector]
        public bool CanPaginate = true;

        /// <summary>
        /// トリガーがONになった時に、データを初期化してロードするメソッド
        /// </summary>
        public OnPullToGetEvent _onPullToGetEvent;

        /// <summary>
        /// トリガーがOFFになった時に、データを再読込するメソッド
        /// </summary>
        public OnPullToRefreshEvent _onPullToRefreshEvent;

        /// <summary>
        /// OnDisableの際にすべて削除する
        /// </summary>
        public bool ClearOnDisabled = true;

        /// <summary>
        /// Hidden cells kept for reuse, keyed by the hash code of the model each one last showed.
        /// </summary>
        private Dictionary<int, GameObject> pool = new Dictionary<int, GameObject>();   // key=dataId
        private List<ModelBase> datasource = new List<ModelBase>();
        private Dictionary<int, GameObject> cells = new Dictionary<int, GameObject>();  // key=dataId
        /// <summary>
        /// Set when a pull coroutine starts and cleared by the next UpdateModels that gets a list;
        /// while it is set, drags start nothing and redraws keep the scroll position.
        /// </summary>
        private bool loading = false;

        /// <summary>
        /// 親のDialogController
        /// </summary>
        private DialogController parentDialogController;

        public override void Awake()
        {
            base.Awake();
            Setup();
            // Refresh and paging are only triggered from this drag-end callback.
            DragContainer.onDragFinished = OnDragFinished;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public void Setup()
        {
            parentDialogController = this.GetController<DialogController>();

            halfCellCountPerPage = CellCountPerPage / 2;
            halfCellCount = CellCount / 2;
            currentCellIndex = halfCellCountPerPage - 1;
            limit = halfCellCount - halfCellCountPerPage + 1;
        }

        public override void OnDestroy()
        {
            // initialized is cleared here and in ClearAndInit, so only those two paths make the
            // next change run Init again.
            initialized = false;
            _onPullToRefreshEvent = null;
            _onPullToGetEvent = null;
            foreach (GameObject views in pool.Values)
            {
                Destroy(views);
            }
            foreach (GameObject views in cells.Values)
            {
                Destroy(views);
            }
            pool.Clear();
            cells.Clear();

            base.OnDestroy();
        }

        /// <summary>
        /// Resets to page 1 and destroys the pooled cells, the shown cells and any other child of
        /// CellContainer. It then empties the data and scrolls back to the start. Unlike
        /// ClearAndInit, it leaves initialized set.
        /// </summary>
        public virtual void Clear()
        {
            PageIndex = 1;
            CanPaginate = true;
            foreach (GameObject views in pool.Values)
            {
                Destroy(views);
            }
            foreach (GameObject views in cells.Values)
            {
                Destroy(views);
            }
            pool.Clear();
            cells.Clear();
            datasource.Clear();

            foreach (Transform trans in CellContainer)
            {
                Destroy(trans.gameObject);
            }

            DragContainer.ResetPosition();
            DragContainer.UpdateScrollbars(true);
        }

        /// <summary>
        /// 全部消してから初期化
        /// </summary>
        public virtual void ClearAndInit()
        {
            Clear();
            initialized = false;
        }

        private void OnDisable()
        {
            // A disable during the parent dialog's show animation keeps the list.
            if (null != parentDialogController && parentDialogController.IsShowAnimating)
            {
                return;
            }

            if (ClearOnDisabled)
            {
                Clear();
            }
        }

        public override void UpdateView()
        {
            IList models = Get(BindPath) as IList;
            UpdateModels(models);
        }

        /// <summary>
        /// Ignores null. It redraws only when ChangeModels reports a change, and takes the models
        /// in through Init on the first such change.
        /// </summary>
        protected void UpdateModels(IList models)
        {
            if (null == models)
            {
                return;
            }

            var hasChange = ChangeModels(models);
            if (hasChange)
            {
                if (!initialized)
                {
                    Init(models);
                    initialized = true;
                }

                RefreshCells();

                // A pull-triggered load keeps the current scroll position; any other change
                // scrolls back to the start.
                if (!loading)
                {
                    DragContainer.ResetPosition();                    
                }

                DragContainer.UpdateScrollbars(true);
            }
            // Cleared after every non-null list, even an unchanged one, so a load that adds
            // nothing still allows further pulls.
            loading = false;
        }

        private void FixedUpdate()
        {
            if (initialized)
            {
                int tmpCell = CalculateCellIndex();
                tmpCell = Math.Max(tmpCell, halfCellCountPerPage);
                // Example: with 30 models and halfCellCountPerPage 5, a raw index of 2 becomes 5
                // and a raw index of 28 becomes 25.
                tmpCell = Math.Min(tmpCell, datasource.Count - halfCellCountPerPage);
                int count = Math.Abs(tmpCell - currentCellIndex);
                // Example: with limit 6 and the centre at 5, a move to 9 is ignored and a move to
                // 11 redraws.
                if (count == 0 || count < limit)
                {
                    return;
                }
                currentCellIndex = tmpCell;

                UpdateCells();
            }
        }

        private int CalculateCellIndex()
        {
            int index = 0;
            if (Horizontal)
            {
                var pos = DragContainer.transform.localPosition;
                // Negated because the panel's x falls as the content scrolls left. Example: x of
                // -260 with CellSize 100 gives index 3.
                index = -Mathf.RoundToInt(pos.x / CellSize);
            }
            else
            {
                // Example: y of 430 with CellSize 100 gives index 4.
                index = Mathf.RoundToInt(DragContainer.transform.localPosition.y / CellSize);
            }
            return index;
        }

        private void OnDragFinished()
        {
            var dragIndex = CalculateCellIndex();
            if (!loading)
            {
                // An index below halfCellCountPerPage minus one means the list was pulled before
                // its start, which asks for a refresh.
                if (dragIndex < (halfCellCountPerPage - 1) && null != _onPullToRefreshEvent)
                {
                    loading = true;
                    StartCoroutine(_onPullToRefreshEvent());
                }
                else if (CanPaginate && dragIndex > (datasource.Count - halfCellCountPerPage) && null != _onPullToGetEvent && PageIndex < MaxPageIndex)
                {
                    // Reached when the index passes the model count minus halfCellCountPerPage.
                    // PageIndex is advanced before the coroutine runs and never passes
                    // MaxPageIndex.
                    loading = true;
                    PageIndex++;
                    StartCoroutine(_onPullToGetEvent(PageIndex));
                }
            }
        }

        private void RefreshCells()
        {
            // The window covers halfCellCount on each side of the centre, cut to the list.
            // Example: centre 4, halfCellCount 10 and 30 models give indices 0 to 14.
            var topLeft = Math.Max(currentCellIndex - halfCellCount, 0);
            var bottomRight = Math.Min(currentCellIndex + halfCellCount, datasource.Count - 1);
            for (int i = 0; i < datasource.Count; i++)
            {
                ModelBase data = datasource[i];
                int dataId = data.GetHashCode();
                if (i < topLeft || i > bottomRight)
                {
                    if (cells.ContainsKey(dataId))
                    {
                        DespawnCell(dataId);
                    }
                }
                else if (cells.ContainsKey(dataId))
                {
                    // Cells that are already shown are moved to the position of their current
                    // index.
                    UpdateCell(i, dataId);
                }
                else
                {
                    AddCell(i, dataId, data);
                }
            }
        }

        /// <summary>
        /// Like RefreshCells, but cells that are already shown are not moved; FixedUpdate uses it
        /// while scrolling, when the data has not changed.
        /// </summary>
        private void UpdateCells()
        {
            var topLeft = Math.Max(currentCellIndex - halfCellCount, 0);
            var bottomRight = Math.Min(currentCellIndex + halfCellCount, datasource.Count - 1);
            for (int i = 0; i < datasource.Count; i++)
            {
                ModelBase data = datasource[i];
                int dataId = data.GetHashCode();
                if (i < topLeft || i > bottomRight)
                {
                    if (cells.ContainsKey(dataId))
                    {
                        DespawnCell(dataId);
                    }
                }
                else if (!cells.ContainsKey(dataId))
                {
                    AddCell(i, dataId, data);
                }
            }
        }

        private void UpdateCell(int index, int dataId)
        {
            GameObject views = cells[dataId];
            views.transform.localPosition = GetCellPosition(index);
            views.transform.localScale = Vector3.one;
        }

        private void AddCell(int index, int dataId, ModelBase data)
        {
            // A spawn without a ListViewBase leaves this model without a cell.
            ListViewBase views = SpawnCell(dataId);
            if (null == views)
            {
                return;
            }
            views.UpdateWidget(data);
            cells.Add(dataId, views.gameObject);
            UpdateCell(index, dataId);
        }

        protected Vector3 GetCellPosition(int index)
        {
            // Horizontal lists go right and vertical ones go down. Example: index 3 with CellSize
            // 80 gives (0, -240, 0) when vertical.
            Vector3 ret = Vector3.zero;
            if (Horizontal)
            {
                ret = new Vector3(index * CellSize, 0, 0);
            }
            else
            {
                ret = new Vector3(0, -index * CellSize, 0);
            }
            return ret;
        }

        /// <summary>
        /// Reuses this model's own pooled object first, then the first pooled object of any model,
        /// and instantiates the prefab only when the pool is empty. The taken entry is removed from
        /// the pool under its own key.
        /// </summary>
        private ListViewBase SpawnCell(int dataId)
        {
            GameObject go = null;
            if (pool.ContainsKey(dataId))
            {
                go = pool[dataId];
            }
            else if (pool.Count > 0)
            {
                var enumerator = (System.Collections.Generic.IEnumerator<KeyValuePair<int, GameObject>>)pool.GetEnumerator();
                enumerator.MoveNext();
                var pair = enumerator.Current;
                dataId = pair.Key;
                go = pair.Value;
            }
            else
            {
                go = NGUITools.AddChild(CellContainer.gameObject, CellPrefab);
                // New cells take CellContainer's layer.
                NGUITools.SetLayer(go, CellContainer.gameObject.layer);
            }
            go.SetActive(true);
            pool.Remove(dataId);
            ListViewBase ret = go.GetComponent<ListViewBase>();
            return ret;
        }

        private void DespawnCell(int dataId)
        {
            GameObject go = cells[dataId];
            cells.Remove(dataId);
            // Hidden cells stay under CellContainer until Clear or OnDestroy destroys them.
            go.SetActive(false);
            pool.Add(dataId, go);
        }

        protected virtual void Init(IList models)
        {
            datasource = CopyModels(models);
        }

        private void SetCacheModels(IList models)
        {
            datasource = CopyModels(models);
        }

        private List<ModelBase> CopyModels(IList models)
        {
            // Each element must be a ModelBase or the copy throws; the caller's list itself is not
            // kept.
            var concreteModels = new ModelBase[models.Count];
            models.CopyTo(concreteModels, 0);
            return new List<ModelBase>(concreteModels);
        }
    }
}
