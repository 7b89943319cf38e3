/*
 * Keeps the player's consumable items in a list loaded from /user/consume, together with a
 * dictionary keyed by item_id that is rebuilt after each load or addition. Box items combine a
 * UserConsume with ConsumeMaster data, and an unowned id gets a dummy entry. The master listing
 * covers every master item in priority order. Counts change in place through add, set and
 * subtract.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Sy;
using App.Model;
using App.Model.Master;
using ItemBox = App.Model.ItemBox;

namespace App.Service {

    //******************************************************
    // プレイヤー所持アイテム取得サービス
    //******************************************************
    public class UserConsumeService
    {
        protected List<UserConsume> m_List = new List<UserConsume>();
        protected Dictionary<int, UserConsume> m_Dict = new Dictionary<int, UserConsume>();
        /// <summary>
        /// Orders by ascending priority; for example, priorities 5, 1 and 3 sort to 1, 3, 5.
        /// </summary>
        private static Comparison<ConsumeMaster> cum = ((a, b) => a.priority - b.priority);


        public UserConsumeService(){}

        #region サーバー問い合わせ
        // 所持アイテム一覧
        public IEnumerator RequestUserConsume()
        {
            // A marker is enqueued before the request and dequeued after it, whatever the outcome.
            AppInitialize.apiWaitQueue.Enqueue("1");
            string url = "/user/consume";

            var client = new HttpClient();
            yield return client.Execute(url, null);
            AppInitialize.apiWaitQueue.Dequeue();
            
            var response = client.GetResult<ResponseUserConsume>();
            if (response != null)
            {
                this.m_List = response.consume;
                this.ResettingDictionary();
            }
        }
        #endregion

        #region UserItem
        // _Dict用Dictionaryのリセット
        public void ResettingDictionary()
        {
            this.m_Dict = new Dictionary<int,UserConsume>();
            foreach( UserConsume tmp in this.m_List )
            {
                // Dictionary.Add throws on a duplicate item_id, so the list may hold at most one
                // entry per item.
                this.m_Dict.Add(tmp.item_id, tmp);
            }
        }

        // 新規追加のItem用Dictionaryのリセット
        public void AddDictionary(UserConsume newCloset)
        {
            // The argument is not read; the index is rebuilt from the list, which must already
            // contain the new entry.
            this.m_Dict = new Dictionary<int,UserConsume>();
            foreach( UserConsume tmp in this.m_List )
            {
                this.m_Dict.Add(tmp.item_id, tmp);
            }
        }
        // 特定アイテム取得
        public UserConsume GetUserConsume(int item_id)
        {
            if( this.m_Dict.ContainsKey(item_id) )
            {
                return m_Dict[item_id];
            }
            return null;
        }

        // 所持アイテムリスト
        public List<UserConsume> GetUserConsumeList()
        {
            // Returns the live list rather than a copy.
            return this.m_List;
        }
        #endregion

        #region BoxItem

        // ItemBox向けのアイテムリストを作成
        public List<ItemBox.IBoxItem> CreateItemList(List<int> item_ids)
        {
            List<ItemBox.IBoxItem> itemList = new List<ItemBox.IBoxItem>();

            foreach( int item_id in item_ids )
            {
                ItemBox.IBoxItem boxItem = CreateItem( item_id );
                if( boxItem != null )
                    itemList.Add(boxItem);
            }

            return itemList;
        }

        // Masterに登録されているものは全て出す   // マスターにないデータは実装できなかったため
        public List<ItemBox.IBoxItem> CreateItemListByMaster()
        {
            List<ItemBox.IBoxItem> itemList = new List<ItemBox.IBoxItem>();
            List<ConsumeMaster> allList = Global.ConsumeMasterService.GetList();
			allList.Sort( cum );
            foreach( ConsumeMaster master in allList )
            {
                // Every master item is listed, owned or not; unowned ones go through CreateItem's
                // dummy path.
                itemList.Add( this.CreateItem(master.item_id) );
            }

            return itemList;
        }

        // ItemBox向けのアイテムを作成
        public ItemBox.IBoxItem CreateItem(int item_id)
        {
            UserConsume userConsume = GetUserConsume( item_id );
            if ( userConsume == null )
            {
                userConsume = new UserConsume();
                userConsume.CreateDummy(item_id);
            }

            ConsumeMaster master = Global.ConsumeMasterService.GetConsumeData(item_id);
            if ( master == null )
                return null;

            ItemBox.IBoxItem newBoxItem = new ItemBox.IBoxItem();

            newBoxItem.item_id      = item_id.ToString();
            newBoxItem.num          = userConsume.num;
            newBoxItem.type         = master.type;
            newBoxItem.name         = master.name;
            newBoxItem.comment      = master.comment;
            newBoxItem.image_url    = string.Empty;
            // Dummy entries keep the default ins_date.
            if( !userConsume.isDummy )                                      // 購入履歴がないアイテムにはダミーデータが生成される
                newBoxItem.ins_date = System.DateTime.Parse(userConsume.ins_date);
            return newBoxItem;
        }
        #endregion

        #region UserItemUpdate
		// アイテムが新規入手された場合の追加処理
		public void AddUserConsume( int itemId, int num ) {
			UserConsume uc = GetUserConsume( itemId );
			if ( uc == null ) {
				UserConsume newUserConsume = new UserConsume();
				newUserConsume.Create( itemId, num );
				this.m_List.Add( newUserConsume );
				//次回からは登録されるEx:もう一度ガチャを引く
				this.AddDictionary( newUserConsume );	
			} else {
				// Unlike costumes, consumable counts have no upper cap.
				uc.num += num;
			}
		}
        
        public void SetUserConsumeNum(int itemId, int num)
        {
            UserConsume uc = GetUserConsume(itemId);
            if (uc == null)
            {
                return;
            }
            // Unknown items and negative counts are ignored; a count of zero is accepted.
            if (num < 0)
            {
                return;
            }
            uc.num = num;
        }

		// アイテム消費
		public void SubtractUserConsume( int itemId, int subtractNum  ) {
			UserConsume uc = GetUserConsume(itemId);
			if ( uc == null ) {
				Debug.LogError( "subtract unacquired item, item_id = " + itemId );
				return;
			}
			// If too few are held, the error is logged and nothing is subtracted. Subtracting
			// exactly the count held leaves zero, and the entry stays in the list.
			if (uc.num < subtractNum) {
				Debug.LogError( string.Format( "subtract item shortage, item_id = {0}, current_num = {1}, subtract_num = {2}", itemId, uc.num, subtractNum ) );
				return;
			}
			uc.num -= subtractNum;
		}
        #endregion

        protected class ResponseUserConsume
        {
            public List<UserConsume> consume;
        }
    }
}
