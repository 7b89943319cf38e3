/*
 * Sends help for a batch of stoves and keeps the per-stove results in a dictionary keyed by stove
 * id, which persists across calls. RequestDo merges new results into the dictionary, or on a
 * failed request drops the entries for the requested stoves. IsSuccess, HasReponces and
 * IsAllFailed then answer questions over that stored state.
 */
namespace App.Service
{
    using App.Model.Kitchen;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class HelpService : ServiceBase
    {
        private Dictionary<int, HelpResult> helpResultDict = new Dictionary<int, HelpResult>();
        public Dictionary<int, HelpResult> HelpResultDict { get { return this.helpResultDict; } }

        public bool IsSuccess(int stoveId)
        {
            // Returns false both when the stove has no stored result and when its stored result is
            // not successful.
            return (this.HelpResultDict.ContainsKey(stoveId) && this.HelpResultDict[stoveId].success);
        }

        /// <summary>
        /// Returns true for an empty list; otherwise returns false as soon as one stove id has no
        /// stored result.
        /// </summary>
        public bool HasReponces(List<int> stoveIds)
        {
            using (List<int>.Enumerator enumerator = stoveIds.GetEnumerator())
            {
                int stove_id;
                while (enumerator.MoveNext())
                {
                    stove_id = enumerator.Current;
                    if (!this.HelpResultDict.ContainsKey(stove_id))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool IsAllFailed()
        {
            // An empty dictionary counts as all failed, so this returns true before any result
            // arrives.
            if (this.HelpResultDict.Count > 0)
            {
                using (Dictionary<int, HelpResult>.ValueCollection.Enumerator enumerator = this.HelpResultDict.Values.GetEnumerator())
                {
                    HelpResult current;
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if (!current.IsFailed())
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public IEnumerator RequestDo(int helpTo, List<int> stoveIds)
        {
            // Stove ids [3, 7] become "3,7", giving "/help/do?help_to=5&stove_ids=3,7" for helpTo
            // 5.
            string stoveIdsStr = string.Join(",", stoveIds.ConvertAll<string>(new Converter<int, string>(i => i.ToString())).ToArray());
            string url = string.Format("/help/do?help_to={0}&stove_ids={1}", helpTo.ToString(), stoveIdsStr);
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);

            ResponseDoBulk response = client.GetResult<ResponseDoBulk>();
            if (response == null)
            {
                // Removing the requested entries makes HasReponces false for those stoves after a
                // failed call.
                foreach (int stoveId in stoveIds)
                {
                    helpResultDict.Remove(stoveId);
                }
            }
            else
            {
                foreach (HelpResult result in response.results)
                {
                    // A newer result for the same stove replaces the stored one.
                    if (helpResultDict.ContainsKey(result.stove_id))
                    {
                        helpResultDict[result.stove_id] = result;
                    }
                    else
                    {
                        helpResultDict.Add(result.stove_id, result);
                    }
                }

                // IsAllFailed checks every stored result, including ones from earlier calls,
                // before the chef exp and peco totals are copied to the own user.
                if (!IsAllFailed())
                {
                    Global.UserService.OwnUser.exp = response.currentChefExp;
                    Global.UserService.OwnUser.peco = response.currentPeco;
                }
            }
        }

        protected class ResponseDoBulk
        {
            public int currentChefExp;
            public int currentPeco;
            public HelpResult[] results;
        }
    }
}
