/*
 * Drives the grid pool view from an IPaginator found at BindPath. Each view update initialises the
 * paginator with the current page and the page size, then passes its list to UpdateModels. The
 * pull events of the base grid go to coroutines that load a page through onLoadList and then
 * redraw.
 */
namespace App.View.Common.Bind
{
    using System.Collections;
    using Util;

    public class BindPoolGridPaginatorView : BindPoolGridView
    {
        public OnLoadList onLoadList = null;
        protected IPaginator paginator = null;

        public delegate IEnumerator OnLoadList(int page, int perpage);

        public int perpage
        {
            get;
            private set;
        }

        public override void Awake()
        {
            base.Awake();
            // One page fills the whole cell grid, so a CellCount of (3, 4) gives perpage 12.
            perpage = (int)(CellCount.x * CellCount.y);
            _onPullToGetEvent = new OnPullToGetEvent(_OnPullToGetEvent);
            _onPullToRefreshEvent = new OnPullToRefreshEvent(_OnPullToRefreshEvent);
        }

        public override void UpdateView()
        {
            IPaginator paginator = Get(BindPath) as IPaginator;
            if (paginator == null)
            {
                return;
            }

            if (this.paginator == null || this.paginator != paginator)
            {
                this.paginator = paginator;
            }

            paginator.Init(PageIndex, perpage);
            UpdateModels(paginator.GetList());
        }

        protected virtual IEnumerator _OnPullToGetEvent(int page)
        {
            if (null != onLoadList && page <= paginator.LastPage())
            {
                yield return StartCoroutine(onLoadList(page, perpage));
                UpdateView();
                // Pagination stops once the paginator reports its last page.
                CanPaginate = !paginator.IsLast();
            }
            else
            {
                CanPaginate = false;
            }
        }

        private IEnumerator _OnPullToRefreshEvent()
        {
            UpdateView();
            yield return 0;
        }
    }
}
