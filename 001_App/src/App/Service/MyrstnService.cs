/*
 * Runs two independent requests, one for the myrstn data and one for the present count. Each
 * stores its value only on a non-null response, so a failure keeps the previous value: null for
 * Myrstn and 0 for PresentNum until their first success.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Myrstn;

namespace App.Service
{
    public class MyrstnService : ServiceBase
    {
        protected Myrstn myrstn = null;
        /// <summary>
        /// Starts at 0 and is changed only by RequestGetPresentNum.
        /// </summary>
        protected int presentNum = 0;

        public Myrstn Myrstn
        {
            get { return myrstn; }
        }

        public int PresentNum
        {
            get { return presentNum; }
        }

        public IEnumerator Request()
        {
			var url = ServerConfig.myrstn;

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseMyrstn>();
            if (response == null)
            {
                yield break;
            }

            // Replaced only on success.
            myrstn = response.myrstn;
        }

        public IEnumerator RequestGetPresentNum()
        {
            var url = ServerConfig.myrstnGetPresentNum;

            HttpClient client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponsePresentNum>();
            if (response == null)
            {
                yield break;
            }

            // Overwritten with the server's count rather than adjusted locally.
            presentNum = response.num;
        }

        protected class ResponseMyrstn
        {
            public Myrstn myrstn;
        }
			
		protected class ResponsePresentNum
		{
			public int num;
		}
    }
}
