/*
 * Fetches notices and tracks a single count that several requests write. RequestList sets count to
 * the number of notices returned. RequestRead, RequestReadByType and RequestCount set it to the
 * server's count field, so whichever request finishes last decides the value. RequestReadAll
 * changes nothing locally.
 */
using App.Model;
using System.Collections;

namespace App.Service
{
    public class NoticeService : ServiceBase
    {
        /// <summary>
        /// Null until RequestList succeeds; a failed list request keeps the previous array.
        /// </summary>
        protected MyNotice[] noticeList = null;

        /// <summary>
        /// Shared by every request that updates it; each overwrites the previous value.
        /// </summary>
        protected int count = 0;

        public MyNotice[] NoticeList
        {
            get { return noticeList; }           
        }

        public int GetCount()
        {
            return count;
        }

        public IEnumerator RequestList()
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.ServerApiUrl + "/notice/list";
            yield return client.Execute(url);

            ResponseList response = client.GetResult<ResponseList>();
            if (response == null)
            {
                yield break;
            }

            noticeList = response.list;
            // count is the number of notices returned; a response with no list counts 0.
            count = noticeList != null ? noticeList.Length : 0;
        }

        public IEnumerator RequestReadAll()
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.ServerApiUrl + "/notice/readAll";
            // count is left as it was; it changes only when another request returns a count.
            yield return client.Execute(url);
        }

        public IEnumerator RequestRead(int id, bool isInfo = false)
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.ServerApiUrl + "/notice/read?id=" + id;
            // The is_info parameter is added only when isInfo is true.
            if (isInfo == true)
                url += "&is_info=1";

            yield return client.Execute(url);

            ResponseCount response = client.GetResult<ResponseCount>();
            if (response == null)
            {
                yield break;
            }

            // Replaced with the server's count after the read.
            count = response.count;
        }

        public IEnumerator RequestReadByType(string type)
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.ServerApiUrl + "/notice/readByType?type=" + type;
            yield return client.Execute(url);

            ResponseCount response = client.GetResult<ResponseCount>();
            if (response == null)
            {
                yield break;
            }

            // Replaced with the server's count after reading by type.
            count = response.count;
        }

        public IEnumerator RequestCount()
        {
            HttpClient client = new HttpClient();
            string url = ServerConfig.ServerApiUrl + "/notice/countList";
            yield return client.Execute(url);

            ResponseCount response = client.GetResult<ResponseCount>();
            if (response == null)
            {
                yield break;
            }

            // A null response keeps the previous count.
            count = response.count;
        }

        protected class ResponseList
        {

            public MyNotice[] list;
        }

        protected class ResponseCount
        {

            public int count;
        }
    }
}
