/*
 * Client side of the icebox endpoints. Each public coroutine builds a URL under
 * ServerConfig.ServerApiUrl, runs it through HttpClient, parses the reply into one of the nested
 * Response classes, and on success copies fields into this service or into shared user state. A
 * null parse ends the coroutine quietly, and a positive error field calls onError instead. Most
 * calls refresh list. serveTable holds the table from the last serve, and kitchenService must be
 * assigned before RequestStore, which writes store results into its serveResultDict keyed by stove
 * id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    namespace Service
    {
        public class IceBoxService : ServiceBase
        {
            /// <summary>
            /// Created up front so that master itself is not null before RequestGetMaster fills its
            /// items.
            /// </summary>
            public Model.IceBox.MasterList master = new Model.IceBox.MasterList();
            /// <summary>
            /// Holds the current icebox contents, replaced by the list, store, serve and level-up
            /// replies; it is null until one of them succeeds.
            /// </summary>
            public Model.IceBox.ItemList list;

            /// <summary>
            /// Must be set by the owner before RequestStore runs, since that method reads and
            /// writes its serveResultDict.
            /// </summary>
            public KitchenService kitchenService;
            public Model.Floor.Table serveTable;

            private const int ERROR_DONT_REACH_UNLOCK = 120001;//アンロックレベルに到達していません
            private const int ERROR_MAX_LEVEL = 120002;// 最大レベルです
            private const int ERROR_UNREACH_LEVEL = 120003;// 経験値が足りません
            private const int ERROR_NOT_ENOUGH_DIA = 120004;// ダイヤがたりません
            private const int ERROR_NOT_ENOUGH_BOX = 120005;// 箱に空きがありません
            private const int ERROR_NOT_ENOUGH_ITEM = 120010;// アイテムが足りません
            private const int ERROR_NOT_ENOUGH_TABLE = 120011;// 料理客が不足しています

            #region API Request Methods

            public IEnumerator RequestGetMaster()
            {
                // The queue entry marks a call in progress for AppInitialize while the master
                // loads. It is dequeued once the call returns, whether or not the call succeeded.
                AppInitialize.apiWaitQueue.Enqueue("1");

                string url = ServerConfig.ServerApiUrl + "/icebox/getMaster";
                var client = new HttpClient();
                yield return client.Execute(url);

                AppInitialize.apiWaitQueue.Dequeue();

                var response = client.GetResult<ResponseMaster>();
                // A failed or unparsable reply leaves master.items as it was.
                if (response == null)
                {
                    yield break;
                }

                master.items = response.result;

            }
            public IEnumerator RequestGetList(Action onError = null)
            {
                string url = ServerConfig.ServerApiUrl + "/icebox/list";
                var client = new HttpClient();
                yield return client.Execute(url);

                var response = client.GetResult<ResponseList>();
                if (response == null)
                {
                    yield break;
                }

                // Failures are reported in the body's error field; any positive value calls
                // onError and leaves list unchanged.
                if (response.error > 0)
                {
                    if (onError != null)
                    {
                        onError();
                    }
                    yield break;
                }

                list = response.icebox;
            }

            // 提供するためのセットアップを提供する
            public IEnumerator RequestStore(int stove_id, Action onError = null)
            {
                // The stove id goes into the query string; for example, stove 3 gives
                // ".../icebox/store?stove_id=3".
                string url = ServerConfig.ServerApiUrl + "/icebox/store?stove_id=" + stove_id;
                var client = new HttpClient();
                yield return client.Execute(url);

                var response = client.GetResult<ResponseStore>();
                // When the call fails, this stove's entry is dropped from serveResultDict so no
                // stale serve result stays; a body error keeps the entry.
                if (response == null)
                {
                    // error
                    kitchenService.serveResultDict.Remove(stove_id);
                    yield break;
                }

                if (response.error > 0)
                {
                    if (onError != null)
                    {
                        onError();
                    }
                    yield break;
                }

                if (response != null)
                {
                    // The entry is overwritten or added, so the lookup below always sees the fresh
                    // result. The chef exp from it becomes the user's exp, and TryLevelUp then
                    // checks for a level gain.
                    if (kitchenService.serveResultDict.ContainsKey(stove_id))
                    {
                        kitchenService.serveResultDict[stove_id] = response.result;
                    }
                    else
                    {
                        kitchenService.serveResultDict.Add(stove_id, response.result);
                    }
                    Global.UserService.OwnUser.exp = kitchenService.serveResultDict[stove_id].current_chef_exp;
                    Global.UserService.OwnUser.TryLevelup();

                }
                // Unlike RequestServe, this stores response.icebox even when it is null.
                list = response.icebox;

            }

            // 提供シミュレーション (DBに記録せず、結果だけ取る)
            public IEnumerator RequestServeSimulate(int food_id, int rate, int feature_rate, int num, Action onError = null)
            {
                // Runs RequestServe with is_simulate true and waits for it, so "serveSimulate" is
                // called and the user's tables are left untouched.
                yield return SyGlobal.BeginCoroutine(RequestServe(food_id, rate, feature_rate, num, onError, true), false);
            }

            // 提供 (DBにも記録)
            public IEnumerator RequestServe(int food_id, int rate, int feature_rate, int num, Action onError = null, bool is_simulate = false)
            {
                // レジに提供が立っていることが前提

                // エラー時等を考慮してキャッシュはなしにしておく
                this.serveTable = null;

                // For example, a real serve with food 5, rate 100, feature_rate 0 and num 2 gives
                // ".../icebox/serve?food_id=5&rate=100&feature_rate=0&num=2".
                string action = !is_simulate ? "serve" : "serveSimulate";
                string url = string.Format(ServerConfig.ServerApiUrl + "/icebox/" + action + "?food_id={0}&rate={1}&feature_rate={2}&num={3}"
                    , food_id
                    , rate
                    , feature_rate
                    , num
                );
                var client = new HttpClient();
                yield return client.Execute(url);

                var response = client.GetResult<ResponseServe>();
                if (response == null)
                {
                    this.serveTable = null;
                    yield break;
                }

                if (response.error > 0)
                {
                    if (onError != null)
                    {
                        onError();
                    }
                    yield break;
                }

                // serveTable is set for simulated and real serves alike, so callers read the
                // simulated outcome from it.
                this.serveTable = response.table;

                // レストラン画面の適宜更新が必要なもの
                if (response.icebox != null)
                {
                    list = response.icebox;
                }

                if (!is_simulate)
                {
                    // Only a real serve writes back. table_id is treated as one-based, so table 1
                    // replaces tables[0].
                    Global.UserService.OwnUser.tables[serveTable.table_id - 1].Replace(serveTable);
                }
            }


            public IEnumerator RequestTryLevelUp(Action onError = null)
            {
                string url = ServerConfig.ServerApiUrl + "/icebox/tryLevelUp";
                var client = new HttpClient();
                yield return client.Execute(url);

                var response = client.GetResult<ResponseLevelUp>();
                if (response == null)
                {
                    yield break;
                }

                if (response.error > 0)
                {
                    if (onError != null)
                    {
                        onError();
                    }
                    yield break;
                }

                // The user's peco comes straight from the reply. The ticket count is updated only
                // when the reply names a ticket, that is, when ticket_id is positive.
                list = response.icebox;
                Global.UserService.OwnUser.peco = response.peco;
                if (response.ticket_id > 0)
                {
                    Global.UserConsumeService.SetUserConsumeNum(response.ticket_id, response.ticket_num);
                }
            }

            #endregion API Request Methods


            #region Protected Helper Classes

            protected class ResponseMaster
            {
                public List<Model.IceBox.MasterItem> result;
            }

            protected class ResponseList
            {
                public Model.IceBox.ItemList icebox;
                public int error;
            }

            protected class ResponseStore
            {
                public Model.IceBox.ItemList icebox;
                public Model.Kitchen.ServeResult result;
                public int error;
            }

            protected class ResponseServe
            {
                public Model.IceBox.ItemList icebox;
                public Model.Floor.Table table;
                public int error;
            }

            protected class ResponseLevelUp
            {
                public Model.IceBox.ItemList icebox;
                public int peco;
                public int ticket_id;
                public int ticket_num;
                public int error;
            }

            #endregion Protected Helper Class
        }
    }
}
