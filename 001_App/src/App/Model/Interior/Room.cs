/*
 * Room holds a saved interior layout as an array of RoomItem placements, plus server timestamps
 * and an unlock flag, and fetches its thumbnail through the global cache manager. RoomItem
 * describes one placed piece. It resolves its asset path from its type and rotation. It converts
 * from IBoxItem and to and from InteriorData, so items picked from the box or moved in the scene
 * can be stored. Unmovable and hanging behaviour is decided by matching the type code against two
 * fixed lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using App.Util;

namespace App.Model.Interior
{
	/*
	 * ルームマスタ & ルームデータ （ルーム操作時に使われるデータ）
	 */
	public class Room : ModelBase
	{
		public int id; // id ※ルームを複数作成する場合に使用
		public string name;
		public RoomItem[] data;
		/// <summary>
		/// Filled on demand by GetThumbnail and stays null while lookups keep failing.
		/// </summary>
		private Texture2D thumbnail;

		// サーバ側用のパラメータ
		public string from_date;
		public string last_mod_date;
		/// <summary>
		/// アンロック済みフラグ
		/// </summary>
		public bool unlocked;

		public Texture2D GetThumbnail()
		{
			// A null thumbnail triggers a cache lookup on every call until one returns a texture.
			if (thumbnail == null) {
				SetThumbnail ();
			}
			return this.thumbnail;
		}

		/// <summary>
		/// Set once GetThumbnailCache gives up; while set, every lookup returns null at once until
		/// UnLockThumbnailLoadLocal clears it.
		/// </summary>
		private bool isLockThumbnailLoadLocal = false;
		public void UnLockThumbnailLoadLocal()
		{
			isLockThumbnailLoadLocal = false;
		}

		public void SetThumbnail()
		{
			this.thumbnail = GetThumbnailCache ();
		}
		
		
		public Texture2D GetThumbnailCache()
		{
			// ロードに失敗したらここでキャッシュ処理を止める
			if ( isLockThumbnailLoadLocal ) {
				return null;
			}

			// 内部にメモリキャッシュがあるかチェックする
			var cacheManager = Global.CacheManager.Get<Int32, Texture2D>(CommonEnum.Category.Thumbnail_Room);
			// Runs thumbnailGetTryCount + 1 passes, so a count of 2 allows up to three checks.
			// Each pass checks the cache for this room id and, on a miss, asks the cache manager
			// to load just this id.
			for( int i = 0; i < Sy.SyServerConfig.thumbnailGetTryCount+1; i++ ){
		        if( cacheManager.Check( this.id ) ) {
		          return cacheManager.Get( this.id );
		        }
				var args = new Util.Arguments();
				args.Set<CommonEnum.KeyType, List<Int32>>(CommonEnum.KeyType.Target, new List<Int32>{ this.id });
				cacheManager.Action(CacheManager.ActionType.Load_Unit, args);
			}
			// ロック
			isLockThumbnailLoadLocal = true;
			// Reached only when every pass missed; the lock set just above stops later calls from
			// retrying.
			return null;
		}

		public string GetRoomUpdate ()
		{
			if ( last_mod_date != null) {
				return last_mod_date;
			}
			// Fallback for a room with no modification date, so callers always get a string.
			return "0000/00/00 00:00:00";
		}
	}

	public class RoomItem : ModelBase
	{
		public const int	ROTATION_OFF	= 0;
		public const int	ROTATION_ON		= 1;
		public int item_id; // アイテムID
		public int pos_x;
		public int pos_y;
		public int pos_z;
		public int rotation;
		public int type; // 配置物の種別：アイテムマスタに格納されている種別を扱う。

		// ベッドなどの家具に配置されているアイテムの配列
		public List<RoomItem> child_roomItems; // 配置されるアイテムデータは一つのみ。

		// 開閉処理不可能な型番
		protected List<string> typesUnmovable = new List<string>{"30101","30102"};

		// 画面端にいくと消える性質を持つアイテムの型番
		protected List<string> typesHang = new List<string>{"30103","30104"};

		/*****************************************************************
		 * AbstractInteriorのアセットバンドルパスを取得する
		 * 画像ファイル名は
		 * 非可動物は item_id
		 * 可動物は ID + 開閉ステータス
		 *****************************************************************/
		public string GetAssetBundlePath(bool flip = false){
			string path;
			// Unmovable types load a material by bare item id; all others load a prefab whose name
			// adds an L or R suffix.
			if( this.isUnmovable() ){
				path = "SpriteStudio/Interior/Materials/" + this.item_id;
			}
			else{
				// Rotation off gives L and any other value gives R; flip swaps them, e.g. item 42
				// with rotation 1 and flip true gives 42L.
				string id = (!flip)? ( (this.rotation!=ROTATION_OFF)? this.item_id + "R": this.item_id + "L" ): ( (this.rotation!=ROTATION_OFF)? this.item_id + "L": this.item_id + "R" );
				path = "SpriteStudio/Interior/Prefabs/" + id;
			}

			return path;
		}

		/*****************************************************************
		 * 開閉不可能なアイテムであるか。
		 *****************************************************************/
		public bool isUnmovable(){
			// Compares the int type, as a string, against the fixed code list.
			return typesUnmovable.Contains(this.type.ToString());
		}

		/*****************************************************************
		 * IBoxItem の情報からRoomItemを作成する。
		 *****************************************************************/
		public static RoomItem CreateFromIboxItem(ItemBox.IBoxItem iboxItem, bool isFlip = false){
			RoomItem roomItem = new RoomItem ();
			roomItem.item_id = Convert.ToInt32 ( iboxItem.item_id );
			roomItem.pos_x = 0;
			roomItem.pos_y = 0;
			roomItem.pos_z = 0;
			// Flip maps to rotation 1 (ROTATION_ON); position starts at the origin.
			roomItem.rotation = (!isFlip) ? 0:1;
			roomItem.type = Convert.ToInt32 ( iboxItem.type );
			return roomItem;
		}

		/*****************************************************************
		 * InteriorData の情報からRoomItemを作成する。
		 *****************************************************************/
		public static RoomItem CreateFromInteriorData(InteriorData data)
		{
			RoomItem roomItem = new RoomItem ();
			roomItem.item_id = data.id;
			// Positions are floored, e.g. 2.7 becomes 2 and -0.5 becomes -1.
			roomItem.pos_x = (int) Mathf.FloorToInt ( data.posX );
			roomItem.pos_y = (int) Mathf.FloorToInt ( data.posY );
			roomItem.pos_z = (int) Mathf.FloorToInt ( data.posZ );
			roomItem.rotation = (data.isRight) ? 1:0;
			// A type string that does not parse leaves type at 0.
			Int32.TryParse ( data.type, out roomItem.type );
			return roomItem;
		}
		/*****************************************************************
		 * RoomItem の情報からInteriorDataを作成する。
		 *****************************************************************/
		public InteriorData ConvertToInteriorData(){
			// Reverse of CreateFromInteriorData, except positions come back as whole numbers and
			// only rotation 1 counts as right.
			return new InteriorData()
			{
				id = this.item_id,
				posX = this.pos_x,
				posY = this.pos_y,
				posZ = this.pos_z,
				isRight = (this.rotation == 1) ? true: false,
				type = this.type.ToString()
			};
		}

		/*****************************************************************
		 * childを保持しているか。
		 *****************************************************************/
		public bool hasChild()
		{
			// False for both a null list and an empty one.
			return (child_roomItems != null && 0 < child_roomItems.Count)? true: false;
		}		
		
		public bool isHang(){
			return typesHang.Contains(this.type.ToString());
		}

	}
}
