/*
 * Keeps the gacha fever state in one static GachaFeverInfo shared by all instances and keeps it in
 * step with the server through coroutines. CheckFeverInfoOrGet refetches the info when none is
 * held or the held one has ended, and each status request runs that check first and stops if there
 * is still no info. The server's status string is mapped through lazily built dictionaries.
 * "start" begins a fever with the returned limitDate, while "fever" only updates limitDate, except
 * where the isDebuglimitDateNearness flag keeps the local date. The debug endpoints run only in
 * debug builds, and initFever clears the cached info so the next check refetches it.
 */
namespace App.Service
{
    using App.Model.Gacha.Fever;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class GachaFeverService : ServiceBase
    {
        /// <summary>
        /// Static, so every GachaFeverService instance and Global.GachaFeverService.FeverInfo see
        /// the same object.
        /// </summary>
        protected static GachaFeverInfo feverInfo;
        private const string STATUS_IS_FEVER = "fever";
        public bool isStartGachaFever;
        private const string STATUS_START = "start";
        /// <summary>
        /// These status lookup tables are built on first use and then reused; a status missing from
        /// a table is ignored.
        /// </summary>
        private static Dictionary<string, int> tryFeverStartStatusMap;
        private static Dictionary<string, int> isFeverStatusMap;
        private static Dictionary<string, int> forceFeverStatusMap;

        public GachaFeverInfo FeverInfo { get { return feverInfo; } }
        public IEnumerator RequestGetCurrentFeverInfo()
        {
            string url = ServerConfig.ServerApiUrl + "/gacha/getCurrentFeverInfo";
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseFeverInfo response = client.GetResult<ResponseFeverInfo>();
            // A failed fetch clears the cached info, so the callers below treat the fever as
            // unavailable and stop.
            if (response == null)
            {
                feverInfo = null;
            }
            else
            {
                feverInfo = response.result;
            }
        }

        public IEnumerator CheckFeverInfoOrGet()
        {
            // An ended fever is refetched, which can replace feverInfo with a newer object or with
            // null.
            if ((feverInfo == null) || feverInfo.isEnded())
            {
                 yield return SyGlobal.BeginCoroutine(this.RequestGetCurrentFeverInfo(), false);
            }
        }

        public IEnumerator RequestTryFeverStart()
        {
            // Yielding the nested enumerator runs the check to completion before feverInfo is
            // read.
            yield return CheckFeverInfoOrGet();
            if (feverInfo == null)
            {
                yield break;
            }

            string url = ServerConfig.ServerApiUrl + "/gacha/tryFeverStart";
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            ResponseCheckFever response = client.GetResult<ResponseCheckFever>();
            if ((response == null) || (response.result == null))
            {
                yield break;
            }

            string key = response.result.status;
            // A null status, like an unknown one, changes nothing.
            if (key != null)
            {
                int num;
                Dictionary<string, int> dictionary;
                if (tryFeverStartStatusMap == null)
                {
                    dictionary = new Dictionary<string, int>(2);
                    dictionary.Add("start", 0);
                    dictionary.Add("fever", 1);
                    tryFeverStartStatusMap = dictionary;
                }
                // Status "start" maps to 0 and starts the fever with the new limitDate; "fever"
                // maps to 1 and only moves the limitDate of the running fever.
                if (tryFeverStartStatusMap.TryGetValue(key, out num))
                {
                    switch (num)
                    {
                        case 0:
                            {
                                feverInfo.startFever(response.result.limitDate);

                                // In debug builds without the nearness flag,
                                // RemoveLimitDateNearness is applied to the fever just started;
                                // Global.GachaFeverService.FeverInfo returns this same static
                                // object.
                                if (Debug.isDebugBuild && !feverInfo.isDebuglimitDateNearness)
                                {
                                    Global.GachaFeverService.FeverInfo.RemoveLimitDateNearness();
                                }
                            }
                            break;

                        case 1:
                            // In debug builds, a set isDebuglimitDateNearness keeps the local
                            // limitDate. The break leaves the switch, so the release assignment
                            // below is skipped.
                            if (UnityEngine.Debug.isDebugBuild)
                            {
                                if (!feverInfo.isDebuglimitDateNearness)
                                {
                                    feverInfo.limitDate = response.result.limitDate;
                                }
                                break;
                            }

                            feverInfo.limitDate = response.result.limitDate;
                            break;
                    }
                }
            }
        }

        public IEnumerator RequestIsFever()
        {
            yield return CheckFeverInfoOrGet();
            if (feverInfo != null)
            {
                string url = ServerConfig.ServerApiUrl + "/gacha/isFever";
                HttpClient client = new HttpClient();
                yield return client.Execute(url, null);

                ResponseCheckFever response = client.GetResult<ResponseCheckFever>();
                if ((response == null) || (response.result == null))
                {
                    yield break;
                }

                // As in RequestTryFeverStart, a response without result ends quietly.
                string key = response.result.status;
                if (key != null)
                {
                    int num;
                    Dictionary<string, int> dictionary;
                    if (isFeverStatusMap == null)
                    {
                        dictionary = new Dictionary<string, int>(1);
                        dictionary.Add("fever", 0);
                        isFeverStatusMap = dictionary;
                    }
                    // Only "fever" (mapped to 0) acts here; unlike RequestTryFeverStart, the
                    // nearness flag is checked without testing for a debug build.
                    if (isFeverStatusMap.TryGetValue(key, out num) && (num == 0))
                    {
                        if (!feverInfo.isDebuglimitDateNearness)
                        {
                            feverInfo.limitDate = response.result.limitDate;
                        }
                    }
                }
            }
        }

        public IEnumerator RequestInitFever()
        {
            if (Debug.isDebugBuild)
            {
                yield return CheckFeverInfoOrGet();
                if (feverInfo == null)
                {
                    yield break;
                }

                string url = ServerConfig.ServerApiUrl + "/debug/initFever";
                HttpClient client = new HttpClient();
                yield return client.Execute(url, null);

                // The response is not read; clearing the cache makes the next CheckFeverInfoOrGet
                // fetch fresh info.
                feverInfo = null;
            }
            else yield break;
          }

        public IEnumerator RequestForceFever()
        {
            if (Debug.isDebugBuild)
            {
                yield return CheckFeverInfoOrGet();
                if (feverInfo != null)
                {
                    string url = ServerConfig.ServerApiUrl + "/debug/forceFever";
                    HttpClient client = new HttpClient();
                    yield return client.Execute(url, null);
                    ResponseCheckFever response = client.GetResult<ResponseCheckFever>();
                    if ((response != null) && (response.result != null))
                    {
                        string key = response.result.status;
                        if (key != null)
                        {
                            int num;
                            Dictionary<string, int> dictionary;
                            if (forceFeverStatusMap == null)
                            {
                                dictionary = new Dictionary<string, int>(1);
                                dictionary.Add("start", 0);
                                forceFeverStatusMap = dictionary;
                            }
                            // Only a "start" status starts the fever; any other status leaves
                            // feverInfo as it was.
                            if (forceFeverStatusMap.TryGetValue(key, out num) && (num == 0))
                            {
                                feverInfo.startFever(response.result.limitDate);
                            }
                        }
                    }
                }
            }
        }

        protected class ResponseFeverInfo
        {
            public GachaFeverInfo result;
        }

        protected class ResponseCheckFever
        {
            public GachaFeverService.ResponseCheckFeverInfo result;
        }

        /// <summary>
        /// Which statuses arrive depends on the endpoint, and each method acts on its own subset of
        /// them.
        /// </summary>
        protected class ResponseCheckFeverInfo
        {
            public DateTime limitDate;
            public string status;
        }
    }
}
