/*
 * Loads the floor's tables, runs sales and sale settlement, reloads tables, and adds or upgrades
 * tables through the floor endpoints. Each coroutine stores its parsed reply in a field that a
 * matching property exposes, so callers read the result after the coroutine ends. Both sale
 * requests ask the kitchen controller to check help history when the reply reports has_help.
 * Settlement splits its reply into a quest message and a plain sale record.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.Common.Rms;
using App.Model.Floor;

namespace App.Service
{
    public class FloorService : ServiceBase
    {
        protected SaleResponse saleResponse;
        protected RMSResponse settlementResponse;
        protected SaleResponse settlmentSaleResponse;
        public class FloorResponse
        {
            public Tables tables;
        }
        /// <summary>
        /// A public field set by RequestLoad, which becomes null when the reply cannot be parsed.
        /// </summary>
        public FloorResponse loadResponse;

        protected ResponseEmptyTable emptyTables;

        protected FloorLevelupResult levelupResult;

        protected FloorExpandResult expandResult;

        public SaleResponse SaleResponse
        {
            get { return saleResponse; }
        }
        public RMSResponse SettlementResponse
        {
            get { return settlementResponse; }
        }

        public ResponseEmptyTable EmptyTables
        {
            get { return emptyTables; }
        }

        public FloorLevelupResult LevelupResult
        {
            get { return levelupResult; }
        }

        public FloorExpandResult ExpandResult
        {
            get { return expandResult; }
        }

        public SaleResponse SettlmentSaleResponse
        {
            get { return settlmentSaleResponse; }
        }

        public IEnumerator RequestLoad(string uid = null)
        {
            string url = ServerConfig.floorLoadUrl;
            // With no uid the load URL is sent bare; otherwise the uid is added as the only query
            // parameter.
            if (uid != null) url += "?uid=" + uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            FloorResponse response = client.GetResult<FloorResponse>();
            loadResponse = (response == null) ? null : response;

        }

        public IEnumerator RequestSale()
        {
            string url = ServerConfig.floorSaleUrl;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            var response = client.GetResult<SaleResponse>();
            if (response != null)
            {
                this.saleResponse = response;
                // Help history is checked only on a parsed reply, and a null reply clears
                // saleResponse without that call.
                if (response.has_help)
                {
                    App.Controller.Kitchen.KitchenController.RequestHelpHistoryCheck();
                }
            }
            else
            {
                this.saleResponse = null;
            }
        }

        /// <summary>
        /// Extends SaleResponse with the quest outcome, read from the JSON keys clear and
        /// quest_message.
        /// </summary>
        public class FloorSettlementResponse : SaleResponse
        {
            [JsonFx.JsonName("clear")]
            public bool questClear { get; protected set; }
            [JsonFx.JsonName("quest_message")]
            public RMSResponse questMessage { get; protected set; }
        }

        public IEnumerator RequestSaleSettlement(int saleCount)
        {
            string url = ServerConfig.floorSaleSettlementUrl + "?sale_cnt=" + saleCount.ToString();
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            FloorSettlementResponse response = client.GetResult<FloorSettlementResponse>();
            // The quest message is kept only when the quest is cleared, so a reply with clear
            // false, or no reply at all, leaves settlementResponse null.
            settlementResponse = (response == null || !response.questClear) ? null : response.questMessage;
            // Reset first, so a failed call never leaves the previous settlement's sale record
            // visible.
            this.settlmentSaleResponse = null;
            if (response != null)
            {
                // The new SaleResponse receives just events, first_view and sales, so the quest
                // fields are not carried into SettlmentSaleResponse.
                this.settlmentSaleResponse = new SaleResponse();
                this.settlmentSaleResponse.events = response.events;
                this.settlmentSaleResponse.first_view = response.first_view;
                this.settlmentSaleResponse.sales = response.sales;
                if (response.has_help)
                {
                    App.Controller.Kitchen.KitchenController.RequestHelpHistoryCheck();
                }
            }
        } 

        public class ResponseEmptyTable
        {
            public Table[] tables;
        }
        public IEnumerator RequestLoadTables()
        {
            string url = ServerConfig.ServerApiUrl + "/floor/reloadtable";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseEmptyTable response = client.GetResult<ResponseEmptyTable>();
            emptyTables = (response == null) ? null : response;
        }

        public IEnumerator RequestAddtable()
        {
            string url = ServerConfig.floorAddTableUrl;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            var response = client.GetResult<FloorExpandResult>();
            // Unlike the other requests, a failed reply gives an empty FloorExpandResult instead
            // of null, so ExpandResult is never null after this runs.
            this.expandResult = (response == null) ? new FloorExpandResult() : response;
        }

        public IEnumerator RequestUpgrade(int table_id)
        {
            // table_id is the only parameter, and a null reply sets levelupResult to null.
            string url = ServerConfig.floorUpgradeUrl + "?" + "table_id=" + table_id;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            var response = client.GetResult<FloorLevelupResult>();
            levelupResult = (response == null) ? null : response; 
        }
    }
}
