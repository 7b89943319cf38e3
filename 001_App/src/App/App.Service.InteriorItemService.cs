/*
 * Holds interior item data. A static master table keyed by item id is loaded from the master
 * endpoint, with most fields stored as strings in a Hashtable. The user's owned items are held in
 * response, loaded from the user interior endpoint. RequestPaginateList merges master text into
 * the owned items, sorts them newest first, optionally filters them by type, and copies them into
 * the paginator. The Add* methods and UpdateNumEquip change response in place after purchases,
 * gacha, presents or equip changes instead of reloading; they need response loaded, and new items
 * also need the master. Instance lazily creates the single object and turns caching on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace App
{
    namespace Service
    {
		public class InteriorItemService : ServiceBase
        {
            private InteriorItemService() {}
            private static InteriorItemService instance = null;

            private InteriorItem response;

            /// <summary>
            /// Shared master table mapping item id to field name and value; readers convert values
            /// back with "as string", int.Parse or Convert.
            /// </summary>
            static Dictionary<int, Hashtable> dict = new Dictionary<int, Hashtable>();
            /// <summary>
            /// The first access creates the single instance and sets UseCache to true.
            /// </summary>
            public static InteriorItemService Instance {
                get {
                    if (instance == null) {
                        instance = new InteriorItemService();
                        UseCache = true;
                    }
                    return instance;
                }
            }

            protected InteriorPaginator interiorPaginator = new InteriorPaginator();
            public InteriorPaginator InteriorPaginator {
                get {
                    return interiorPaginator;
                }
            }

            static bool useCache;
            public static bool UseCache {
                get {
                    return useCache;
                }
                set {
                    useCache = value;
                }
            }

            #region Master Data
            public IEnumerator InitializeInteriorMaster()
            {
                // With caching on and the table already filled, the call returns at once;
                // otherwise the table is cleared and reloaded, so a failed reload leaves it empty.
                if(dict.Count > 0 && UseCache) {
					yield break;
                }
                dict.Clear();

                // マスターデータ初期化時には送らないりクエストじゃなくて良い
                AppInitialize.apiWaitQueue.Enqueue("1");

                string url = ServerConfig.ServerApiUrl + "/master/interior";
                var client = new HttpClient();
                yield return client.Execute(url);

                AppInitialize.apiWaitQueue.Dequeue();

                var interiorItemMasterList = client.GetResult<InteriorItemMasterList>();
                if (interiorItemMasterList != null) {
                    // Each master row is flattened into strings. dict.Add throws if the master
                    // list holds the same item_id twice.
                    for(int i = 0; i < interiorItemMasterList.interior.Count; i++){
                        var master = interiorItemMasterList.interior[i];
                        var hash = new Hashtable();

						hash.Add("item_id", master.item_id.ToString());
						hash.Add("name", master.name);
						hash.Add("category", master.category.ToString());
						hash.Add("type", master.type.ToString());
						hash.Add("present", master.present.ToString());
						hash.Add("reverse", master.reverse.ToString());
						hash.Add("oneside", master.oneside.ToString());
						hash.Add("extensionable", master.extensionable.ToString());
                        hash.Add("animation", master.animation.ToString());
						hash.Add("width", master.width.ToString());
						hash.Add("depth", master.depth.ToString());
						hash.Add("height", master.height.ToString());
						hash.Add("colligion", master.colligion.ToString());
						hash.Add("opt_params", master.opt_params);
						hash.Add("comment", master.comment);
						hash.Add("ins_date", master.ins_date.ToString());

                        dict.Add(master.item_id, hash);
                    }
				}
            }

            public Hashtable GetInteriorData(int id)
            {
                Hashtable hash = new Hashtable();

                // Unknown ids give null.
                if(dict.TryGetValue(id, out hash)) {
                    return hash;
                }

                return null;
            }

            #endregion Master Data

            public IEnumerator RequestPaginateList(int page, int perpage, string type = null, bool isReload = false)
			{
                var pager = new InteriorItem();
                int i = 0;
                int j = 0;

								// The owned list is fetched again when nothing is loaded yet,
								// caching is off, or a reload is asked for; otherwise the
								// in-memory response, with its local Add* changes, is used.
								if(response == null || !UseCache || isReload)
								{
										//requestListのレスポンスをつかう方式だとEventがわのインスタンス生成の問題で装飾された食材を追加してもEvent画面では反映されなかった
										//なので詳しい事情はわからないが、別系統のユーザー装飾品を取りにいくAPIを作成して回避
										yield return SyGlobal.BeginCoroutine(GetUserInterior(Global.UserService.OwnUser.uid), false);
								}

                // The paginator is emptied first so items from an earlier call do not remain.
                interiorPaginator.CleanUp();

                if(response != null) {
                    if(response.interior.Count > 0) {
                        for(i = 0; i < response.interior.Count; i++) {
                            // The dictionary lookup throws KeyNotFoundException for an owned item
                            // that is missing from the master, so InitializeInteriorMaster has to
                            // run first.
                            var master = dict[int.Parse(response.interior[i].item_id)];
                            response.interior[i].name = master["name"] as string;
                            response.interior[i].comment = master["comment"] as string;
                            response.interior[i].image_url = master["image_url"] as string;
                        }
                    }

					// Comparing item2 to item1 orders by ins_date newest first. response itself is
					// reordered, so later calls see this order.
					response.interior.Sort(
						(Model.ItemBox.IBoxItem item1, Model.ItemBox.IBoxItem item2)=>
					    {
							return DateTime.Compare(item2.ins_date, item1.ins_date);
			    		    });

                    // With no type, the whole response becomes the source; otherwise only items
                    // whose type string equals type are copied into a fresh InteriorItem.
                    if(type == null) {
                        pager = response;
                    } else {
                        for(i = 0; i < response.interior.Count; i++) {
                            if(response.interior[i].type.ToString() == type) {
                                pager.interior.Add(response.interior[i]);
                            }
                        }
                    }

					// start is 0 and end is the count, so every source item goes into the
					// paginator in order, with j walking from 0 alongside i.
					int start = 0;
					int end = pager.interior.Count;

                    if(start > pager.interior.Count) {
                        yield break;
                    }

                    for(i = start; i < end; i++) {
                        interiorPaginator.items.Add(pager.interior[j++]);
                    }

					// Total is the number of items copied; for example, 12 owned items of which 4
					// match type give Total 4.
					interiorPaginator.Total = interiorPaginator.items.Count;

				}
            }

            /// <summary>
            /// This applies only when caching is on; with caching off, the next RequestPaginateList
            /// reloads from the server. Selected ids get 1 and removed ids get 0, so an id in both
            /// lists ends at 0 because removed is applied second.
            /// </summary>
            public void UpdateNumEquip(List<int> selected, List<int> removed)
            {
                if(UseCache) {
                    if(selected.Count > 0) {
                        foreach(var item_id in selected) {
                            updateNumEquip(item_id, 1);
                        }
                    }

                    if(removed.Count > 0) {
                        foreach(var item_id in removed) {
                            updateNumEquip(item_id, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Sets num_equip on every owned entry with that id; response must already be loaded.
            /// </summary>
            public void updateNumEquip(int item_id, int num_equip)
            {
                for(int i = 0; i < response.interior.Count; i++) {
                    if(int.Parse(response.interior[i].item_id) == item_id) {
                        response.interior[i].num_equip = num_equip;
                    }
                }
            }

            // ガチャのたびにサーバーにインテリアアイテムのリクエスト送るとコストかかるので
            // 強引にAPIからデータ取ってきて、挿入する
            public void AddBoughtItem(Model.Shop.ShopItem shopItem)
            {
                int item_id = shopItem.itemId;
                // The shop amount is a string, so a non-numeric value makes int.Parse throw
                // FormatException.
                int amount = int.Parse(shopItem.item.amount);

                addItem(item_id, amount);
            }

            public void AddAcquiredItem(Model.Gacha.GachaResult gachaResult)
            {
                int item_id = gachaResult.content.contentId;
                int amount = gachaResult.content.amount;

                addItem(item_id, amount);
            }

			public void AddAcquiredItem(Model.Gacha.GachaCollection content)
			{
				int item_id = content.contentId;
				int amount = content.amount;

				addItem(item_id, amount);
			}

            public void AddPresentedItem(Model.Myrstn.PresentBox present)
            {
                int item_id = present.target_id;
                int amount = present.target_num;

                addItem(item_id, amount);
            }

            public void AddPresentedItem(Model.Myrstn.PresentReceived present)
            {
                int item_id = present.target_id;
                int amount = present.num;

                addItem(item_id, amount);
            }

            public void AddLuckeyBoxItem(Model.Myrstn.LuckyBox luckyBox)
            {
                int item_id = int.Parse(luckyBox.id);
                int amount = luckyBox.num;

                addItem(item_id, amount);
            }

            /// <summary>
            /// An owned item has amount added to its num; for example, owning 2 and adding 3 gives
            /// 5. Otherwise a new entry is built from the master with num equal to amount and
            /// ins_date set to now, so it sorts to the top in RequestPaginateList.
            /// </summary>
            private void addItem(int item_id, int amount)
            {
                for(int i = 0; i < response.interior.Count; i++) {
                    if(int.Parse(response.interior[i].item_id) == item_id) {
                        response.interior[i].num += amount;
                        return;
                    }
                }

                // 見つからなかった場合新規に追加する
                var item = consultMaster(item_id);

                item.num = amount;
                item.ins_date = DateTime.Now;

                response.interior.Add(item);
            }

            public Model.ItemBox.IBoxItem GetIBoxItem(int itemId)
            {
                Model.ItemBox.IBoxItem result = null;
                if(null != response && null != response.interior) {
                    // item_id is held as a string, so the int is converted before comparing. The
                    // result is null when nothing is loaded or nothing matches.
                    result = response.interior.Find(o => o.item_id == itemId.ToString());
                }

                return result;
            }

            // 見つからなかった場合、 itembox に存在しない情報は取れない（絵での記録等々がないので)
            public IEnumerator GetUserInterior(int uid)
            {
                // The call is bracketed in AppInitialize's queue like the master load, and
                // response is replaced by whatever GetResult returns, null included.
                AppInitialize.apiWaitQueue.Enqueue("1");

                string url = ServerConfig.ServerApiUrl + "/user/interior?uid=" + uid.ToString();
                var client = new HttpClient();
                yield return client.Execute(url);

                response = client.GetResult<InteriorItem>();

                AppInitialize.apiWaitQueue.Dequeue();
            }

            // 全コンテンツ中存在しない場合は表示しないのでこれを使用
            private Model.ItemBox.IBoxItem consultMaster(int item_id)
            {
                // Builds a new owned entry from master strings: reverse is parsed back to an int,
                // ins_date is converted from its string form, the item is neither in use nor
                // equipped, and opt_params is null.
                var item = new Model.ItemBox.IBoxItem();
                var master = dict[item_id];

                item.item_id     = item_id.ToString();
                item.type        = master["type"] as string;
                item.opt_params  = null;
                item.name        = master["name"] as string;
                item.category    = master["category"] as string;
                item.comment     = master["comment"] as string;
                item.image_url   = master["image_url"] as string;
                item.ins_date    = Convert.ToDateTime(master["ins_date"]);
                item.is_using    = false;
                item.reverse     = int.Parse(master["reverse"] as string);
                item.num_equip   = 0;

                return item;
            }

            #region Protected Helper Classes
            protected class ResponsePaginateList
            {
                public int total;
                public List<Model.ItemBox.IBoxItem>  list;
            }
            #endregion Protected Helper Class
        }

        /// <summary>
        /// Shape of the user interior reply. The list starts empty so that Add works on a fresh
        /// instance, as the type filter in RequestPaginateList relies on.
        /// </summary>
        public class InteriorItem
        {
            public List<Model.ItemBox.IBoxItem> interior = new List<Model.ItemBox.IBoxItem>();
        }
    }

    namespace Service
    {
		public class InteriorItemMasterList
		{
			public List<Model.Interior.InteriorItemMaster> interior = new List<Model.Interior.InteriorItemMaster>();
		}
    }
}
