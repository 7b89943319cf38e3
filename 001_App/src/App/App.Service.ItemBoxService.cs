/*
 * Loads item box data through HttpClient. Two coroutines fetch consumable items of type clock or
 * drink into one shared consumeItems array, and a paginated request adds pages of owned items to
 * the paginator. A failed or unparsable reply leaves the earlier data untouched.
 */
using App.Model.Kitchen;
using App.Service;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace App
{
    namespace Service
    {
        public class ItemBoxService : ServiceBase
        {
            protected Model.ItemBox.IBoxItem[] items;
            public Model.ItemBox.IBoxItem[] Items {
                get {
                    return items;
                }
            }
			protected Model.ItemBox.IBoxItemConsume[] consumeItems;
			public Model.ItemBox.IBoxItemConsume[] ConsumeItems {
				get {
					return consumeItems;
				}
			}

            protected ItemBoxPaginator itemBoxPaginator = new ItemBoxPaginator();
            public ItemBoxPaginator ItemBoxPaginator {
                get{
                    return itemBoxPaginator;
                }
            }

			public IEnumerator RequestClockList()
			{
				var client = new HttpClient();
				string url = ServerConfig.ServerApiUrl + "/itembox/listConsume?type=clock";
				yield return client.Execute(url);
				var response = client.GetResult<ResponseConsumeList>();
				if (response == null) {
					yield break;
				}
				// The clock and drink lists share consumeItems, so ConsumeItems returns whichever
				// request finished last.
				consumeItems = response.items;
			}
			public IEnumerator RequestDrinkList()
			{
				var client = new HttpClient();
				string url = ServerConfig.ServerApiUrl + "/itembox/listConsume?type=drink";
				yield return client.Execute(url);
				var response = client.GetResult<ResponseConsumeList>();
				if (response == null) {
					yield break;
				}
				consumeItems = response.items;
			}

			public IEnumerator RequestPaginateList(string item_type, int page)
			{
				var client = new HttpClient();
                string url = ServerConfig.ServerApiUrl + "/itembox/paginateList?item_type=" + item_type;
                // For example, item_type "food" and page 2 give
                // ".../itembox/paginateList?item_type=food&page=2".
                string pageStr = page.ToString();
				if(!string.IsNullOrEmpty(pageStr)){
					url = url + "&page=" + pageStr;
				}
				yield return client.Execute(url);
				var response = client.GetResult<ResponsePaginateList>();
                if(response == null) {
                    yield break;
                }
                // Total is overwritten by each reply's total while AddList adds that reply's page,
                // so repeated calls build up the paginator's list.
                itemBoxPaginator.Total = response.total;
                itemBoxPaginator.AddList(response.list);
			}

			#region Protected Helper Classes
			protected class ResponseList
			{
				public Model.ItemBox.IBoxItem[] items;
			}
            protected class ResponseConsumeList
            {
                public Model.ItemBox.IBoxItemConsume[] items;
            }
			protected class ResponsePaginateList
			{
				public int total;
				public int page;
				public List<Model.ItemBox.IBoxItem>  list;
			}
			#endregion Protected Helper Class
		}
    }
}
