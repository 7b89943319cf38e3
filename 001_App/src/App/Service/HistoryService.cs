/*
 * Loads four history lists (help, eat, present and thanks) page by page into separate paginators.
 * Each request builds a page-and-count query, waits on HttpClient, and creates its paginator on
 * first use. When a response parses, it sets the total and adds the page, passing a predicate that
 * matches entries by History.id.
 */
namespace App.Service
{
    using App.Model;
    using App.Util;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Util;

    public class HistoryService : ServiceBase
    {
        /// <summary>
        /// Each paginator is null until its first request and is never reset here, so pages from
        /// later calls go into the same object.
        /// </summary>
        public Paginator<History> helpPaginator { get; private set; }
        public Paginator<History> eatPaginator { get; private set; }
        public Paginator<History> presentPaginator { get; private set; }
        public Paginator<History> thanksPaginator { get; private set; }

        public int total;

        public IEnumerator RequestHelp(int page, int perpage, string order)
        {
            // Page 2, perpage 20 and order o give "?page=2&count=20&order=o"; order is appended
            // exactly as given.
            string url = ServerConfig.historyHelp + "?page=" + page + "&count=" + perpage.ToString() + "&order=" + order;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseHistoryList response = client.GetResult<ResponseHistoryList>();
            if (this.helpPaginator == null)
            {
                this.helpPaginator = new Paginator<History>();
            }

            // On a failed request the paginator exists but keeps its earlier total and pages.
            if (response != null)
            {
                this.helpPaginator.total = response.total;
                // AddList receives, for each incoming History, a predicate that matches an entry
                // with the same id.
                this.helpPaginator.AddList(response.list, history => new Predicate<History>(o => o.id == history.id));
            }
        }

        public IEnumerator RequestEat(int page, int perpage, string order)
        {
            string url = ServerConfig.historyEat + "?page=" + page + "&count=" + perpage.ToString() + "&order=" + order;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseHistoryList response = client.GetResult<ResponseHistoryList>();
            if (this.eatPaginator == null)
            {
                this.eatPaginator = new Paginator<History>();
            }

            if (response != null)
            {
                this.eatPaginator.total = response.total;
                this.eatPaginator.AddList(response.list, history => new Predicate<History>(o => o.id == history.id));
            }
        }

        public IEnumerator RequestPresent(int page, int perpage, string order)
        {
            string url = ServerConfig.historyPresent + "?page=" + page + "&count=" + perpage.ToString() + "&order=" + order;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseHistoryList response = client.GetResult<ResponseHistoryList>();
            if (this.presentPaginator == null)
            {
                this.presentPaginator = new Paginator<History>();
            }

            if (response != null)
            {
                this.presentPaginator.total = response.total;
                this.presentPaginator.AddList(response.list, history => new Predicate<History>(o => o.id == history.id));
            }
        }

        /// <summary>
        /// Unlike the other three history requests, this one sends no order parameter.
        /// </summary>
        public IEnumerator RequestThanks(int page, int perpage)
        {
            string url = ServerConfig.historyThanks + string.Format("?page={0}&count={1}", page, perpage);
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseHistoryList response = client.GetResult<ResponseHistoryList>();
            if (thanksPaginator == null)
            {
                thanksPaginator = new Paginator<History>();
            }

            if (response != null)
            {
                thanksPaginator.total = response.total;
                thanksPaginator.AddList(response.list, history => new Predicate<History>(o => o.id == history.id));
            }
        }

        /// <summary>
        /// total is copied to the paginator's total, and list holds the entries of one page.
        /// </summary>
        protected class ResponseHistoryList
        {
            public int total;
            public List<History> list;
        }

    }
}
