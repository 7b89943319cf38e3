/*
 * Fetches the shop master list and keeps it in master; a reply that does not parse leaves the
 * previous list in place.
 */
using System.Collections;
using System.Collections.Generic;
using App.Model.Master;

namespace App.Service
{
    /// <summary>
    /// ショップマスタ
    /// </summary>
    public class ShopMasterService
    {
        public List<ShopMaster> master { get; protected set; }

        protected class ResponseShopMaster
        {
            public List<ShopMaster> shop;
        }

        public IEnumerator RequestShopMaster()
        {
            // Dequeued whether or not the request succeeded, as the other master requests do.
            AppInitialize.apiWaitQueue.Enqueue("1");

            string url = "/master/shop";
            HttpClient client = new HttpClient();
            yield return client.Execute(url, null);
            // The queue entry is removed before the reply is parsed, so a failed parse cannot
            // leave it behind.
            AppInitialize.apiWaitQueue.Dequeue();

            ResponseShopMaster response = client.GetResult<ResponseShopMaster>();
            if (response != null)
            {
                master = response.shop;
            }
        }
    }
}
