/*
 * Keeps the player's owned costumes in a list loaded from /user/closet, together with a dictionary
 * keyed by item_id that is rebuilt from the list after each load or addition. Lookups go through
 * the dictionary. Box items combine a UserCloset with AvatarMaster data, and an unowned id gets a
 * dummy closet. The category listing hides each gender's starting costumes and sorts what remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Sy;
using App.Model;
using App.Model.Master;
using App.Model.ItemBox;
using App.Prefs;
		

namespace App.Service {

    //******************************************************
    // プレイヤー所持衣装取得サービス
    //******************************************************
    public class UserClosetService
    {
        /// <summary>
        /// The list is the source of truth. The dictionary is an index over it and has to be
        /// rebuilt whenever the list changes.
        /// </summary>
        protected List<UserCloset> m_ListUserCloset = new List<UserCloset>();
        protected Dictionary<int, UserCloset> m_DicUserCloset = new Dictionary<int, UserCloset>();

        /// <summary>
        /// 初期装備
        /// </summary>
        protected int[] init_avatar_male_ = new int[]{629,631};
        /// <summary>
        /// GetDefaultAvatar uses the male pair only for a gender of exactly "male"; any other
        /// non-null gender gets this pair.
        /// </summary>
        protected int[] init_avatar_female_ = new int[]{630,632};
        
        public UserClosetService(){}

        #region サーバー問い合わせ
        // 所持衣装と表情情報を取得
        public IEnumerator RequestUserCloset()
        {
            // A marker is enqueued before the request and dequeued after it, whether or not the
            // request succeeded.
            AppInitialize.apiWaitQueue.Enqueue("1");
            string url = "/user/closet";

            var client = new HttpClient();
            yield return client.Execute(url, null);
            AppInitialize.apiWaitQueue.Dequeue();
            
            var response = client.GetResult<ResponseUserCloset>();
            if (response != null)
            {
                // The whole list is replaced by the server's list, and the index is rebuilt to
                // match.
                this.m_ListUserCloset = response.closet;
                this.ResettingUserClosetDictionary();
            }
        }
        #endregion

        #region UserItem
        // UserCloset用Dictionaryのリセット
        public void ResettingUserClosetDictionary()
        {
            this.m_DicUserCloset = new Dictionary<int,UserCloset>();
            foreach( UserCloset tmp in this.m_ListUserCloset )
            {
                // Dictionary.Add throws on a duplicate key, so the list may hold at most one entry
                // per item_id.
                this.m_DicUserCloset.Add(tmp.item_id, tmp);
            }
        }

        // 新規追加のUserCloset用Dictionaryのリセット
        public void AddUserClosetDictionary(UserCloset newCloset)
        {
            // The argument is not read; the index is rebuilt from the list, so newCloset must
            // already have been added to it.
            this.m_DicUserCloset = new Dictionary<int,UserCloset>();
            foreach( UserCloset tmp in this.m_ListUserCloset )
            {
                this.m_DicUserCloset.Add(tmp.item_id, tmp);
            }
        }
        // 特定アイテム取得
        public UserCloset GetUserCloset(int item_id)
        {
            // Returns null for an item the player does not own.
            if( this.m_DicUserCloset.ContainsKey(item_id) )
            {
                return m_DicUserCloset[item_id];
            }
            return null;
        }

        // 所持アイテムリスト
        public List<UserCloset> GetUserClosetList()
        {
            // Returns the live list. Callers that change it also change this service's state,
            // without the index being rebuilt.
            return this.m_ListUserCloset;
        }
        #endregion

        #region BoxItem
        // 指定されたカテゴリーのみのリスト作成       // そのカテゴリの装備状態で出力
        public List<IBoxItem> GetListByBook( string category )
        {
			List<IBoxItem> itemList = new List<IBoxItem>();
            // OwnUser must be loaded. A null gender gives an empty default set, so no costume is
            // hidden as a default.
            int[] def_avatar = GetDefaultAvatar(Global.UserService.OwnUser.gender);
            
            foreach( UserCloset userCloset in this.m_ListUserCloset )
            {
                AvatarMaster addAvatar = Global.AvatarMasterService.getAvatarData(userCloset.item_id);

                if(  addAvatar == null )                    // マスターデータ上にないデータがくれば装備しない
                    continue;

				// A null category keeps every category; otherwise the master category's ToString()
				// must equal it exactly.
				if( category != null )          // 指定カテゴリー以外を除外
                {
                    if( addAvatar.category.ToString() != category )
                        continue;
				}
                
                // 初期装備も表示しない
                if( IsDefaultAvatar( def_avatar, userCloset.item_id ) ) {
                    continue;
                }

                // This cannot be null here, because the master lookup above has already succeeded
                // and the closet exists.
                IBoxItem newBoxItem = CreateItem(userCloset.item_id);
                itemList.Add(newBoxItem);
            }

            // 装備と最近所持の並び替え
            IBoxItem.StableSort(itemList);

            return itemList;
        }


        // ItemBox向けのアイテムリストを作成
        public List<IBoxItem> CreateItemList(List<int> item_ids)
        {
            List<IBoxItem> itemList = new List<IBoxItem>();

            foreach( int item_id in item_ids )
            {
                IBoxItem boxItem = CreateItem( item_id );
                if( boxItem != null )
                    itemList.Add(boxItem);
            }

            return itemList;
        }

        // ItemBox向けのアイテムを作成
        public IBoxItem CreateItem(int item_id)
        {
            UserCloset userCloset = GetUserCloset( item_id );
            if ( userCloset == null )
            {
                // An unowned id still gets a box item, built from a dummy closet.
                userCloset = new UserCloset();
                userCloset.CreateDummyCloset(item_id);
            }

            AvatarMaster addAvatar = Global.AvatarMasterService.getAvatarData(item_id);
            if ( addAvatar == null )
                return null;

            IBoxItem newBoxItem = new IBoxItem();

            newBoxItem.item_id      = item_id.ToString();
            newBoxItem.num          = userCloset.num;
            newBoxItem.type         = addAvatar.type.ToString();
            newBoxItem.name         = addAvatar.name;
            newBoxItem.category     = addAvatar.category.ToString();
            newBoxItem.comment      = addAvatar.comment;
            newBoxItem.image_url    = string.Empty;
            // DateTime.Parse throws FormatException if ins_date cannot be parsed.
            newBoxItem.ins_date     = System.DateTime.Parse(userCloset.ins_date);
            newBoxItem.is_using     = userCloset.IsUsing();
            newBoxItem.reverse      = addAvatar.reverse;
            newBoxItem.num_equip    = userCloset.num_equip;
            newBoxItem.selected     = false;

            return newBoxItem;
        }

        /// <summary>
        /// デフォルト装備か
        /// </summary>
        public bool IsDefaultAvatar( int[] array, int id )
        {
            for ( int i = 0; i < array.Length; ++i )
            {
                if ( array[ i ] == id )
                {
                    return true;
                }
            }
            return false;
        }

        protected int[] GetDefaultAvatar( string gender ) {
            // A null gender returns an empty array, so IsDefaultAvatar matches nothing.
            if( gender == null )
                return new int[]{};
            if( gender == "male" )
                return init_avatar_male_;
            else
                return init_avatar_female_;
        }
        #endregion
        
        #region UserItemUpdate

        /// <summary>
        /// 衣装の装備状態を更新します
        /// </summary>
        /// <param name="item_id">衣装ID</param>
        /// <param name="use">使う(true)使わない(false)</param>
        public void ChangeEquip(int item_id ,bool use)
        {
            UserCloset userCloset = GetUserCloset(item_id);
            if(userCloset != null)
            {
                // num_equip is set to 1 for equipped and 0 otherwise; an unknown item_id is
                // ignored.
                if(use == true)
                {
                    userCloset.num_equip = 1;
                }
                else
                {
                    userCloset.num_equip = 0;
                }
            }
        }

		//衣装を追加する
		public void AddUserCloset( int item_id, int amount = 1 ) {
			UserCloset uc = GetUserCloset( item_id );
			if ( uc == null ) {
				UserCloset newUserCloset = new UserCloset();
				// A new entry takes the given amount as is; only existing entries are capped.
				newUserCloset.CreateUserCloset( item_id, amount);
				this.m_ListUserCloset.Add( newUserCloset );
				//次回からは登録されるEx:もう一度ガチャを引く
				this.AddUserClosetDictionary( newUserCloset );
			} else {
                // Existing counts are capped at 99: 95 plus 4 gives exactly 99, and 95 plus 10 is
                // clamped to 99.
                if (uc.num + amount <= 99) {
                    uc.num += amount;
                } else {
                    uc.num = 99;
                }
			}
		}

        #endregion

        protected class ResponseUserCloset
        {
            public List<UserCloset> closet;
        }
    }
}
