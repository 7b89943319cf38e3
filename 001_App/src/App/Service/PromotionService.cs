/*
 * Fetches the promotion list and sends no-remind settings. RequestList adds isForce=1 only when
 * asked and keeps the previous PromotionList if the response is null. RequestNoremind sends the
 * promotion id and check value and ignores the response.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Promotion;

namespace App.Service
{
    public class PromotionService : ServiceBase
    {
        public List<Promotion> PromotionList {get;set;}

        public PromotionService()
            : base()
        {

        }

        public IEnumerator RequestList(bool isForce = false)
        {
            string url = ServerConfig.ServerApiUrl + "/promotion/list";
            // Without isForce the URL has no query string, so the parameter is appended with a
            // question mark.
            if (isForce)
            {
                url = url + "?isForce=1";
            }
            
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            
            var response = client.GetResult<ResponseList>();
            if (response != null)
            {
                PromotionList = response.list;
            }
                        
        }

        public IEnumerator RequestNoremind(int promotionId, string check)
        {
            // check is placed into is_checked exactly as passed.
            string url = ServerConfig.ServerApiUrl + string.Format("/promotion/noremind?id={0}&is_checked={1}", promotionId, check);
            HttpClient client = new HttpClient();

            yield return client.Execute(url);
        }

        protected class ResponseList
        {
            public List<Promotion> list;
        }
    }
}
