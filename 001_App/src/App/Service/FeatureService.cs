/*
 * Fetches event feature data and exposes each piece as a property with a private setter: the
 * feature itself, ranking results, recipe quests, reward lists and the current ranking. Each
 * coroutine waits on one HTTP call and assigns its result only when the parsed reply is not null,
 * so a failed call leaves the previous value in place. Recipe rewards build up across calls.
 * Current rewards are cached per quest in a dictionary that is created on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.Feature;
using App.Model.Feature.Recipe;

namespace App.Service
{
    public class FeatureService : ServiceBase
    {
        public FeatureBase feature { get; private set; }
        public List<Ranking> rankingList { get; private set; }
        public FeatureRecipeQuest recipeQuest { get; private set; }
        public List<FeatureRecipeReward> recipeRewardList { get; private set; }

        /// <summary>
        /// Set together with currendRewardList by RequestCurrentRanking, so the two always come
        /// from the same reply.
        /// </summary>
        public Ranking currentRank { get; private set; }
        public List<FeatureRecipeReward> currendRewardList { get; private set; }
        /// <summary>
        /// Stays null until the first RequestCurrentRecipeReward call, which creates it through
        /// IsCurrentRewardCache.
        /// </summary>
        public Dictionary<int, FeatureRecipeReward> currentRewardDict { get; private set; }
        
        protected class ResponseIndex
        {
            public FeatureBase feature;
        }

        public IEnumerator RequestIndex(string type)
        {
            string url = string.Format("/feature/index?type={0}", type);
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseIndex response = client.GetResult<ResponseIndex>();

            if(response != null) {
                this.feature = response.feature;
            }
        }

        protected class ResponseRankingResult
        {
            public List<Ranking> list;
        }

        public IEnumerator RequestRankingresult(int featureId)
        {
            string url = string.Format("/feature/rankingresult?feature_id={0}", featureId);
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseRankingResult response = client.GetResult<ResponseRankingResult>();
            if(response != null) {
                this.rankingList = response.list;
            }
        }

        /// <summary>
        /// Only sends the claim; no reply is parsed and no property changes.
        /// </summary>
        public IEnumerator RequestReceivereward(int questId, int requiredEp)
        {
            string url = string.Format("/feature/receivereward?quest_id={0}&required_ep={1}", questId, requiredEp);
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
        }

        protected class ResponseRecipeQuest
        {
            public FeatureRecipeQuest quest;
        }
        public IEnumerator RequestRecipeQuest()
        {
            string url = "/feature/recipequest";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseRecipeQuest response = client.GetResult<ResponseRecipeQuest>();
            if(response != null) {
                this.recipeQuest = response.quest;
            }
        }

        protected class ResponseRecipeRewardList
        {
            public List<FeatureRecipeReward> list;
        }
        public IEnumerator RequestRecipeReward(int questId)
        {
            string url = string.Format("/feature/recipereward?quest_id={0}", questId);
            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            ResponseRecipeRewardList response = client.GetResult<ResponseRecipeRewardList>();
            if(response != null) {
                // The first reply's list becomes the stored list and later replies are appended to
                // it, so two calls for quest 5 store its rewards twice.
                if(this.recipeRewardList == null) {
                    this.recipeRewardList = response.list;
                } else {
                    this.recipeRewardList.AddRange(response.list);
                }
            }
        }

        protected class ResponseRecipeReward
        {
            public FeatureRecipeReward reward;
        }
        public IEnumerator RequestCurrentRecipeReward(int questId)
        {
            // A quest already in the dictionary returns without a request, even when its cached
            // reward is null from an earlier reply.
            if(IsCurrentRewardCache(questId)) { yield break; }
            string url = string.Format("/feature/currentRecipeReward?quest_id={0}", questId);
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            ResponseRecipeReward response = client.GetResult<ResponseRecipeReward>();
            if(response != null) {
                // The indexer adds or overwrites the entry for this quest, and it relies on
                // IsCurrentRewardCache having run first so that the dictionary exists.
                this.currentRewardDict[questId] = response.reward;
            }
        }
        private bool IsCurrentRewardCache(int questId)
        {
            // Creates the dictionary as a side effect, so it must be called before any write to
            // currentRewardDict.
            if(this.currentRewardDict == null) { this.currentRewardDict = new Dictionary<int, FeatureRecipeReward>(); }
            return this.currentRewardDict.ContainsKey(questId);
        }

        protected class ResponseCurrentRanking
        {
            public Ranking ranking;
            public List<FeatureRecipeReward> list;
        }
        public IEnumerator RequestCurrentRanking(int featureId, string featureType)
        {
            string url = string.Format("/feature/currentRanking?feature_id={0}&feature_type={1}", featureId, featureType);
            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            ResponseCurrentRanking response = client.GetResult<ResponseCurrentRanking>();
            if(response != null) {
                // Both fields are replaced together, so a null list in the reply also clears the
                // earlier reward list.
                this.currentRank = response.ranking;
                this.currendRewardList = response.list;
            }
        }

    }
}
