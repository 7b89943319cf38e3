/*
 * Holds the gacha home screen data: the navigator lines, the navigator avatar and the gacha list.
 * GetLine shows a localized fever message while a fever is active and a random line otherwise.
 * UpdateList replaces entries by id.
 */
using System;
using System.Collections.Generic;

using App.Model.Gacha.Fever;

namespace App.Model.Gacha
{
    /// <summary>
    /// ガチャイベントの挨拶文やガチャラインナップデータ
    /// フィーバーデータ
    /// </summary>
    public class GachaHome : ModelBase
    {
        public string[]            lines;
        public CharacterAvatar     naviAvatar;
        public List<GachaDetail>   list;

        /// <summary>
        /// フィーバーチャンス中はフィーバーメッセージを返す
        /// 取得日の更新は、切り替えも含めてGachaFeverInitial.Initialize()で管理している
        /// </summary>
        public string GetLine() {
            if ( App.Global.GachaFeverService.FeverInfo != null && App.Global.GachaFeverService.FeverInfo.FeverCheck() ) {
                return (Localization.Localize("GachaFeverMio"));
            }
            string newLine = string.Empty;
            int total = lines.Length;
            if ( total > 0 )
            {
                // The integer overload of Range excludes its upper bound, so index runs from 0 to
                // total-1. An empty array yields an empty string.
                int index = UnityEngine.Random.Range(0, total);
                newLine = lines[index];
            }
            return newLine;
        }

        /// <summary>
        /// 指定したガチャデータだけ更新する
        /// </summary>
        public void UpdateList(GachaDetail updateGacha)
        {
            if ( updateGacha != null )
            {
                // Builds a new list instead of editing in place. Every item whose id matches is
                // replaced, and if none matches, the list is rebuilt with the same items.
                List<GachaDetail> updateList = new List<GachaDetail>();
                foreach ( var item in list )
                {
                    if ( item.id == updateGacha.id ){
                        updateList.Add(updateGacha);
                    } else {
                        updateList.Add( item );
                    }
                }
                list = updateList;
            }
        }
    }
}
