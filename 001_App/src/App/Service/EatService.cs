/*
 * Sends an eat request for a target user and table, and stores the parsed reply in eatResponse for
 * the caller to inspect after the coroutine ends.
 */
using UnityEngine;
using System.Collections;

namespace App.Service
{
    public class EatService : ServiceBase
    {
        public EatService.EatResponse eatResponse;

        public class EatResponse
        {
            public float sparkPoint;
            public float sparkPointTotal;
            public int addPeco;
            public App.Model.Food sparkFood;
            public int error;
            public string message;
            public bool isError()
            {
                // Any positive error code counts as an error, while zero or a negative code does
                // not.
                return error > 0;
            }
            public bool isGetSparkPoint()
            {
                return sparkPoint > 0;
            }
            public bool isSpark()
            {
                return sparkFood != null;
            }
        }

        /// <summary>
        /// table_id defaults to 0, and that value is sent as table_id=0 rather than left out.
        /// </summary>
        public IEnumerator RequestEat(string eatToUid, int table_id = 0) {
            string url = ServerConfig.eatUrl;
            url += "?eat_to=" + eatToUid;
            url += "&table_id=" + table_id.ToString();
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            eatResponse = client.GetResult<EatService.EatResponse>();
        }
    }
}
