/*
 * Fetches debug search lists of avatar or interior box items from the server and keeps the latest
 * result in a shared items field, read through Items. Each of the three request coroutines builds
 * a query on the debug search URL and waits for the HTTP call. It then parses the body into the
 * response shape that matches the keyword. Callers must run a coroutine to completion before
 * reading Items, because items is only set after the yield returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.ItemBox;
using App.Model.Interior;

namespace App.Service
{
    public class DebugPanelService : ServiceBase
    {
        public const string AVATAR_KEY = "avatarlist";
        public const string INTERIOR_KEY = "interiorlist";
        /// <summary>
        /// Overwritten by whichever request finishes last, and it keeps its earlier value when the
        /// keyword matches neither constant.
        /// </summary>
        protected IBoxItem[] items;

        public IBoxItem[] Items
        {
            get{ return items; }
        }

        /// <summary>
        /// The two response shapes differ only in their JSON field name, so the keyword decides
        /// which one parses the body.
        /// </summary>
        protected class ResponseAvatar
        {
            public IBoxItem[] avatars;
        }
        protected class ResponseInterior
        {
            public IBoxItem[] interiors;
        }
        /**
   * 日付からリストを取得
   */
        public IEnumerator RequestListByDate(string keyword, string fromDate, string endDate)
        {
            HttpClient client = new HttpClient();
            // The dates are concatenated exactly as passed, so callers must supply them already
            // formatted for the query string.
            string url = ServerConfig.debugSearchURL + keyword + "?" + "start=" + fromDate + "&end=" + endDate;
            yield return client.Execute(url);

            switch (keyword)
            {
                case AVATAR_KEY:
                    var avatarResponse = client.GetResult<ResponseAvatar>();
                    items = avatarResponse.avatars;
                    break;
                case INTERIOR_KEY:
                    var interiorResponse = client.GetResult<ResponseInterior>();
                    items = interiorResponse.interiors;
                    break;
            }
        }
        /**
   * IDからリストを取得
   */
        public IEnumerator RequestListByID(string keyword, string id)
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.debugSearchURL + keyword + "?" + "item_id=" + id;
            yield return client.Execute(url);

            switch (keyword)
            {
                case AVATAR_KEY:
                    var avatarResponse = client.GetResult<ResponseAvatar>();
                    items = avatarResponse.avatars;
                    break;
                case INTERIOR_KEY:
                    var interiorResponse = client.GetResult<ResponseInterior>();
                    items = interiorResponse.interiors;
                    break;
            }
        }

        /**
   * キャラ用リストを取得
   */
        public IEnumerator RequestCharaList(string keyword, string id)
        {
            HttpClient client = new HttpClient();
            // Builds the same item_id query as RequestListByID, so the two methods reach the
            // server with identical URLs for the same arguments.
            string url = ServerConfig.debugSearchURL + keyword + "?" + "item_id=" + id;
            yield return client.Execute(url);

            switch (keyword)
            {
                case AVATAR_KEY:
                    var avatarResponse = client.GetResult<ResponseAvatar>();
                    items = avatarResponse.avatars;
                    break;
                case INTERIOR_KEY:
                    var interiorResponse = client.GetResult<ResponseInterior>();
                    items = interiorResponse.interiors;
                    break;
            }
        }
    }
}
