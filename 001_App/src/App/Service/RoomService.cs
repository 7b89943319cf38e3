/*
 * Keeps the client's copy of the user's rooms in rooms and replaces it with the server's reply on
 * every load, save, select and unlock. The show_id chosen on screen is carried onto each new Rooms
 * from save and select. The unlock helpers read the room master through Global.RoomsMasterService.
 * RequestLoad fetches that master when it is absent, so RequestLoad must finish before
 * IsUnlockMax, CanUnlock or the message builders are used. An unlock also copies the user's peco
 * and ticket count from the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Model;
using App.Model.Interior;
using App.Util;
using Sy;

namespace App.Service
{
    /// <summary>
    /// ユーザーの部屋の読み込み・保存・選択・解放
    /// </summary>
    public class RoomService : ServiceBase
    {
        /// <summary>
        /// Null until a load succeeds; every later reply that parses replaces it as a whole.
        /// </summary>
        protected Rooms rooms;
        public Rooms Rooms
        {
            get { return rooms; }
        }

        // 読み込んだ部屋がユーザー情報の部屋より多い（他のシーンで部屋が増えた）
        public bool isLoadUnlockRoom;

        // 最後に解放した部屋のID
        public int lastUnlockRoomId;

        public IEnumerator RequestLoad()
        {
            string url = ServerConfig.ServerApiUrl + "/room/load";
            var client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseRooms>();
            if (response == null)
            {
                // On a failed load the previous rooms and isLoadUnlockRoom are kept, and the
                // master is not fetched.
                yield break;
            }
            rooms = response.rooms;

            // 部屋の解放の判定にマスタを使う
            if (Global.RoomsMasterService.master == null)
            {
                // Waits for the master here so that the unlock checks, which read master directly,
                // can run as soon as this coroutine ends.
                yield return SyGlobal.BeginCoroutine(Global.RoomsMasterService.RequestMaster(), false);
            }

            var ownRooms = Global.UserService.OwnUser.rooms;
            // Compares with the room count in the cached own user: for example, 3 loaded rooms
            // against 2 in the user data sets the flag, and 2 against 2 clears it.
            isLoadUnlockRoom = rooms != null && ownRooms != null && rooms.rooms.Count > ownRooms.rooms.Count;
        }

        /// <summary>
        /// 表示中の部屋（show_id）の名前と配置を保存する
        /// </summary>
        public IEnumerator RequestSave(Rooms rooms)
        {
            // Only the room at show_id is posted; the other rooms in the argument are not sent.
            Room room = rooms.GetRoom(rooms.show_id);
            // A null name is sent as an empty string, and the layout is sent as JSON written by
            // JsonFx.
            var postData = new Dictionary<string, string>()
            {
                {"id", room.id.ToString()},
                {"name", room.name ?? string.Empty},
                {"data", JsonFx.JsonWriter.Serialize(room.data)}
            };
            string url = ServerConfig.ServerApiUrl + "/room/save";
            var client = new HttpClient();
            yield return client.Execute(url, postData);

            var response = client.GetResult<ResponseRooms>();
            if (response == null)
            {
                yield break;
            }
            // 表示中の部屋は画面が決める（サーバーの答えには無い）
            response.rooms.show_id = rooms.show_id;
            // The stored rooms come from the reply, not from the argument, so names and layout are
            // kept exactly as the server returned them.
            this.rooms = response.rooms;
        }

        /// <summary>
        /// マイルームに表示する部屋を設定する。成功時のみ onComplete を呼ぶ
        /// </summary>
        public IEnumerator RequestSelect(int id, Action onComplete)
        {
            string url = ServerConfig.ServerApiUrl + "/room/select?id=" + id;
            var client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseRooms>();
            // Unlike load and save, a positive error code also stops here, which leaves rooms
            // unchanged and onComplete uncalled.
            if (response == null || response.error > 0)
            {
                yield break;
            }
            // show_id is taken from the current rooms, not from id, so the room shown on screen
            // stays the same after selecting.
            response.rooms.show_id = rooms.show_id;
            rooms = response.rooms;

            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// 次の部屋を解放する。成功時のみ onComplete を呼ぶ
        /// </summary>
        public IEnumerator RequestUnlock(Action onComplete)
        {
            string url = ServerConfig.ServerApiUrl + "/room/unlock";
            var client = new HttpClient();
            yield return client.Execute(url);

            var response = client.GetResult<ResponseUnlock>();
            if (response == null || response.error > 0)
            {
                yield break;
            }
            // Rooms, peco and the ticket count all come from the reply, so after paying the client
            // shows the server's totals.
            rooms = response.rooms;
            lastUnlockRoomId = response.room_id;
            Global.UserService.OwnUser.peco = response.peco;
            // A ticket id of 0 means no ticket was spent.
            if (response.ticket_id > 0)
            {
                // Overwrites the held ticket count with the server's number instead of subtracting
                // on the client.
                Global.UserConsumeService.SetUserConsumeNum(response.ticket_id, response.ticket_num);
            }

            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// 表示中の部屋のページを選ぶ
        /// </summary>
        public void SetPageRooms()
        {
            // page_number is set to the page that contains show_id, as Rooms.GetPageIndex computes
            // it.
            rooms.page_number = rooms.GetPageIndex(rooms.show_id);
        }

        /// <summary>
        /// 部屋を切り替えるか、部屋を増やせるときだけ選択メニューを出す
        /// </summary>
        public bool CanSelect()
        {
            // True with two or more rooms, or with one room when the server setting does not block
            // expansion; false before any load.
            return rooms != null && (rooms.rooms.Count > 1 || !SyServerConfig.isBlockRoomExpansion);
        }

        // The room master comes with the rooms (RequestLoad).
        public bool IsUnlockMax()
        {
            return Global.RoomsMasterService.master.IsMax(rooms.rooms.Count);
        }

        /// <summary>
        /// Asks about the count after one more room: with 3 rooms it checks whether a fourth can be
        /// unlocked.
        /// </summary>
        public bool CanUnlock()
        {
            return Global.RoomsMasterService.master.CanUnlock(rooms.rooms.Count + 1);
        }

        /// <summary>
        /// 解放に使うもの：チケットが要る部屋ならチケット、ほかはペコ
        /// </summary>
        public NeedConfirmMessage GetConsumptionConfirmMessage()
        {
            // A positive needTicketId picks the ticket cost; a needTicketId of 0 falls through to
            // the peco cost.
            RoomsMaster.Unlock unlock = NextUnlock();
            if (unlock.needTicketId > 0)
            {
                return new NeedConfirmMessage(CommonEnum.Category.Consumption_RoomTicket, unlock.needTicketNum, Localization.Localize("Room_Unlock_Consumption_RoomTicket"));
            }
            return new NeedConfirmMessage(CommonEnum.Category.Consumption_Peco, unlock.needPeco, Localization.Localize("Room_Unlock_Consumption_Peco"));
        }

        /// <summary>
        /// 解放できない理由：レベル、チケット、ペコの順に見て、足りない数を添える
        /// </summary>
        public NeedConfirmMessage UnlockImpossibleMessage()
        {
            RoomsMaster.Unlock unlock = NextUnlock();
            if (!unlock.CanLevelUpNeedLevel())
            {
                return new NeedConfirmMessage(CommonEnum.Category.Empty, unlock.unlockUserLevel, Localization.Localize("Room_Unlock_Shortage_Level"));
            }
            if (!unlock.CanLevelUpNeedTicket())
            {
                UserConsume consume = Global.UserConsumeService.GetUserConsume(unlock.needTicketId);
                // The shortfall is the number required minus the number held, with no held item
                // counted as 0: for example, 3 needed and 1 held gives 2.
                int num = unlock.needTicketNum - (consume == null ? 0 : consume.num);
                return new NeedConfirmMessage(CommonEnum.Category.Consumption_RoomTicket, num, Localization.Localize("Room_Unlock_Shortage_RoomTicket"));
            }
            // Reached only when both the level and the ticket checks pass; the number is the peco
            // needed minus the peco held, so 500 needed with 320 held gives 180.
            return new NeedConfirmMessage(CommonEnum.Category.Consumption_Peco, unlock.needPeco - Global.UserService.OwnUser.peco, Localization.Localize("Room_Unlock_Shortage_Peco"));
        }

        public string GetUnlockCompleteMessage()
        {
            return Localization.Localize("Room_Unlock_Complete_Message");
        }

        protected RoomsMaster.Unlock NextUnlock()
        {
            // All the unlock helpers look up the master step through this, using the current room
            // count.
            return Global.RoomsMasterService.master.GetNext(rooms.rooms.Count);
        }

        protected class ResponseRooms
        {
            public Rooms rooms;
            /// <summary>
            /// A positive value means the server refused; only select and unlock check it.
            /// </summary>
            public int error;
        }

        /// <summary>
        /// Unlock reply: the new room list, the id of the unlocked room, the user's peco after
        /// paying, and the ticket spent with its remaining count.
        /// </summary>
        protected class ResponseUnlock
        {
            public Rooms rooms;
            public int room_id;
            public int peco;
            public int ticket_id;
            public int ticket_num;
            public int error;
        }
    }
}
