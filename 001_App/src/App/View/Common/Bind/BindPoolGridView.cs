/*
 * Shows a bound list of models as an NGUI grid inside a UIDraggablePanel, keeping GameObjects only
 * for the cells near the scroll position. FixedUpdate turns the panel's local position into a cell
 * index. When that index has moved far enough, UpdateCells moves cells outside a window of
 * halfCellCount around it into a pool and spawns or reuses pooled cells inside it. UpdateModels
 * copies the models on the first change and redraws every cell in the window. OnDragFinished
 * starts the refresh coroutine when the panel is pulled before the start and the next-page
 * coroutine when it is pulled past the end, and the loading flag blocks further requests until
 * UpdateModels runs again.
 */
using App.Controller;
using App.Model;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App.View.Common.Bind
{
    /// <summary>
    /// 無限スクロールのGridタイプのView
    /// </summary>
    public partial class BindPoolGridView : BindSingleView
    {
        public delegate IEnumerator OnPullToGetEvent(int pageNum);

        public delegate IEnumerator OnPullToRefreshEvent();

        #region UnityEditor設定値
        /// <summary>
        /// セルの大きさ
        /// </summary>
        public Vector2 CellSize;
        /// <summary>
        /// 配置するセルの数
        /// </summary>
        public Vector2 CellCount;
        /// <summary>
        /// 読み込む1ページ毎のセル数
        /// </summary>
        public Vector2 CellCountPerPage;
        /// <summary>
        /// UIDraggablePanelのdeltaで判定する際の縦横の最大値
        /// </summary>
        public Vector2 MaxCellCount;
        #endregion

        #region 内部管理
        /// <summary>
        /// Integer copies of the inspector vectors, filled by Setup; the calculations below use
        /// these, except the MaxCellCount.x == 1 checks, which read the float field.
        /// </summary>
        private IntVector2 cellCount;
        private IntVector2 cellCountPerPage;
        private IntVector2 maxCellCount;
        private IntVector2 halfCellCountPerPage;
        private IntVector2 halfCellCount;
        /// <summary>
        /// Cell index, as (column, row), at the centre of the shown window; Setup starts it at
        /// halfCellCountPerPage minus one.
        /// </summary>
        private IntVector2 currentCellIndex;
        private bool initialized;
        /// <summary>
        /// Set when a refresh or next-page coroutine starts and cleared by UpdateModels; while it
        /// is set, drag ends start nothing and redraws keep the scroll position.
        /// </summary>
        private bool loading;
        [HideInInspector]
        public int PageIndex = 1;
        public int MaxPageIndex = 100;
        [HideInInspector]
        public bool CanPaginate = true;
        public bool ClearOnDisabled = true;
        private DialogController parentDialogController;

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
        /// Hidden cells waiting for reuse, keyed by the hash code of the model they last showed.
        /// </summary>
        private Dictionary<int, GameObject> pool = new Dictionary<int, GameObject>();  // key=dataId
        /// <summary>
        /// Cells currently shown, keyed by their model's hash code.
        /// </summary>
        private Dictionary<int, GameObject> cells = new Dictionary<int, GameObject>(); // key=dataId
        private List<ModelBase> datasource = new List<ModelBase>();
        /// <summary>
        /// Size of the data grid as (columns, rows); it starts at zero and only SetCacheModels
        /// computes it.
        /// </summary>
        private IntVector2 datasourceCount = IntVector2.zero;
        /// <summary>
        /// Smallest change of the window centre on an axis that makes FixedUpdate rebuild the
        /// window; Setup sets it to halfCellCount minus halfCellCountPerPage.
        /// </summary>
        private IntVector2 limit;

        public OnPullToGetEvent _onPullToGetEvent;
        public OnPullToRefreshEvent _onPullToRefreshEvent;
        #endregion

        public override void Awake()
        {
            base.Awake();
            Setup();
            // Pull-to-refresh and paging are only triggered from this drag-end callback.
            DragContainer.onDragFinished = OnDragFinished;
        }

        /// <summary>
        /// セットアップ
        /// </summary>
        public void Setup()
        {
            parentDialogController = this.GetController<DialogController>();

            cellCount = new IntVector2((int)CellCount.x, (int)CellCount.y);
            cellCountPerPage = new IntVector2((int)CellCountPerPage.x, (int)CellCountPerPage.y);
            maxCellCount = new IntVector2((int)MaxCellCount.x, (int)MaxCellCount.y);
            // Integer division: a CellCountPerPage of (2, 5) gives (1, 2), and a CellCount of (4,
            // 10) gives halfCellCount (2, 5).
            halfCellCountPerPage = cellCountPerPage / 2;
            halfCellCount = cellCount / 2;
            currentCellIndex = halfCellCountPerPage - IntVector2.one;
            // Example: halfCellCount (2, 5) and halfCellCountPerPage (1, 2) give limit (1, 3).
            limit = halfCellCount - halfCellCountPerPage;
        }

        public override void OnDestroy()
        {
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
        /// Resets paging to page 1 and destroys the pooled cells, the shown cells and then every
        /// remaining child of CellContainer. It also empties the data copy and scrolls the panel
        /// back to the start. initialized stays set, so the next change does not run Init again.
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

        private void OnDisable()
        {
            // A disable that happens while the parent dialog plays its show animation leaves the
            // cells and the data in place.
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
        /// Does nothing on a null list; otherwise it redraws only when ChangeModels reports a
        /// change, taking the models in through Init the first time.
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

                // After a pull-triggered load the scroll position is kept; any other change
                // scrolls back to the start.
                if (!loading)
                {
                    DragContainer.ResetPosition();
                }

                DragContainer.UpdateScrollbars(true);
            }
            // Cleared on every call that gets a list, changed or not, so a load that returns the
            // same list still allows further pulls.
            loading = false;
        }

        private void FixedUpdate()
        {
            if (initialized)
            {
                var tmpCell = CalculateCellIndex();
                // Clamped so the window centre stays at least halfCellCountPerPage inside the data
                // grid on each axis.
                tmpCell = IntVector2.Max(tmpCell, halfCellCountPerPage);
                tmpCell = IntVector2.Min(tmpCell, datasourceCount - halfCellCountPerPage);
                IntVector2 delta = IntVector2.Abs(tmpCell - currentCellIndex);
                // Example: with limit (1, 3), no column change and a move from row 4 to row 6,
                // delta.y is 2, which is below 3, so nothing is redrawn.
                if ((delta.x == 0 || delta.x < limit.x) && (delta.y == 0 || delta.y < limit.y))
                {
                    return;
                }
                currentCellIndex = tmpCell;

                UpdateCells();
            }
        }

        private IntVector2 CalculateCellIndex()
        {
            int column, row;
            Vector3 pos = DragContainer.transform.localPosition;
            // x is negated because the panel moves opposite to the content; y grows as the content
            // scrolls down. Example: localPosition (-260, 130) with CellSize (100, 100) gives (3,
            // 1).
            column = Mathf.RoundToInt(pos.x / CellSize.x);
            row = Mathf.RoundToInt(DragContainer.transform.localPosition.y / CellSize.y);
            return new IntVector2(-column, row);
        }

        private void OnDragFinished()
        {
            var dragIndex = CalculateCellIndex();
            if (!loading)
            {
                // When MaxCellCount.x is 1 the data runs along columns and the column index is
                // tested; otherwise the row index is tested.
                if (MaxCellCount.x == 1)
                {
                    // An index below halfCellCountPerPage minus one means the grid was pulled
                    // before its first cells, which asks for a refresh.
                    if (dragIndex.x < (halfCellCountPerPage.x - 1) && null != _onPullToRefreshEvent)
                    {
                        loading = true;
                        StartCoroutine(_onPullToRefreshEvent());
                    }
                    else if (CanPaginate && dragIndex.x > (datasourceCount.x - cellCountPerPage.x) && null != _onPullToGetEvent && PageIndex < MaxPageIndex)
                    {
                        loading = true;
                        // PageIndex is advanced before the coroutine runs and never passes
                        // MaxPageIndex; Clear sets it back to 1.
                        PageIndex++;
                        StartCoroutine(_onPullToGetEvent(PageIndex));
                    }
                }
                else
                {
                    if (dragIndex.y < (halfCellCountPerPage.y - 1) && null != _onPullToRefreshEvent)
                    {
                        loading = true;
                        StartCoroutine(_onPullToRefreshEvent());
                    }
                    else if (CanPaginate && dragIndex.y > (datasourceCount.y - cellCountPerPage.y) && null != _onPullToGetEvent && PageIndex < MaxPageIndex)
                    {
                        loading = true;
                        PageIndex++;
                        StartCoroutine(_onPullToGetEvent(PageIndex));
                    }
                }
            }
        }

        private void UpdateCells()
        {
            // The window spans halfCellCount on each side of currentCellIndex, cut to the data
            // grid. Example: centre (1, 6), halfCellCount (2, 5) and a (4, 7) grid give (0, 1) to
            // (3, 6).
            var topLeft = IntVector2.Max(currentCellIndex - halfCellCount, IntVector2.zero);
            var bottomRight = IntVector2.Min(currentCellIndex + halfCellCount, datasourceCount - IntVector2.one);
            for (int row = 0; row < datasourceCount.y; row++)
            {
                for (int column = 0; column < datasourceCount.x; column++)
                {
                    // Maps a grid slot to a list index. Example: maxCellCount (4, 1), column 2 and
                    // row 3 give 2*1 + 3*4 = 14.
                    var dataIndex = (column * maxCellCount.y) + (row * maxCellCount.x);
                    if (dataIndex >= datasource.Count)
                    {
                        // Slots past the end of the list, such as the unused end of the last row,
                        // are skipped.
                        continue;
                    }
                    var data = datasource[dataIndex];
                    int dataId = data.GetHashCode();
                    var index = new IntVector2(column, row);
                    if (index.x < topLeft.x || index.y < topLeft.y || index.x > bottomRight.x || index.y > bottomRight.y)
                    {
                        if (cells.ContainsKey(dataId))
                        {
                            DespawnCell(dataId);
                        }
                    }
                    else
                    {
                        // Unlike in RefreshCells, cells that are already shown are left where they
                        // are.
                        if (!cells.ContainsKey(dataId))
                        {
                            AddCell(index, dataId, data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the same window as UpdateCells but also repositions cells that are already shown,
        /// so it is the one used after the data changes.
        /// </summary>
        private void RefreshCells()
        {
            var topLeft = IntVector2.Max(currentCellIndex - halfCellCount, IntVector2.zero);
            var bottomRight = IntVector2.Min(currentCellIndex + halfCellCount, datasourceCount - IntVector2.one);
            for (int row = 0; row < datasourceCount.y; row++)
            {
                for (int column = 0; column < datasourceCount.x; column++)
                {
                    var dataIndex = (column * maxCellCount.y) + (row * maxCellCount.x);
                    if (dataIndex >= datasource.Count)
                    {
                        continue;
                    }
                    var data = datasource[dataIndex];
                    int dataId = data.GetHashCode();
                    var index = new IntVector2(column, row);
                    if (index.x < topLeft.x || index.y < topLeft.y || index.x > bottomRight.x || index.y > bottomRight.y)
                    {
                        if (cells.ContainsKey(dataId))
                        {
                            DespawnCell(dataId);
                        }
                    }
                    else if (cells.ContainsKey(dataId))
                    {
                        UpdateCell(index, dataId);
                    }
                    else
                    {
                        AddCell(index, dataId, data);
                    }
                }
            }
        }

        private void UpdateCell(IntVector2 index, int dataId)
        {
            GameObject views = cells[dataId];
            views.transform.localPosition = GetCellPosition(index);
            views.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// A spawn that yields no ListViewBase leaves the model without a cell; otherwise the
        /// widget is filled before it is registered and placed.
        /// </summary>
        private void AddCell(IntVector2 index, int dataId, ModelBase data)
        {
            ListViewBase views = SpawnCell(dataId);
            if (null == views)
            {
                return;
            }
            views.UpdateWidget(data);
            cells.Add(dataId, views.gameObject);
            UpdateCell(index, dataId);
        }

        protected Vector3 GetCellPosition(IntVector2 index)
        {
            // Columns go right and rows go down. Example: index (2, 3) with CellSize (100, 80)
            // gives (200, -240, 0).
            return new Vector3(index.x * CellSize.x, -index.y * CellSize.y, 0);
        }

        /// <summary>
        /// Takes the pooled object last used for this model first, then the first pooled object of
        /// any model, and instantiates the prefab under CellContainer only when the pool is empty.
        /// The chosen entry is removed from the pool under its own key, and the object is activated
        /// again.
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
            // Hidden cells stay under CellContainer and are destroyed only by Clear or OnDestroy.
            go.SetActive(false);
            pool.Add(dataId, go);
        }

        /// <summary>
        /// UpdateModels calls this once, before the first redraw; overrides can change how the
        /// models are taken in.
        /// </summary>
        protected virtual void Init(IList models)
        {
            datasource = CopyModels(models);
        }

        private void SetCacheModels(IList models)
        {
            datasource = CopyModels(models);
            if (MaxCellCount.x == 1)
            {
                // Example: 25 models with maxCellCount (1, 4) give (7, 4); with maxCellCount (4,
                // 1) the other branch gives (4, 7).
                datasourceCount = new IntVector2(Mathf.CeilToInt((float)datasource.Count / (float)maxCellCount.y), maxCellCount.y);
            }
            else
            {
                datasourceCount = new IntVector2(maxCellCount.x, Mathf.CeilToInt((float)datasource.Count / (float)maxCellCount.x));
            }
        }

        private List<ModelBase> CopyModels(IList models)
        {
            // Copies into a typed array, so each element must be a ModelBase or the copy throws;
            // the caller's list itself is not kept.
            var concreteModels = new ModelBase[models.Count];
            models.CopyTo(concreteModels, 0);
            return new List<ModelBase>(concreteModels);
        }
    }
}
