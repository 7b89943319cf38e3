/*
 * Wraps the kitchen server calls as coroutines. Each request builds a URL from ServerConfig and
 * waits on HttpClient.Execute. It then reads a typed result with GetResult and either stores it in
 * a property or applies it to Global.UserService.OwnUser. Each result property (cookResult,
 * levelupResult, expandResult, FreeStoveId, serveResultDict) holds only the latest response, which
 * may be null, so callers should read it after the matching coroutine finishes. RequestHelpHistory
 * runs two requests in sequence: it first adds help rating deltas to the user's stoves, then
 * overwrites those ratings with the values from a fresh kitchen load.
 */
using App.Model.Kitchen;
using System.Collections;
using System.Collections.Generic;
using System;
using App.Model.Feature;
using App.Model.Tutorial;

namespace App.Service
{
    public class KitchenService : ServiceBase
    {
        /// <summary>
        /// Holds the last RequestGetFreeStove response. It is null until that call runs, and also
        /// after a call that returns nothing; in both cases FreeStoveId reports -1.
        /// </summary>
        protected ResponseFreeStove freeStove = null;

        public HelpHistory HelpHistory { get; private set; }

        public KitchenExpandResult expandResult { get; private set; }

        public KitchenLevelupResult levelupResult { get; private set; }

        public CookResult cookResult { get; private set; }

        /// <summary>
        /// Static, so subscribers are shared by every instance. RequsetCook invokes it with the
        /// updated stove, but only when the cook response is not null.
        /// </summary>
        public static System.Action<Model.Kitchen.Stove> OnRequsetCooking;

        /// <summary>
        /// Keyed by stove_id. RequestServe replaces the entry on success and removes it on failure,
        /// so an absent key means the last serve for that stove failed or was never requested.
        /// </summary>
        private Dictionary<int, ServeResult> _serveResultDict = new Dictionary<int, ServeResult>();
        public Dictionary<int, ServeResult> serveResultDict
        {
            get { return _serveResultDict; }
        }

        public int Rating { get; private set; }


        /// <summary>
        /// キッチン画面開いたときに更新(mypage_tutorial終わった時に一回呼ぶ, KitchenScene.cs)
        /// </summary>
        public Stoves Stoves { get; private set; }

        public TutorialFunc tutorialFunc { get; private set; }

        /// <summary>
        /// Returns -1 as the "no free stove" value whenever no free-stove response is held.
        /// </summary>
        public int FreeStoveId { get { return freeStove == null ? -1 : freeStove.stove_id; } }

        public IEnumerator RequestLoad(int uid = 0)
        {
            var url = ServerConfig.kitchenLoadUrl;
            // With the default uid of 0 the URL carries no uid parameter.
            if (uid != 0)
                url += "?uid=" + uid;

            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseKitchenLoad response = client.GetResult<ResponseKitchenLoad>();

            // On a null response, Stoves and tutorialFunc keep their previous values.
            if (response != null)
            {
                Stoves = response.stoves;
                tutorialFunc = response.tutorial_func;
            }
        }

        public IEnumerator RequestHelpHistory()
        {
            var url = ServerConfig.ServerApiUrl + "/kitchen/helpHistory";
			
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseHelpHistory response = client.GetResult<ResponseHelpHistory>();
            if (response != null)
            {
                HelpHistory = response.history;
            }

            if (response != null)
            {
                // Adds each help delta onto the matching stove in the user's list and skips
                // unknown stove ids; for example, rating 10 plus a help rating of 3 gives 13.
                foreach (var rt in response.history.help_ratings)
                {
                    int idx = Global.UserService.OwnUser.stoves.FindIndex(stove => stove.stove_id == rt.stove_id);
                    if (idx == -1)
                        continue;

                    var stoveTbl = Global.UserService.OwnUser.stoves[idx];

                    stoveTbl.rating += rt.rating;
                    stoveTbl.feature_rating += rt.feature_rating;
                }
            }

            // stove考慮しないのはこのタイミング
            var url2 = ServerConfig.kitchenLoadUrl;
            // This second request starts only after the first finishes. Its absolute ratings
            // replace the values just incremented, so when this load succeeds the final stove
            // ratings come from it.
            HttpClient client2 = new HttpClient();
            yield return client2.Execute(url2, null);

            var response2 = client2.GetResult<ResponseKitchenLoad>();
            // If the second load fails, the incremented values from the help history remain in
            // place.
            if (response2 == null)
            {
                yield break;
            }

            if (response2.stoves == null)
            {
                yield break;
            }

            foreach(var stove in response2.stoves.stove) {

                if(stove == null) {
                    continue;
                }

                var stoveID = Global.UserService.OwnUser.stoves.FindIndex(s =>  s.stove_id == stove.stove_id);
                if(stoveID < 0) {
                    continue;
                }

                var dst = Global.UserService.OwnUser.stoves[stoveID];
                if(dst == null ) {
                    continue;
                }

                // Assigns rather than adds, overwriting the earlier help-delta sums.
                dst.rating = stove.rating;
                dst.feature_rating = stove.feature_rating;

            }
        }
			
		public IEnumerator RequsetCook(int stove_id, int food_id)
		{
            var url = ServerConfig.kitchenCookUrl+"?stove_id="+stove_id+"&food_id="+food_id;
			
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            cookResult = client.GetResult<CookResult>();
            if (cookResult != null)
            {
                // Stamps the stove with Unity's realtimeSinceStartup before it is stored, so the
                // saved stove carries the local time the cook response arrived.
                cookResult.stove.m_CookingLastCheckTime = UnityEngine.Time.realtimeSinceStartup;

                Global.UserService.OwnUser.UpdateStove(cookResult.stove);
                if (OnRequsetCooking != null)
                {
                    OnRequsetCooking(cookResult.stove);
                }
                // After a successful cook, clears the recipe paginator and recipe cache and
                // records the cook time for food_id.
                Global.RecipeService.Paginator.Clear();
                Global.RecipeService.ClearCache();
                Global.UserRecipeService.updateRecipeCookTime(food_id);
            }
		}

        public IEnumerator RequestServe(int stove_id)
        {
            var url = ServerConfig.kitchenServeUrl + "?stove_id=" + stove_id;

            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
			
            var response = client.GetResult<ResponseServe>();
            if (response != null)
            {
                // Inserts or replaces, so the dictionary keeps one result per stove.
                if (_serveResultDict.ContainsKey(stove_id))
                {
                    _serveResultDict[stove_id] = response.result;
                }
                else
                {
                    _serveResultDict.Add(stove_id, response.result);
                }
                // Sets exp to the absolute value the server returned rather than adding to it,
                // then lets TryLevelup react to the new total.
                Global.UserService.OwnUser.exp = _serveResultDict[stove_id].current_chef_exp;
                Global.UserService.OwnUser.TryLevelup();

                // table_id is 1-based and tables is 0-based, so table_id 1 maps to index 0.
                int tableId = response.result.table.table_id - 1;
                Global.UserService.OwnUser.tables[tableId] = response.result.table;
            }
            else
            {
                // A failed serve drops the stale result so it cannot be read as the current one.
                _serveResultDict.Remove(stove_id);
            }
        }

        public IEnumerator RequestGetFreeStove()
        {
            var url = ServerConfig.kitchenGetFreeStoveUrl;

            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            var response = client.GetResult<ResponseFreeStove>();

            // Stored even when null, which makes FreeStoveId return -1.
            this.freeStove = response;
        }

        public IEnumerator RequestUpgrade(int stove_id)
        {
            var url = ServerConfig.kitchenUpgradeUrl + "?stove_id=" + stove_id;
            HttpClient client = new HttpClient();

            yield return client.Execute(url, null);

            var response = client.GetResult<KitchenLevelupResult>();
            // A failed request overwrites any earlier result with null.
            levelupResult = response;
        }

        public IEnumerator RequestAddstove()
        {
            var url = ServerConfig.kitchenAddStoveUrl;
            HttpClient client = new HttpClient();

            yield return client.Execute(url, null);

            var response = client.GetResult<KitchenExpandResult>();
            this.expandResult = response;
        }

        public IEnumerator RequestResetNpcStoves() {
            var url = ServerConfig.ServerApiUrl + "/debug/resetnpcstove";

            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
        }
			
        /// <summary>
        /// Field names follow the keys of the kitchen load response.
        /// </summary>
        private class ResponseKitchenLoad
        {
            public Stoves stoves;

            public TutorialFunc tutorial_func;
        }

        private class ResponseHelpHistory
        {
            public HelpHistory history;
        }

        private class ResponseHitotema
        {
            public int rating;
        }

        private class ResponseServe
        {
            public ServeResult result;
        }

		protected class ResponseFreeStove {
			public int stove_id;
		}

    }
}
