/*
 * Feeds the pooled list view from an IPaginator found at BindPath. Each view update initialises
 * the paginator with the current page and the page size and passes its list to UpdateModels. Awake
 * routes the base view's pull events to coroutines, and a next-page pull waits for onLoadList,
 * redraws and then updates CanPaginate.
 */
namespace App.View.Common.Bind
{
    using System.Collections;
    using Util;

    public class BindPoolPaginatorView : BindPoolListView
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
            // A page holds as many models as the list keeps cells for.
            perpage = CellCount;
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
            // Without a loader, or past LastPage, pagination is switched off.
            if (null != onLoadList && page <= paginator.LastPage())
            {
                yield return StartCoroutine(onLoadList(page, perpage));
                UpdateView();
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
