/*
 * Opens a lucky box on the server and applies the result locally. The user's diamond and peco are
 * overwritten with the server's totals. When the prize did not go to the present box, the item is
 * added directly to the closet or interior inventory. The last response is kept so IsSendPresnet
 * can report where the prize went.
 */
using App.Model.Kitchen;
using System.Collections;
using System.Collections.Generic;

using App.UnityWrap;
using App.Util;
using App.Model;
using App.Model.Myrstn;

namespace App.Service
{
    public class LuckyBoxService : ServiceBase
    {
        /// <summary>
        /// Holds the latest open-box response; it is null before any open and after a failed one.
        /// </summary>
        protected ResponceOpenBox responseOpenBox = null;

        /// <summary>
        /// ガチャを引いた時にプレゼントをもらったかどうか
        /// </summary>
        public bool IsSendPresnet
        {
            get 
            {
                if (responseOpenBox != null)
                    return responseOpenBox.isPresent;
                else
                    return false;
            }
        }

        /// <summary>
        /// オープンガチャ
        /// </summary>
        /// <param name="luckyBox">ガチャ情報</param>
        /// <param name="OwnerUid">おみくじを引く人のUID</param>
        public IEnumerator OpenBox(LuckyBox luckyBox, int OwnerUid)
        {
            // Flags the own user for reload before the request, so the flag is set even if the
            // request fails.
            Global.UserService.ReloadOwnUser = true;
            // Fills the query in order: box_type, item_type, id, num, then OwnerUid.
            string url = ServerConfig.ServerApiUrl + string.Format("/luckybox/open?box_type={0}&item_type={1}&item_id={2}&item_num={3}&uid={4}"
                                                                   , luckyBox.box_type, luckyBox.item_type, luckyBox.id, luckyBox.num, OwnerUid);
            
            HttpClient client = new HttpClient();
            yield return client.Execute(url);
            responseOpenBox = client.GetResult<ResponceOpenBox>();

            if (responseOpenBox != null)
            {
                Global.UserService.OwnUser.diamond = responseOpenBox.currentDiamond;
                Global.UserService.OwnUser.peco = responseOpenBox.currentPeco;
                // Adds the item locally only when isPresent is false; when it is true, no
                // inventory is changed here.
                if (responseOpenBox.isPresent == false)
                {
                    if(luckyBox.isAvatar())
                        Global.UserClosetService.AddUserCloset(int.Parse(luckyBox.id), luckyBox.num);
                    else if(luckyBox.isInterior())
                        Global.InteriorItemService.AddLuckeyBoxItem(luckyBox);
                }
            }
        }

        public class ResponceOpenBox
        {
            public int currentPeco;
            public int currentDiamond;
            public bool isPresent;
        }
    }
}
