/*
 * Handles the present box. Listing merges pages into one lazily created Paginator. Taking one
 * present and taking all share TakeRoutine: it copies the returned peco, exp and diamond onto the
 * own user, tries a level up, replaces a returned table, and records had, feature_rewards and
 * error_message for callers to read once the coroutine ends. PresentGive and PresentHistory only
 * send their requests and do not read a response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model.Myrstn;
using App.Util;
using App.Model.Feature;
using App.Model;
using Sy;
using App.Model.Floor;

/// <summary>
/// My present service.
/// 『はつもの本舗 >　プレゼント受信』
/// </summary>
namespace App.Service
{
    public class MyPresentService : ServiceBase
    {
        public const string TYPE_NO_ACCEPT = "noaccept";
        public const string TYPE_ACCEPTED = "accepted";
        public const string TYPE_SEND = "send";
        public const string ERROR_TYPE_RECEIVE_FAIL_FOOD = "1";
        /// <summary>
        /// Default page for RequestPresentPaginator.
        /// </summary>
        private const int DEFAULT_PAGE = 1;
        private const int DEFAULT_COUNT = 20;

        /// <summary>
        /// プレゼントリスト
        /// </summary>
        /// <value>The present paginator.</value>
        public Paginator<PresentBox> presentPaginator { get; private set; }

        /// <summary>
        /// 一括受け取るに自分が受け取ったアイテム
        /// </summary>
        /// <value>The present received list.</value>
        public List<PresentReceived> presentReceivedList { get; private set; }

        public List<FeatureReward> featureRewards { get; private set; }

        /// <summary>
        /// Set by TakeRoutine and reset to false when a take request fails.
        /// </summary>
        public bool hadItem { get; private set; }

        public string errorMessage { get; private set; }

        /// <summary>
        /// Set only by RequestTakeAll, and only when its response is not null.
        /// </summary>
        public int receivedCount { get; private set; }

        public MyPresentService()
        {
            
        }

        /// <summary>
        /// True only when the last take returned a non-empty error_message; a failed request clears
        /// the message, so this returns false afterwards.
        /// </summary>
        public bool IsReceiveError() 
        {
            return string.IsNullOrEmpty(errorMessage) == false;
        }

        /// <summary>
        /// presentpaginator取得
        /// </summary>
        /// <returns>The present paginator.</returns>
        /// <param name="page">Page.</param>
        /// <param name="count">Count.</param>
        /// <param name="type">Type.</param>
        public IEnumerator RequestPresentPaginator(int page = DEFAULT_PAGE, int count = 10, string type = null)
        {
            // Note the count default here is 10.
            var url = ServerConfig.ServerApiUrl + string.Format("/present/list?page={0}&count={1}", page, count);

            if (type != null)
            {
                url += string.Format("&type={0}", type);
            }

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseList>();

            // Created once and kept across calls, so each page's presents are added into the same
            // paginator.
            if (presentPaginator == null)
            {
                presentPaginator = new Paginator<PresentBox>();
            }

            // A failed request sets total to 0 but leaves the presents already added in place.
            presentPaginator.total = response == null ? 0 : response.total;

            if (response != null)
            {
                // For each incoming present, passes a factory that builds a predicate matching
                // entries with the same id, which AddList receives alongside the new list.
                presentPaginator.AddList(response.list,
                    (present) => {
                        return o => o.id == present.id;
                    }
                );
            }
        }

        /// <summary>
        /// プレゼントを受け取る。
        /// </summary>
        /// <param name="id">Identifier.</param>
        public IEnumerator RequestTake(int id)
        {
            // Requests an own-user reload before the take, even if the take later fails.
            Global.UserService.ReloadOwnUser = true;

            var url = ServerConfig.presentTake + "?present_id=" + id;

            // Runs TakeRoutine with ResponseReceived as the result type and waits for it to
            // finish.
            yield return SyGlobal.BeginCoroutine(TakeRoutine<ResponseReceived>(url), false);
        }

        /// <summary>
        /// プレゼントを一括受け取る。
        /// </summary>
		public IEnumerator RequestTakeAll()
		{

			Global.UserService.ReloadOwnUser = true;

			var url = ServerConfig.presentTakeAll;

            // The callback runs only on a non-null response, so on failure presentReceivedList and
            // receivedCount keep their previous values.
            yield return SyGlobal.BeginCoroutine(TakeRoutine<ResponseReceivedList>(url, (response) =>
            {
                presentReceivedList = response.list;
                receivedCount = response.received_count;
            }), false);
        }

        /// <summary>
        /// The constraint lets both the single and the bulk response share the same user updates; T
        /// chooses which type the body is read into.
        /// </summary>
        protected IEnumerator TakeRoutine<T>(string url, Action<T> callback = null)
            where T : ResponseReceived
        {
            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<T>();

            if (response != null)
            {
                Global.UserService.OwnUser.peco = response.peco;
                Global.UserService.OwnUser.exp = response.exp;
                Global.UserService.OwnUser.diamond = response.diamond;
                // Runs after exp is replaced with the server total, so a level up reflects the new
                // value.
                Global.UserService.OwnUser.TryLevelup();
                if(response.table != null) {
                    // table_id is 1-based, so table_id 1 replaces tables[0].
                    var idx = response.table.table_id - 1;
                    Global.UserService.OwnUser.tables[idx] = response.table;
                }

                hadItem = response.had;

                featureRewards = response.feature_rewards;

                // Kept even on a non-null response, because a successful call can still carry an
                // error message.
                errorMessage = response.error_message;

                if (callback != null)
                {
                    callback(response);
                }
            }
            else 
            {
                // A failed request clears these results so stale values are not read;
                // presentReceivedList is not cleared here.
                hadItem = false;
                featureRewards = null;
                errorMessage = null;
            }


        }


        /// <summary>
        /// プレゼントを送る。
        /// </summary>
        /// <param name="present_to">Present_to.</param>
        /// <param name="item_id">Item_id.</param>
        /// <param name="type">Type.</param>
        /// <param name="count">Count.</param>
        public IEnumerator PresentGive(string present_to, string item_id, string type, string count = "1")
        {
            var url = ServerConfig.ServerApiUrl + "/present/give?present_to=" + present_to + "&item_id=" + item_id + "&type=" + type + "&count=" + count;

            HttpClient client = new HttpClient();
            // The response is not read; callers can only wait for the request to finish.
            yield return client.Execute(url);
        }

        /// <summary>
        /// プレゼント送信履歴。
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="page">Page.</param>
        /// <param name="count">Count.</param>
        public IEnumerator PresentHistory(string type, int page, int count)
        {
            var url = ServerConfig.ServerApiUrl + "/present/history?type=" + type + "&page=" + page + "&count=" + count;

            HttpClient client = new HttpClient();
            // The response is not read; callers can only wait for the request to finish.
            yield return client.Execute(url);
        }

        protected class ResponseList
        {
            public int total;

            public List<PresentBox> list;
        }

        protected class ResponseReceived
        {
            /// <summary>
            /// ぺこ数。
            /// </summary>
            /// <value>The peco.</value>
            public int peco;

            /// <summary>
            /// 経験値。
            /// </summary>
            /// <value>The exp.</value>
            public int exp;

            /// <summary>
            /// デジあや石
            /// </summary>
            /// <value>The diamond.</value>
            public int diamond;

            /// <summary>
            /// 手に入れたアイテムフラグ。
            /// </summary>
            /// <value>If true, item_gift or interior_gift user.<br /> If false, item_gift or interior_gift max.</value>
            public bool had;

            /// <summary>
            /// ミッション達成報酬情報。
            /// </summary>
            /// <value>The mission rewards. If null, Mission not has achieved</value>
            public List<FeatureReward> feature_rewards;

            /// <summary>
            /// Gets or sets the table.
            /// </summary>
            /// <value>The table.</value>
            public Table table;

            /// <summary>
            /// エラーメッセージ。
            /// </summary>
            public string error_message;
        }

        /// <summary>
        /// Extends ResponseReceived so TakeRoutine applies the same currency, exp and table fields
        /// to bulk takes.
        /// </summary>
        protected class ResponseReceivedList : ResponseReceived
        {
			public List<PresentReceived> list;

            public int received_count;
        }

    }
}
