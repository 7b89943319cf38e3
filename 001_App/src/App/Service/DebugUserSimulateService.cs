/*
 * Signs in as a simulated user, or out again, through the debug login and logout endpoints. Either
 * reply's error code is copied into the public error field, which the caller reads once the
 * coroutine has ended.
 */
using UnityEngine;
using System.Collections;

namespace App.Service
{
    public class DebugUserSimulateService : ServiceBase
    {
        public int error;

        protected class Response
        {
            public int error;
        }
        
        public IEnumerator RequestLogin(int uid)
        {
            string url = ServerConfig.ServerApiUrl + "/debug/login?simulate_uid=" + uid;
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            Response response = client.GetResult<Response>();
            error = response.error;
        }

        public IEnumerator RequestLogout()
        {
            string url = ServerConfig.ServerApiUrl + "/debug/logout";
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            Response response = client.GetResult<Response>();
            error = response.error;
        }

    }
}
