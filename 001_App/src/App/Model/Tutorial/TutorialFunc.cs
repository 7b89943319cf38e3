/*
 * Tracks which feature-introduction pages are still pending. Each entry in list stands for an
 * unread introduction, and reading one deletes every entry with that ID, so lookups by ID report
 * only what remains. The list field must be assigned before any method is called, because the
 * constructor leaves it null.
 */
using System.Collections.Generic;

namespace App.Model.Tutorial
{
	/// <summary>
	/// 機能紹介のページ
	/// </summary>
	public class TutorialFunc : ModelBase
    {
        //機能紹介のID
        public const int     STOVE_EXPAND                    = 1;     // stove 拡張
        public const int     STOVE_LEVELUP                   = 2;     // stove レベルアップ
        public const int     TABLE_EXPAND                    = 3;     // リストを拡張
        public const int     TABLE_LEVELUP                   = 4;     // リストをレベルアップ
        public const int     GOLD_CLOCHE                     = 5;     // 金のクローシュ
        public const int     LUCKY_BOX                       = 6;     // ラッキーボックス
        public const int     HELP                            = 7;     // ヘルプ
        public const int     STORY_QUEST                     = 8;     // ストーリークエスト開放
        public const int     AVATAR                          = 9;     // アバター
        public const int     INTERIOR                        = 10;    // インテリア
        public const int     BBS                             = 11;    // 掲示板
        public const int     FRIENDS                         = 12;    // フレンズ
        public const int     OTHER_RESTAURANT_ICONS          = 13;    // 他店舗のアイコン
        public const int     GOURMET_WRITER                  = 14;    // フィールドグルメ執筆
        public const int     ICEBOX                          = 15;    // 冷凍庫
        public const int     ROOMSELECT                      = 16;    // ルーム切り替え機能のアンロック
		
        //リスト
        public List<TutorialFuncIntro> list;
        
        /// <summary>
        /// Holds five of the sixteen IDs declared above; as a public mutable list, its entries can
        /// change at runtime.
        /// </summary>
        public List<int> allowList  = new List<int>(){
            GOLD_CLOCHE,
            LUCKY_BOX,
            GOURMET_WRITER,
            ICEBOX,
            ROOMSELECT,
        };
        
        public TutorialFunc()
        {
            
        }
        
        //IDを指定して機能紹介を確認済みにする
        public void Read(int id){
            // Removes every matching entry, duplicates included, so IsContainsById then returns
            // false for that ID; an absent ID leaves the list unchanged.
            list.RemoveAll(o=>o.id==id);
        }
		//IDを指定してリストから返す
        public List<TutorialFuncIntro> GetById(int id){
            // FindAll builds a new list, empty when nothing matches, so changing the result does
            // not touch list.
            return list.FindAll(o=>o.id==id);
        }
		//IDが存在するかを検索
        public bool IsContainsById(int id){
            return list.Exists(o=>o.id==id);
        }
    }
}
