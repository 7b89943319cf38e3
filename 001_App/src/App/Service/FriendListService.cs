/*
 * Wraps the friend endpoints of the game server as Unity coroutines, which callers must drive
 * (yield on or start) before reading results off the instance. List-style requests build a query
 * string and wait on HttpClient.Execute. They then parse the body with GetResult and either feed
 * the page into a per-category Paginator or replace a plain list. Action requests instead copy
 * has_error and message through SetResponse. Most friend-changing calls first raise
 * Global.UserService.ReloadOwnUser, and the Facebook bulk calls also flip
 * OwnUser.is_connected_facebook. All results live in instance fields, so two overlapping calls of
 * the same kind write into the same state.
 */
namespace App.Service
{
    using App.Model.FriendList;
    using App.Util;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;
    using UnityEngine;

    public class FriendListService : ServiceBase
    {
        /// <summary>
        /// Passed as the via argument of RequestFriendRequest, where it becomes "&amp;via=ranking"
        /// in the URL.
        /// </summary>
        public const string VIA_RANKING = "ranking";
        /// <summary>
        /// Static shared instance; nothing here stops other instances from being made, and each
        /// instance keeps its own paginators and lists.
        /// </summary>
        public static FriendListService Instance = new FriendListService();
        /// <summary>
        /// Set by RequestFriendBulkaccept to the server's accept_count, or to 0 when no response
        /// was parsed.
        /// </summary>
        public int acceptCount { get; private set; }
        protected FriendUser users;
        /// <summary>
        /// Replaced by each RequestFriendGetStatus call, and becomes null when that response cannot
        /// be parsed.
        /// </summary>
        public FriendStatusResponse statusResponse;
        /// <summary>
        /// The paginators start null and are created by the first matching request; later pages go
        /// into the same object, which nothing here clears.
        /// </summary>
        public Paginator<Friend> friendPaginator { get; private set; }
        public Paginator<Friend> requestingPaginator { get; private set; }
        public Paginator<Friend> waitingPaginator { get; private set; }
        public Paginator<Friend> searchPaginator { get; private set; }
        public Paginator<Friend> facebookPaginator { get; private set; }
        public List<Friend> searchUidsList { get; private set; }
        public List<Friend> recommendList { get; private set; }
        public FriendUser FriendUser { get { return this.users; } }
        /// <summary>
        /// has_error and message are written only by SetResponse, and only when a response parses,
        /// so after a failed call they still hold the previous call's values.
        /// </summary>
        public bool has_error { get; private set; }
        public string message { get; private set; }
        public int MoreEatUid { get; private set; }

        /// <summary>
        /// Enum arguments are sent as their integer values. The defaults give
        /// "?page=1&amp;count=10&amp;sort=0&amp;order=0&amp;filter=0", while SortType.Level with
        /// OrderType.Asc gives sort=2 and order=1.
        /// </summary>
        public IEnumerator RequestFriendList(int page = 1, int count = 10, SortType sortType = SortType.Join, OrderType orderType = OrderType.Desc, FilterType filterType = FilterType.None)
        {
            StringBuilder url = new StringBuilder();
            url.Append(ServerConfig.friendListUrl);
            url.Append("?page=");
            url.Append(page);
            url.Append("&count=");
            url.Append(count);
            url.Append("&sort=");
            url.Append((int)sortType);
            url.Append("&order=");
            url.Append((int)orderType);
            url.Append("&filter=");
            url.Append((int)filterType);
            HttpClient client = new HttpClient();
            // Yielding the Execute coroutine suspends this method until the HTTP call ends, so
            // GetResult on the next line reads a finished response.
            yield return client.Execute(url.ToString(), null);
            ResponseList response = client.GetResult<ResponseList>();
            // The paginator is created even when the request fails, so friendPaginator is non-null
            // after the first call whatever its outcome.
            if (this.friendPaginator == null)
            {
                this.friendPaginator = new Paginator<Friend>();
            }
            // A null response leaves total and the pages already loaded as they were.
            if (response != null)
            {
                this.friendPaginator.total = response.total;
                // AddList receives, for each incoming Friend, a predicate that matches an entry
                // with the same uid, giving the paginator a way to match entries by uid rather
                // than by reference.
                this.friendPaginator.AddList(response.list, friend => new Predicate<Friend>(o => o.uid == friend.uid));
            }
        }

        public IEnumerator RequestFriendSearch(string nickname, int page = 1, int count = 10)
        {
            // The nickname is URL-escaped before it is added to the query string.
            string url = ServerConfig.friendSearchUrl + "?nickname=" + Uri.EscapeDataString(nickname ?? string.Empty) + "&page=" + page + "&count=" + count;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseList response = client.GetResult<ResponseList>();
            if (this.searchPaginator == null)
            {
                this.searchPaginator = new Paginator<Friend>();
            }
            if (response != null)
            {
                this.searchPaginator.total = response.total;
                this.searchPaginator.AddList(response.list, friend => new Predicate<Friend>(o => o.uid == friend.uid));
            }
        }

        public IEnumerator RequestFriendSearchUids(List<string> uids)
        {
            // uids must not be null, since ToArray would throw. An empty list sends "?uids=", and
            // ["12","34"] sends "?uids=12,34".
            string url = ServerConfig.friendSearchUidsUrl + "?uids=" + string.Join(",", uids.ToArray());
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseList response = client.GetResult<ResponseList>();
            if (this.searchUidsList == null)
            {
                this.searchUidsList = new List<Friend>();
            }
            if (response != null)
            {
                // The list is replaced rather than merged, and a failed request leaves an empty
                // list instead of null.
                this.searchUidsList = response.list;
            }
            else
            {
                this.searchUidsList = new List<Friend>();
            }
        }

        public IEnumerator RequestFriendRequesting(int page, int count)
        {
            string url = ServerConfig.friendRequestingUrl + "?page=" + page + "&count=" + count;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseList response = client.GetResult<ResponseList>();
            if (this.requestingPaginator == null)
            {
                this.requestingPaginator = new Paginator<Friend>();
            }
            if (response != null)
            {
                this.requestingPaginator.total = response.total;
                this.requestingPaginator.AddList(response.list, friend => new Predicate<Friend>(o => o.uid == friend.uid));
            }
        }

        public IEnumerator RequestFriendWaitMe(int page, int count)
        {
            string url = ServerConfig.friendWaitMeUrl + "?page=" + page + "&count=" + count;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseList response = client.GetResult<ResponseList>();
            if (this.waitingPaginator == null)
            {
                this.waitingPaginator = new Paginator<Friend>();
            }
            if (response != null)
            {
                this.waitingPaginator.total = response.total;
                this.waitingPaginator.AddList(response.list, friend => new Predicate<Friend>(o => o.uid == friend.uid));
            }
        }

        public IEnumerator RequestFriendRecommend(int page, int count)
        {
            string url = ServerConfig.friendRecommendUrl + string.Format("?page={0}&count={1}", page, count);
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseList response = client.GetResult<ResponseList>();
            // Recommendations are not paged locally: each call replaces recommendList, the
            // server's total is dropped, and a failure gives an empty list.
            if (response != null)
            {
                this.recommendList = response.list;
            }
            else
            {
                this.recommendList = new List<Friend>();
            }
        }

        public IEnumerator RequestFriendFacebooklist(int page, int count)
        {
            // Page and count fill a format string; page 2 with count 10 gives
            // "/friend/facebooklist?page=2&count=10".
            string url = ServerConfig.ServerApiUrl + string.Format("/friend/facebooklist?page={0}&count={1}", page, count);
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseList response = client.GetResult<ResponseList>();
            if (this.facebookPaginator == null)
            {
                this.facebookPaginator = new Paginator<Friend>();
            }
            if (response != null)
            {
                this.facebookPaginator.total = response.total;
                this.facebookPaginator.AddList(response.list, friend => new Predicate<Friend>(o => o.uid == friend.uid));
            }
        }

        public IEnumerator RequestFriendBulkaccept()
        {
            // The reload flag is raised before the request, so it is set even when the call fails.
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.ServerApiUrl + "/friend/bulkaccept";
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseBulkAccept response = client.GetResult<ResponseBulkAccept>();
            // A missing response counts as zero accepted requests, so acceptCount never keeps a
            // value from an earlier call.
            if (response == null)
            {
                this.acceptCount = 0;
            }
            else
            {
                this.acceptCount = response.accept_count;
            }
            // The connected flag is set to 1 after the call whether or not a response was parsed.
            Global.UserService.OwnUser.is_connected_facebook = 1;
        }

        public IEnumerator RequestFriendBulkremove()
        {
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.ServerApiUrl + "/friend/bulkremove";
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            // The body is not read; the flag drops to 0 once the request finishes, whatever the
            // outcome.
            Global.UserService.OwnUser.is_connected_facebook = 0;
        }

        public IEnumerator TryDissconnectFacebook()
        {
            // Nothing happens when the own user is not marked connected, so the bulk removal below
            // only runs for a user the client still sees as connected.
            if (!Global.UserService.OwnUser.IsConnectedFacebook())
            {
                yield break;
            }
            SNSManager manager = SySingleton<SNSManager>.GetInstance();
            // The manager's "facebook" provider coroutine runs to completion first, so IsConnected
            // below is read after it ends. Only when the manager no longer reports a connection
            // does RequestFriendBulkremove run, which then clears is_connected_facebook.
            yield return SyGlobal.BeginCoroutine(manager.ConnectedProvider("facebook"), false);
            if (!manager.IsConnected("facebook"))
            {
                yield return SyGlobal.BeginCoroutine(this.RequestFriendBulkremove(), false);
            }
        }

        public IEnumerator RequestFriendAccept(string friend_uid)
        {
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.friendAcceptUrl + "?friend_uid=" + friend_uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            // SetResponse copies has_error and message, which callers read once this coroutine has
            // ended.
            this.SetResponse(client);
        }

        public IEnumerator RequestFriendAcceptFacebook(int friend_uid)
        {
            Global.UserService.ReloadOwnUser = true;
            // friend_uid is an int here, unlike the string uid of RequestFriendAccept;
            // string.Concat formats it into the query.
            string url = string.Concat(new object[] { ServerConfig.ServerApiUrl, "/friend/acceptfacebook?friend_uid=", friend_uid });
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            this.SetResponse(client);
        }

        /// <summary>
        /// Unlike accept, cancel, reject and remove, this call does not raise ReloadOwnUser.
        /// </summary>
        public IEnumerator RequestFriendRequest(string friend_uid, string via = null)
        {
            string url = ServerConfig.friendRequestUrl + "?friend_uid=" + friend_uid;
            // via is appended only when it is non-null and non-empty; with VIA_RANKING the URL
            // ends in "&via=ranking".
            if (!string.IsNullOrEmpty(via))
            {
                url += string.Format("&via={0}", via);
            }

            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            this.SetResponse(client);
        }

        public IEnumerator RequestFriendCancel(string friend_uid)
        {
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.friendCancelUrl + "?friend_uid=" + friend_uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            this.SetResponse(client);
        }

        public IEnumerator RequestFriendReject(string friend_uid)
        {
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.friendRejectUrl + "?friend_uid=" + friend_uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            this.SetResponse(client);
        }

        /// <summary>
        /// No response is parsed, so this call does not update has_error or message.
        /// </summary>
        public IEnumerator RequestFriendRejectAll()
        {
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.friendRejectAllUrl;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
        }

        public IEnumerator RequestFriendRemove(string friend_uid)
        {
            Global.UserService.ReloadOwnUser = true;
            string url = ServerConfig.friendRemoveUrl + "?friend_uid=" + friend_uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            this.SetResponse(client);
        }

        /// <summary>
        /// Neither ReloadOwnUser nor has_error and message are touched by this call; only the
        /// request is sent.
        /// </summary>
        public IEnumerator RequestFriendUnblock(string friend_uid)
        {
            string url = ServerConfig.friendUnblockUrl + "?friend_uid=" + friend_uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
        }

        /// <summary>
        /// A failed request makes response null, and MoreEatUid is then 0 (no friend to visit).
        /// </summary>
        public IEnumerator RequestFriendForEat(int current_uid)
        {
            string url = ServerConfig.friendListForEatUrl + "?current_uid=" + current_uid.ToString();
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseMoreEat response = client.GetResult<ResponseMoreEat>();
            this.MoreEatUid = (response != null) ? response.more_eat_uid : 0;
        }

        public IEnumerator RequestFriendGetStatus(string friend_uid)
        {
            string url = ServerConfig.friendGetStatus + "?friend_uid=" + friend_uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            FriendStatusResponse response = client.GetResult<FriendStatusResponse>();
            this.statusResponse = response;
        }

        public IEnumerator RequestFriendAdd(string friend_uid)
        {
            // Outside debug builds the coroutine ends without sending any request.
            if (Debug.isDebugBuild)
            {
                string url = ServerConfig.ServerApiUrl + "/debug/controlfriend?type=add&friend_uid=" + friend_uid;
                HttpClient client = new HttpClient();
                yield return client.Execute(url, null);
            }
        }

        /// <summary>
        /// Must run after Execute has finished, because it reads the client's parsed result.
        /// </summary>
        protected void SetResponse(HttpClient client)
        {
            Response response = client.GetResult<Response>();
            if (response != null)
            {
                this.has_error = response.has_error;
                this.message = response.message;
            }
        }

        protected class Response
        {
            public bool has_error;
            public string message;
        }

        /// <summary>
        /// The page shape shared by every list request: total goes to the paginator's total, and
        /// list holds the entries of the requested page.
        /// </summary>
        protected class ResponseList
        {
            public int total;
            public List<Friend> list;
        }

        protected class ResponseBulkAccept
        {
            public int accept_count;
        }

        protected class ResponseMoreEat
        {
            public int more_eat_uid;
        }

        /// <summary>
        /// FilterType, OrderType and SortType are sent as integers, so reordering members changes
        /// the request; CanHelp is 1, Asc is 1 and Login is 3.
        /// </summary>
        public enum FilterType
        {
            None,
            CanHelp
        }

        public enum OrderType
        {
            Desc,
            Asc
        }

        public enum SortType
        {
            Join,
            NickName,
            Level,
            Login
        }
    }
    public class FriendStatusResponse
    {
        /// <summary>
        /// Both properties use exact, case-sensitive comparisons, so a null or other status makes
        /// isFriend and isWait false.
        /// </summary>
        public bool isFriend { get { return this.status == "friend"; } }
        public bool isWait { get { return this.status == "wait"; } }
        public string status;
        public string status_friend;
    }
}
