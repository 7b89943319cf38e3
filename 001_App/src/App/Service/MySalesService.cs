/*
 * Fetches the sales summary and keeps the last successful result in MySales, which is null until
 * the first success; a null response leaves the previous value.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Myrstn;

using App.UnityWrap;

namespace App.Service
{
    public class MySalesService : ServiceBase
    {
        protected MySales mySales = null;

        public MySales MySales
        {
            get { return mySales; }
        }

        public IEnumerator RequestMySales()
        {
            var url = ServerConfig.ServerApiUrl + "/myrstn/sales";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseMySales>();
            if (response == null)
            {
                yield break;
            }

            // Only the inner result object is kept; the wrapper is discarded.
            mySales = response.result;
        }

        protected class ResponseMySales
        {
            public MySales result;
        }
    }
}
